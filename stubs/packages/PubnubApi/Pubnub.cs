// Stand-in for PubnubApi: Pubnub client and its operation builders, over PubNub's REST API (publish, history, subscribe) at the configured origin.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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

    // PubNub's REST API at the configured origin: the backend stand-in, whose address the launcher sets as the origin.
    internal static class Origin
    {
        private static readonly HttpClient http = new HttpClient();

        // A host name (https when Secure) as PubNub takes it, or a full address.
        private static string Address(PNConfiguration config)
        {
            return config.Origin.Contains("://") ? config.Origin.TrimEnd('/') + "/" : (config.Secure ? "https://" : "http://") + config.Origin + "/";
        }

        public static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        // The reply's JSON, or null when the request failed.
        public static async Task<JToken> Request(PNConfiguration config, HttpMethod method, string path, object message)
        {
            try
            {
                using (var request = new HttpRequestMessage(method, Address(config) + path))
                {
                    if (message != null)
                    {
                        request.Content = new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json");
                    }
                    using (var response = await http.SendAsync(request).ConfigureAwait(false))
                    {
                        return response.IsSuccessStatusCode ? JToken.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false)) : null;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        // An operation's request; its reply goes to the callback on the caller's synchronization context (the app's main thread).
        public static void Execute(PNConfiguration config, HttpMethod method, string path, object message, Action<JToken> callback)
        {
            // Replies reach the callback on the synchronization context captured here, unlike the
            // PubNub SDK, which calls its callbacks on its own worker threads.
            var context = SynchronizationContext.Current;
            Request(config, method, path, message).ContinueWith(reply => Post(context, () => callback(reply.Result)), TaskScheduler.Default);
        }

        public static void Post(SynchronizationContext context, Action action)
        {
            if (context != null)
            {
                context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        public static object ToPlainObject(JToken token)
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
        /// <summary>
        /// The stub polls, pausing this long between requests, whereas the PubNub SDK keeps a
        /// long-poll subscribe request open and sends the next one as soon as it returns.
        /// </summary>
        private static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(2);
        private readonly List<SubscribeCallback> listeners = new List<SubscribeCallback>();
        private readonly List<string> channels = new List<string>();
        private bool polling;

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

        // Ends the client: its subscriptions stop and its listeners hear no more.
        public void Destroy()
        {
            lock (channels)
            {
                channels.Clear();
            }
            lock (listeners)
            {
                listeners.Clear();
            }
        }

        // The subscribe loop: while a channel is subscribed, asks the origin for the messages after the last timetoken and
        // hands them to the listeners on the subscriber's synchronization context, then asks again after a pause.
        internal void Subscribe(IEnumerable<string> names)
        {
            lock (channels)
            {
                channels.AddRange(names.Where(c => !channels.Contains(c)));
                if (polling || channels.Count == 0)
                {
                    return;
                }
                polling = true;
            }
            // Listeners get messages on the context that is current at the Subscribe call that
            // starts polling, not on an SDK worker thread as in PubNub's client.
            _ = Poll(SynchronizationContext.Current);
        }

        internal void Unsubscribe(IEnumerable<string> names)
        {
            lock (channels)
            {
                channels.RemoveAll(names.Contains);
            }
        }

        private async Task Poll(SynchronizationContext context)
        {
            string timetoken = "0";
            while (true)
            {
                string[] subscribed;
                lock (channels)
                {
                    subscribed = channels.ToArray();
                    polling = subscribed.Length > 0;
                    if (!polling)
                    {
                        return;
                    }
                }
                var reply = await Origin.Request(Configuration, HttpMethod.Get, "v2/subscribe/" + Origin.Escape(Configuration.SubscribeKey) + "/"
                    + string.Join(",", subscribed.Select(Origin.Escape)) + "/0?tt=" + timetoken + "&uuid=" + Origin.Escape(Configuration.Uuid), null).ConfigureAwait(false);
                if (reply != null)
                {
                    timetoken = (string)reply["t"]["t"];
                    foreach (var message in reply["m"])
                    {
                        var result = new PNMessageResult<object> { Message = message["d"], Channel = (string)message["c"], Publisher = (string)message["i"], Timetoken = (long)message["p"]["t"] };
                        Origin.Post(context, () => Deliver(result));
                    }
                }
                await Task.Delay(PollInterval).ConfigureAwait(false);
            }
        }

        private void Deliver(PNMessageResult<object> message)
        {
            lock (channels)
            {
                if (!channels.Contains(message.Channel))
                {
                    return;
                }
            }
            foreach (var listener in Listeners())
            {
                listener.Message(this, message);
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
            // A missing channel or message is reported through the callback here; the PubNub SDK
            // throws an ArgumentException instead.
            if (string.IsNullOrEmpty(channel) || message == null)
            {
                callback.OnResponse(null, new PNStatus { Error = true, ErrorData = new PNErrorData { Information = "Missing channel or message" } });
                return;
            }
            var config = client.Configuration;
            // Publishes by POST with a JSON body, while the PubNub SDK sends a GET unless UsePOST
            // is set.
            Origin.Execute(config, HttpMethod.Post, "publish/" + Origin.Escape(config.PublishKey) + "/" + Origin.Escape(config.SubscribeKey) + "/0/" + Origin.Escape(channel)
                + "/0?uuid=" + Origin.Escape(config.Uuid), message, reply => callback.OnResponse(reply == null ? null : new PNPublishResult { Timetoken = (long)reply[2] },
                reply == null ? new PNStatus { Error = true, ErrorData = new PNErrorData { Information = "Publish failed" }, AffectedChannels = { channel } } : new PNStatus { AffectedChannels = { channel } }));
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
            Origin.Execute(client.Configuration, HttpMethod.Get, "v2/history/sub-key/" + Origin.Escape(client.Configuration.SubscribeKey) + "/channel/" + Origin.Escape(channel)
                + "?count=" + count + "&reverse=" + (reverse ? "true" : "false") + "&include_token=true", null, reply => callback.OnResponse(reply == null ? null : new PNHistoryResult
                {
                    Messages = reply[0].Select(e => new PNHistoryItemResult { Timetoken = (long)e["timetoken"], Entry = Origin.ToPlainObject(e["message"]) }).ToList()
                }, reply == null ? new PNStatus { Error = true, ErrorData = new PNErrorData { Information = "History failed" }, AffectedChannels = { channel } } : new PNStatus { AffectedChannels = { channel } }));
        }
    }

    public class SubscribeOperation<T>
    {
        private readonly Pubnub client;
        private string[] channels = new string[0];

        internal SubscribeOperation(Pubnub client)
        {
            this.client = client;
        }

        public SubscribeOperation<T> Channels(string[] channels)
        {
            this.channels = channels ?? new string[0];
            return this;
        }

        /// <summary>
        /// Channel groups are ignored here; the PubNub SDK subscribes to them as well.
        /// </summary>
        public SubscribeOperation<T> ChannelGroups(string[] channelGroups)
        {
            return this;
        }

        /// <summary>
        /// Presence is ignored here; the PubNub SDK would also subscribe to the presence channels
        /// and pass join and leave events to listeners.
        /// </summary>
        public SubscribeOperation<T> WithPresence()
        {
            return this;
        }

        public void Execute()
        {
            client.Subscribe(channels);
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

        /// <summary>
        /// Ignored here, unlike the PubNub SDK, which leaves the given channel groups.
        /// </summary>
        public UnsubscribeOperation<T> ChannelGroups(string[] channelGroups)
        {
            return this;
        }

        public void Execute()
        {
            client.Unsubscribe(channels);
        }
    }
}
