/*
 * Asynchronous service contract covering groups and chat: listing, creating, editing, deleting and
 * leaving groups, adding members, paging through users, and posting chat and ride-chat
 * notifications. Each call returns a task of a response model. Creating and editing a group also
 * take the image as raw bytes.
 */
using System.Threading.Tasks;
using jalvoVan.Core.Models;

namespace jalvoVan.Core.Services
{
    public interface ICoreServices
    {
        Task<MessageNotifier> PostChatNotification(MessageNotifier PostObj);
        Task<EatingGroupListResponse> GetGroups(int flag);
        Task<EatingGroupListResponse> DeleteGroup(int GroupID);
        Task<UpdateMemberPost> ExitGroup(UpdateMemberPost PostObject);
        Task<MemberResponseData> GetAllUsers(int limit, int offset, string searchQuery = "");
        Task<UpdateMemberPost> AddMembers(UpdateMemberPost postObject);
        Task<CreateGroupList> CreateGroup(CreateGroupList postObject, byte[] imageBytes);
        Task<EatingGroupListResponse> GetGroupDetails(int groupId);
        Task<RideParticipantsModel> PostRideParticipantsForChat(RideParticipantsModel rideParticipantsModel);
        Task<RideChatModel> PostNotificationForRideChat(RideChatModel rideChatModel);
        Task<EditGroupPost> EditGroupApiAsync(EditGroupPost postObj, byte[] imageAsBytes);
    }
}
