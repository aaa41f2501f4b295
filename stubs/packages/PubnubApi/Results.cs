// Stand-in for PubnubApi: result, status and callback types.
using System;
using System.Collections.Generic;

namespace PubnubApi
{
    public class PNErrorData
    {
        public string Information { get; set; }
    }

    /// <summary>
    /// Holds only an error flag, error data and affected channels; PubNub's PNStatus also reports a
    /// category, a status code and the operation, so code reading those won't build against this
    /// stub.
    /// </summary>
    public class PNStatus
    {
        public bool Error { get; set; }
        public PNErrorData ErrorData { get; set; }
        public List<string> AffectedChannels { get; set; } = new List<string>();
    }

    public class PNPublishResult
    {
        public long Timetoken { get; set; }

        public override string ToString()
        {
            return "Publish timetoken: " + Timetoken;
        }
    }

    public class PNHistoryItemResult
    {
        public long Timetoken { get; set; }
        public object Entry { get; set; }
    }

    public class PNHistoryResult
    {
        public List<PNHistoryItemResult> Messages { get; set; } = new List<PNHistoryItemResult>();
    }

    public class PNMessageResult<T>
    {
        public T Message { get; set; }
        public string Channel { get; set; }
        public string Publisher { get; set; }
        public long Timetoken { get; set; }
    }

    /// <summary>
    /// Has fewer fields than PubNub's presence result, which also carries an occupancy count among
    /// others.
    /// </summary>
    public class PNPresenceEventResult
    {
        public string Event { get; set; }
        public string Channel { get; set; }
        public string Uuid { get; set; }
        public long Timestamp { get; set; }
    }

    public abstract class PNCallback<T>
    {
        public abstract void OnResponse(T result, PNStatus status);
    }

    public class PNPublishResultExt : PNCallback<PNPublishResult>
    {
        private readonly Action<PNPublishResult, PNStatus> callback;

        public PNPublishResultExt(Action<PNPublishResult, PNStatus> callback)
        {
            this.callback = callback;
        }

        public override void OnResponse(PNPublishResult result, PNStatus status)
        {
            callback(result, status);
        }
    }

    public class PNHistoryResultExt : PNCallback<PNHistoryResult>
    {
        private readonly Action<PNHistoryResult, PNStatus> callback;

        public PNHistoryResultExt(Action<PNHistoryResult, PNStatus> callback)
        {
            this.callback = callback;
        }

        public override void OnResponse(PNHistoryResult result, PNStatus status)
        {
            callback(result, status);
        }
    }

    public abstract class SubscribeCallback
    {
        public abstract void Message<T>(Pubnub pubnub, PNMessageResult<T> message);
        public abstract void Presence(Pubnub pubnub, PNPresenceEventResult presence);
        public abstract void Status(Pubnub pubnub, PNStatus status);
    }

    public class SubscribeCallbackExt : SubscribeCallback
    {
        private readonly Action<Pubnub, PNMessageResult<object>> messageCallback;
        private readonly Action<Pubnub, PNPresenceEventResult> presenceCallback;
        private readonly Action<Pubnub, PNStatus> statusCallback;

        public SubscribeCallbackExt(Action<Pubnub, PNMessageResult<object>> messageCallback, Action<Pubnub, PNPresenceEventResult> presenceCallback, Action<Pubnub, PNStatus> statusCallback)
        {
            this.messageCallback = messageCallback;
            this.presenceCallback = presenceCallback;
            this.statusCallback = statusCallback;
        }

        public override void Message<T>(Pubnub pubnub, PNMessageResult<T> message)
        {
            messageCallback?.Invoke(pubnub, new PNMessageResult<object> { Message = message.Message, Channel = message.Channel, Publisher = message.Publisher, Timetoken = message.Timetoken });
        }

        public override void Presence(Pubnub pubnub, PNPresenceEventResult presence)
        {
            presenceCallback?.Invoke(pubnub, presence);
        }

        public override void Status(Pubnub pubnub, PNStatus status)
        {
            statusCallback?.Invoke(pubnub, status);
        }
    }
}
