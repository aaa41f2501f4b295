// Tests of the backend stand-in (iBemsServices): part 001's post lifecycle (create, archive, repost) under the post-count limit.
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    public class BulletinBackendTests : BackendTest
    {
        /// <summary>
        /// This client sends wwid 10000001 and a bearer token fetched in InitializeAsync on every
        /// request.
        /// </summary>
        public BulletinBackendTests() : base("10000001") { }

        /// <summary>
        /// Both are static, so they are formatted once and shared by every test. Tomorrow gives the
        /// post an end one day after its start.
        /// </summary>
        static readonly string Now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");

        // As the create page sends it: multipart with the CreatePostBody JSON in "data".
        Task<JToken> Save(int postId, string title) => Send("iBemsServices/api/createOrEditPost", new MultipartFormDataContent
        {
            { new StringContent(JObject.FromObject(new { postId, postedBy = "10000001", title, description = "", buildingId = 4, isDisplay = 1, category = 1, isMobile = 1, floorId = "Floor 4",
                PostStartDateTime = Now, PostEndDateTime = Tomorrow, currentTime = Now }).ToString()), "data" }
        });

        /// <summary>
        /// Type 1 lists active posts and type 2 archived ones, as the asserts below show. The
        /// answer also carries count and maxPostCount.
        /// </summary>
        async Task<JObject> Mine(int type) => (JObject)await Post("getMobilePost?buildingId=4", new { wwid = "10000001", type, category = 0, floor = "", offset = 0, limit = 10, currentTime = Now });

        [Fact]
        public async Task PostIsCreatedArchivedAndRepostedWithinTheLimit()
        {
            var start = await Mine(1);
            // For example, with max 5 and active 3, Created makes 4 and one Filler makes 5. The
            // loop then stops and the next Save is refused.
            int max = (int)start["maxPostCount"], active = (int)start["count"];
            Assert.True(active < max);

            int created = (int)(await Save(0, "Created"))["postId"];
            Assert.Equal(active + 1, (int)(await Mine(1))["count"]);
            while ((int)(await Mine(1))["count"] < max) Assert.NotEqual(JTokenType.Null, (await Save(0, "Filler")).Type);
            // A refusal at the limit arrives as a JSON null body, not an error status, which Send
            // would throw on.
            Assert.Equal(JTokenType.Null, (await Save(0, "Over the limit")).Type);

            // Type 2 archives the listed post ids, which frees one active slot.
            var archived = await Post("userPostAction", new { wwid = "10000001", type = 2, postId = new[] { created } });
            Assert.Equal("Success", (string)archived["data"]["message"]);
            Assert.Contains((await Mine(2))["data"], p => (int)p["postId"] == created);
            Assert.DoesNotContain((await Mine(1))["data"], p => (int)p["postId"] == created);

            // Saving with an existing postId reposts that post and keeps its id, so the count
            // returns to max.
            Assert.Equal(created, (int)(await Save(created, "Reposted"))["postId"]);
            Assert.Equal(max, (int)(await Mine(1))["count"]);
            // Reposting another post id while the count equals max is refused with null as well.
            Assert.Equal(JTokenType.Null, (await Save(17, "Archived seed post, limit reached")).Type);
        }
    }
}
