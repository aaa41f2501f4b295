// Stand-in for Xamarin.Firebase.Messaging and Xamarin.Firebase.Iid: the messaging service base class, the message and the device token.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public virtual void OnNewToken(string token) { }
    }

    public sealed class RemoteMessage
    {
        readonly Bundle bundle;
        public RemoteMessage(Bundle bundle) => this.bundle = bundle;

        // The data payload: the bundle's entries without Firebase's own keys.
        public IDictionary<string, string> Data => bundle.KeySet()
            .Where(key => !key.StartsWith("google.") && !key.StartsWith("gcm.") && key is not "from" and not "message_type" and not "collapse_key")
            .ToDictionary(key => key, key => bundle.GetString(key));
    }
}

namespace Firebase.Iid
{
    using Android.App;

    public sealed class FirebaseInstanceId
    {
        FirebaseInstanceId() { }
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
        public string Token => AndroidDevice.FirebaseToken;
    }
}
