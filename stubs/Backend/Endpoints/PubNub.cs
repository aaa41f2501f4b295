// Stand-in for PubNub's REST API (publish, history, subscribe), answered on its own paths like the other third-party web APIs:
// each channel's messages are kept in the store, and a subscriber asks for the messages after the last timetoken it saw.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class PubNubMessage { public string SubscribeKey, Channel, Publisher; public long Timetoken; public JToken Message; }

    public partial class Store
    {
        [JsonIgnore] public readonly List<PubNubMessage> PubNubMessages = new();
        [JsonIgnore] long pubNubTimetoken;

        // PubNub's timetokens: 100 ns units since 1970, one per message and rising.
        public long NextPubNubTimetoken() => pubNubTimetoken = Math.Max(pubNubTimetoken + 1, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() * 10000);
    }

    public static class PubNub
    {
        public static void Map(WebApplication app, Store store)
        {
            // Publish: the message is the body; answers [1, "Sent", timetoken].
            app.MapPost("/publish/{pubKey}/{subKey}/0/{channel}/0", async (HttpRequest request, string subKey, string channel, string uuid = null) =>
            {
                using var reader = new StreamReader(request.Body);
                var message = JToken.Parse(await reader.ReadToEndAsync());
                lock (store.Gate)
                {
                    var sent = new PubNubMessage { SubscribeKey = subKey, Channel = channel, Publisher = uuid, Timetoken = store.NextPubNubTimetoken(), Message = message };
                    store.PubNubMessages.Add(sent);
                    return Store.Reply(new object[] { 1, "Sent", sent.Timetoken.ToString() });
                }
            });

            // History: the newest `count` messages (the oldest with reverse=true), oldest first; answers [[{message, timetoken}], start, end].
            app.MapGet("/v2/history/sub-key/{subKey}/channel/{channel}", (string subKey, string channel, int count = 100, bool reverse = false) =>
            {
                lock (store.Gate)
                {
                    var all = store.PubNubMessages.Where(m => m.SubscribeKey == subKey && m.Channel == channel).ToList();
                    var page = (reverse ? all.Take(count) : all.Skip(Math.Max(0, all.Count - count))).ToList();
                    return Store.Reply(new object[]
                    {
                        page.Select(m => new { message = m.Message, timetoken = m.Timetoken }), page.FirstOrDefault()?.Timetoken ?? 0, page.LastOrDefault()?.Timetoken ?? 0,
                    });
                }
            });

            // Subscribe: tt=0 answers a fresh timetoken; else the channels' messages after tt, and the timetoken to ask from next.
            app.MapGet("/v2/subscribe/{subKey}/{channels}/0", (string subKey, string channels, long tt = 0) =>
            {
                lock (store.Gate)
                {
                    var names = channels.Split(',');
                    var messages = tt == 0 ? new List<PubNubMessage>()
                        : store.PubNubMessages.Where(m => m.SubscribeKey == subKey && names.Contains(m.Channel) && m.Timetoken > tt).ToList();
                    var next = tt == 0 ? store.NextPubNubTimetoken() : messages.Select(m => m.Timetoken).DefaultIfEmpty(tt).Max();
                    return Store.Reply(new
                    {
                        t = new { t = next.ToString(), r = 1 },
                        m = messages.Select(m => new { c = m.Channel, d = m.Message, i = m.Publisher, p = new { t = m.Timetoken.ToString() } }),
                    });
                }
            });
        }
    }
}
