// Stand-in for PubnubApi: Pubnub client and its operation builders, over an in-process network of channels.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PubnubApi
{
    public interface IJsonPluggableLibrary
    {
        T DeserializeToObject<T>(string jsonString);
    }

    internal class NewtonsoftJsonLibrary : IJsonPluggableLibrary
    {
        public T DeserializeToObject<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }
    }

    internal static class InProcessNetwork
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<string, List<PNHistoryItemResult>> history = new Dictionary<string, List<PNHistoryItemResult>>();
        private static readonly List<KeyValuePair<Pubnub, string>> subscriptions = new List<KeyValuePair<Pubnub, string>>();
        private static long lastTimetoken;

        private static string Key(Pubnub client, string channel)
        {
            return client.Configuration.SubscribeKey + "/" + channel;
        }

        private static long NextTimetoken()
        {
            lastTimetoken = Math.Max(lastTimetoken + 1, DateTime.UtcNow.Ticks);
            return lastTimetoken;
        }

        public static long Publish(Pubnub sender, string channel, object message)
        {
            string json = JsonConvert.SerializeObject(message);
            List<Pubnub> receivers;
            long timetoken;
            lock (gate)
            {
                timetoken = NextTimetoken();
                if (!history.TryGetValue(Key(sender, channel), out var entries))
                {
                    history[Key(sender, channel)] = entries = new List<PNHistoryItemResult>();
                }
                entries.Add(new PNHistoryItemResult { Timetoken = timetoken, Entry = json });
                receivers = subscriptions.Where(s => s.Value == channel && Key(s.Key, channel) == Key(sender, channel)).Select(s => s.Key).Distinct().ToList();
            }
            foreach (var receiver in receivers)
            {
                receiver.Deliver(new PNMessageResult<object> { Message = JToken.Parse(json), Channel = channel, Publisher = sender.Configuration.Uuid, Timetoken = timetoken });
            }
            return timetoken;
        }

        public static List<PNHistoryItemResult> History(Pubnub client, string channel, int count, bool reverse)
        {
            lock (gate)
            {
                history.TryGetValue(Key(client, channel), out var entries);
                var all = entries ?? new List<PNHistoryItemResult>();
                var selected = reverse ? all.Take(count) : all.Skip(Math.Max(0, all.Count - count));
                return selected.Select(e => new PNHistoryItemResult { Timetoken = e.Timetoken, Entry = ToPlainObject(JToken.Parse((string)e.Entry)) }).ToList();
            }
        }

        public static void Subscribe(Pubnub client, IEnumerable<string> channels, bool withPresence)
        {
            var joined = new List<string>();
            lock (gate)
            {
                foreach (var channel in channels.Where(c => !subscriptions.Any(s => s.Key == client && s.Value == c)))
                {
                    subscriptions.Add(new KeyValuePair<Pubnub, string>(client, channel));
                    joined.Add(channel);
                }
            }
            if (withPresence)
            {
                joined.ForEach(channel => Announce(client, channel, "join"));
            }
        }

        public static void Unsubscribe(Pubnub client, IEnumerable<string> channels)
        {
            var left = new List<string>();
            lock (gate)
            {
                foreach (var channel in channels)
                {
                    if (subscriptions.RemoveAll(s => s.Key == client && s.Value == channel) > 0)
                    {
                        left.Add(channel);
                    }
                }
            }
            left.ForEach(channel => Announce(client, channel, "leave"));
        }

        private static void Announce(Pubnub client, string channel, string presenceEvent)
        {
            List<Pubnub> receivers;
            lock (gate)
            {
                receivers = subscriptions.Where(s => s.Value == channel && Key(s.Key, channel) == Key(client, channel)).Select(s => s.Key).Distinct().ToList();
            }
            foreach (var receiver in receivers)
            {
                receiver.DeliverPresence(new PNPresenceEventResult { Event = presenceEvent, Channel = channel, Uuid = client.Configuration.Uuid, Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            }
        }

        private static object ToPlainObject(JToken token)
        {
            switch (token)
            {
                case JObject jsonObject:
                    return jsonObject.Properties().ToDictionary(p => p.Name, p => ToPlainObject(p.Value));
                case JArray jsonArray:
                    return jsonArray.Select(ToPlainObject).ToArray();
                case JValue jsonValue:
                    return jsonValue.Value;
                default:
                    return null;
            }
        }
    }

    public class Pubnub
    {
        private readonly List<SubscribeCallback> listeners = new List<SubscribeCallback>();

        public Pubnub(PNConfiguration config)
        {
            Configuration = config;
            JsonPluggableLibrary = new NewtonsoftJsonLibrary();
        }

        internal PNConfiguration Configuration { get; }

        public IJsonPluggableLibrary JsonPluggableLibrary { get; }

        public bool AddListener(SubscribeCallback listener)
        {
            lock (listeners)
            {
                listeners.Add(listener);
            }
            return true;
        }

        public PublishOperation Publish()
        {
            return new PublishOperation(this);
        }

        public HistoryOperation History()
        {
            return new HistoryOperation(this);
        }

        public SubscribeOperation<T> Subscribe<T>()
        {
            return new SubscribeOperation<T>(this);
        }

        public UnsubscribeOperation<T> Unsubscribe<T>()
        {
            return new UnsubscribeOperation<T>(this);
        }

        internal void Deliver(PNMessageResult<object> message)
        {
            foreach (var listener in Listeners())
            {
                listener.Message(this, message);
            }
        }

        internal void DeliverPresence(PNPresenceEventResult presence)
        {
            foreach (var listener in Listeners())
            {
                listener.Presence(this, presence);
            }
        }

        private List<SubscribeCallback> Listeners()
        {
            lock (listeners)
            {
                return listeners.ToList();
            }
        }
    }

    public class PublishOperation
    {
        private readonly Pubnub client;
        private object message;
        private string channel;

        internal PublishOperation(Pubnub client)
        {
            this.client = client;
        }

        public PublishOperation Message(object message)
        {
            this.message = message;
            return this;
        }

        public PublishOperation Channel(string channel)
        {
            this.channel = channel;
            return this;
        }

        public void Execute(PNCallback<PNPublishResult> callback)
        {
            if (string.IsNullOrEmpty(channel) || message == null)
            {
                callback.OnResponse(null, new PNStatus { Error = true, ErrorData = new PNErrorData { Information = "Missing channel or message" } });
                return;
            }
            long timetoken = InProcessNetwork.Publish(client, channel, message);
            callback.OnResponse(new PNPublishResult { Timetoken = timetoken }, new PNStatus { AffectedChannels = { channel } });
        }
    }

    public class HistoryOperation
    {
        private readonly Pubnub client;
        private string channel;
        private int count = 100;
        private bool reverse;

        internal HistoryOperation(Pubnub client)
        {
            this.client = client;
        }

        public HistoryOperation Channel(string channel)
        {
            this.channel = channel;
            return this;
        }

        public HistoryOperation Count(int count)
        {
            this.count = count;
            return this;
        }

        public HistoryOperation Reverse(bool reverse)
        {
            this.reverse = reverse;
            return this;
        }

        public void Execute(PNCallback<PNHistoryResult> callback)
        {
            callback.OnResponse(new PNHistoryResult { Messages = InProcessNetwork.History(client, channel, count, reverse) }, new PNStatus { AffectedChannels = { channel } });
        }
    }

    public class SubscribeOperation<T>
    {
        private readonly Pubnub client;
        private string[] channels = new string[0];
        private bool withPresence;

        internal SubscribeOperation(Pubnub client)
        {
            this.client = client;
        }

        public SubscribeOperation<T> Channels(string[] channels)
        {
            this.channels = channels ?? new string[0];
            return this;
        }

        public SubscribeOperation<T> ChannelGroups(string[] channelGroups)
        {
            return this;
        }

        public SubscribeOperation<T> WithPresence()
        {
            withPresence = true;
            return this;
        }

        public void Execute()
        {
            InProcessNetwork.Subscribe(client, channels, withPresence);
        }
    }

    public class UnsubscribeOperation<T>
    {
        private readonly Pubnub client;
        private string[] channels = new string[0];

        internal UnsubscribeOperation(Pubnub client)
        {
            this.client = client;
        }

        public UnsubscribeOperation<T> Channels(string[] channels)
        {
            this.channels = channels ?? new string[0];
            return this;
        }

        public void Execute()
        {
            InProcessNetwork.Unsubscribe(client, channels);
        }
    }
}
