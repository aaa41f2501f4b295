/*
 * Wraps the server endpoints for group chat notifications, eating groups, member lookup and ride
 * chat in async methods that pass each request to an injected request provider. Each endpoint path
 * is built once per instance by joining the global URI path with a fixed resource name. Each
 * method puts that path on the global base endpoint with UriBuilder, then appends any query string
 * by plain concatenation. GET calls return the parsed response type, and POST calls send a model
 * and return the provider's result. Group create and edit send multipart content that carries
 * image bytes.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.Models;

namespace jalvoVan.Core.Services
{
    public class CoreServices : ICoreServices
    {
        readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Field initializers read GlobalSettings when the instance is constructed, so a later
        /// change to GlobalURIPath does not reach an existing instance.
        /// </summary>
        readonly string chatNotificationAPI = GlobalSettings.Instance.GlobalURIPath + "groupChatNotification";
        readonly string GetGroupsAPI = GlobalSettings.Instance.GlobalURIPath + "eatingGroupList";
        readonly string GetAllUsersAPI = GlobalSettings.Instance.GlobalURIPath + "GetMasterUserList";
        readonly string CreateGroupAPI = GlobalSettings.Instance.GlobalURIPath + "createGroup";
        readonly string DeleteGroupAPI = GlobalSettings.Instance.GlobalURIPath + "deleteGroup";
        readonly string DeleteMemberAPI = GlobalSettings.Instance.GlobalURIPath + "deleteMember";
        readonly string AddMemberAPI = GlobalSettings.Instance.GlobalURIPath + "addMember";
        readonly string EditGroupAPI = GlobalSettings.Instance.GlobalURIPath + "editGroup";
        readonly string GetRideParticipantsForChat = GlobalSettings.Instance.GlobalURIPath + "getRideParticipantsForChat";
        readonly string SendNotificationForRideChat = GlobalSettings.Instance.GlobalURIPath + "sendNotificationForRideChat";
        readonly string GetGroupDetailsById = GlobalSettings.Instance.GlobalURIPath + "getGroupDetailsById";
        public CoreServices(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<MessageNotifier> PostChatNotification(MessageNotifier PostObj)
        {
            // Setting Path replaces whatever path BaseEndpoint carried, and scheme, host and port
            // come from the base endpoint.
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = chatNotificationAPI,
            }.ToString();
            return await _requestProvider.PostAsync<MessageNotifier>(URL, PostObj, "");
        }
        public async Task<EatingGroupListResponse> GetGroups(int flag)
        {
            // The user id comes from CoreAppData.UserID at call time, and flag is copied as
            // written, so flag 1 gives mygroupFlag=1; currentTime is local time formatted with the
            // shared full date pattern.
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetGroupsAPI
            }.ToString() + "?wwid=" + CoreAppData.UserID +
                "&mygroupFlag=" + flag +
                "&currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);
            return await _requestProvider.GetAsync<EatingGroupListResponse>(URL);
        }
        public async Task<EatingGroupListResponse> DeleteGroup(int GroupID)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = DeleteGroupAPI
            }.ToString() + "?groupid=" + GroupID;
            // The group id travels in the query string, and a freshly created empty response
            // object is posted as the body.
            EatingGroupListResponse postObject = new EatingGroupListResponse();
            return await _requestProvider.PostAsync<EatingGroupListResponse>(URL, postObject, "");
        }
        public async Task<UpdateMemberPost> ExitGroup(UpdateMemberPost PostObject)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = DeleteMemberAPI
            }.ToString();
            return await _requestProvider.PostAsync<UpdateMemberPost>(URL, PostObject, "");
        }
        public async Task<MemberResponseData> GetAllUsers(int limit, int offset, string searchQuery = "")
        {
            // Paging values are copied into the query as given, so limit 20 and offset 40 yield
            // limit=20&offset=40. The default empty searchQuery yields a bare search= parameter.
            // isChatModule is always true, and buildingId is read from CoreAppData at call time.
            var URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetAllUsersAPI
            }.ToString() + "?limit=" + limit + "&offset=" + offset + "&search=" + searchQuery + "&isChatModule=true&buildingId=" + CoreAppData.BuildingId;
            var result = await _requestProvider.GetAsync<MemberResponseList>(URL);
            // Only the Response member of the list wrapper is returned, so a null result from
            // GetAsync makes this line throw NullReferenceException.
            return result.Response;

        }
        public async Task<UpdateMemberPost> AddMembers(UpdateMemberPost postObject)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = AddMemberAPI
            }.ToString();
            return await _requestProvider.PostAsync<UpdateMemberPost>(URL, postObject, "");
        }
        public async Task<CreateGroupList> CreateGroup(CreateGroupList postObject, byte[] imageBytes)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = CreateGroupAPI
            }.ToString();
            // The model and image bytes go out together as one multipart request to the create
            // endpoint.
            return await _requestProvider.PostMultipartAsync<CreateGroupList>(URL, postObject, imageBytes, "");
        }

        public async Task<EatingGroupListResponse> GetGroupDetails(int groupId)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetGroupDetailsById
            }.ToString() +
            "?groupId=" + groupId;
            return await _requestProvider.GetAsync<EatingGroupListResponse>(URL);
        }

        public async Task<RideParticipantsModel> PostRideParticipantsForChat(RideParticipantsModel rideParticipantsModel)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetRideParticipantsForChat
            }.ToString();
            // This call and the ride chat notification use the two-argument PostAsync, unlike the
            // group calls, which pass an empty string as a third argument.
            return await _requestProvider.PostAsync<RideParticipantsModel>(URL, rideParticipantsModel);
        }
        public async Task<RideChatModel> PostNotificationForRideChat(RideChatModel rideChatModel)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SendNotificationForRideChat
            }.ToString();
            return await _requestProvider.PostAsync<RideChatModel>(URL, rideChatModel);
        }

        public async Task<EditGroupPost> EditGroupApiAsync(EditGroupPost postObj, byte[] imageAsBytes)
        {
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = EditGroupAPI
            }.ToString();
            // Like CreateGroup, this sends the edited model and image bytes as one multipart
            // request.
            return await _requestProvider.PostMultipartAsync<EditGroupPost>(URL, postObj, imageAsBytes, "");
        }
    }
}
