// Tests of the backend stand-in (iBemsServices): part 008's group rules (only the admin edits, removes and deletes; a member leaves, the admin can't), each change visible in the next list.
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    public class GroupsBackendTests : BackendTest
    {
        /// <summary>
        /// Requests go out as Tal unless a call names another user through its own wwid header.
        /// </summary>
        public GroupsBackendTests() : base(Tal) { }

        const string Tal = "10000001", Noa = "10000011", Yael = "10000013";

        // A request of the given user's (the client's own wwid header gives way to the request's).
        Task<JToken> Send(string wwid, string path, HttpContent content = null)
        {
            // A body makes the request a POST and no body a GET, so every call through Code posts,
            // even deleteGroup with an empty object.
            var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, "iBemsServices/api/" + path) { Content = content };
            request.Headers.Add("wwid", wwid);
            return Send(request);
        }

        /// <summary>
        /// Only the status code inside the response envelope is read: 200 for success, 403 for a
        /// non-admin, 400 for the admin leaving, 404 for a missing group.
        /// </summary>
        async Task<int> Code(string wwid, string path, object body) => (int)(await Send(wwid, path, Json(body)))["response"]["code"];

        /// <summary>
        /// Tal asks for the details and the member wwids of every group in the data array are
        /// flattened into one list.
        /// </summary>
        async Task<List<string>> Members(int groupId) =>
            ((JArray)(await Send(Tal, $"getGroupDetailsById?groupId={groupId}"))["response"]["data"]).SelectMany(g => g["memberList"].Select(m => (string)m["wwid"])).ToList();

        /// <summary>
        /// In this test, flag 0 lists the groups the user runs and flag 1 lists those they only
        /// joined.
        /// </summary>
        async Task<List<string>> Groups(string wwid, int flag) =>
            ((JArray)(await Send(wwid, $"eatingGroupList?wwid={wwid}&mygroupFlag={flag}"))["response"]["data"]).Select(g => (string)g["groupName"]).ToList();

        [Fact]
        public async Task GroupIsMadeChangedLeftAndDeletedByTheRightPeople()
        {
            // The group comes as a multipart form: a "data" part holding the group's JSON and a
            // "file" part holding a small image upload.
            var form = new MultipartFormDataContent
            {
                { new StringContent(JObject.FromObject(new { memberList = new[] { new { wwid = Noa, isAdmin = 0 }, new { wwid = Tal, isAdmin = 1 } }, groupName = "Lunch crew", ownerId = Tal }).ToString()), "data" },
                { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", "filename.png" }
            };
            var created = await Send(Tal, "createGroup", form);
            Assert.Equal(200, (int)created["response"]["code"]);
            // The new group's id comes back as a string in the first element of data.
            int id = int.Parse((string)created["response"]["data"][0]);
            Assert.Contains("Lunch crew", await Groups(Tal, 0));
            Assert.Contains("Lunch crew", await Groups(Noa, 1));

            // Noa is only a member, so she is refused both adding Yael and removing her, while Tal
            // as admin succeeds at each.
            Assert.Equal(403, await Code(Noa, "addMember", new { groupId = id, memberList = new[] { new { wwid = Yael } } }));
            Assert.Equal(200, await Code(Tal, "addMember", new { groupId = id, memberList = new[] { new { wwid = Yael } } }));
            Assert.Equal(403, await Code(Noa, "deleteMember", new { groupId = id, memberList = new[] { new { wwid = Yael } }, isExitGroup = false }));
            Assert.Equal(200, await Code(Tal, "deleteMember", new { groupId = id, memberList = new[] { new { wwid = Noa } }, isExitGroup = false }));
            Assert.Equal(new[] { Tal, Yael }, (await Members(id)).OrderBy(w => w));

            // isExitGroup true means the caller is leaving: the admin gets 400 and the plain
            // member Yael gets 200.
            Assert.Equal(400, await Code(Tal, "deleteMember", new { groupId = id, memberList = new[] { new { wwid = Tal } }, isExitGroup = true }));
            Assert.Equal(200, await Code(Yael, "deleteMember", new { groupId = id, memberList = new[] { new { wwid = Yael } }, isExitGroup = true }));
            Assert.DoesNotContain("Lunch crew", await Groups(Yael, 1));

            // The group id is sent in the query string, and only the admin may delete.
            Assert.Equal(403, await Code(Yael, $"deleteGroup?groupid={id}", new { }));
            Assert.Equal(200, await Code(Tal, $"deleteGroup?groupid={id}", new { }));
            Assert.DoesNotContain("Lunch crew", await Groups(Tal, 0));
            // Once the group is deleted, its details are gone as well.
            Assert.Equal(404, (int)(await Send(Tal, $"getGroupDetailsById?groupId={id}"))["response"]["code"]);
        }
    }
}
