/*
 * Declares the asynchronous calls behind the bulletin board: posts, read actions, floors,
 * categories, archiving or deleting, post details, public displays and eating groups. Eight of the
 * ten methods take a token string; GetEatingGroups and CreatePOstApiAsync do not, and the latter
 * takes image bytes with the post.
 */
using System.Threading.Tasks;
using jalvoVan.Bulletin.Models;
using jalvoVan.Core.Models;

namespace jalvoVan.Bulletin.Services
{
    public interface IBulletinListServices
    {
        Task<AllPostBody> GetAllPostAsync(AllPostBody postData, string token);

        Task<PostreadAction> GetReadActionAsync(PostreadAction ObjPost, string token);

        Task<FloorDetailsList> GetFloorListasync(string param, string token);

        Task<CreatePostBody> CreatepostAsync(CreatePostBody postdata, string token);

        Task<BulletinCategoriesList> GetBulletinCategoriesAsync(string param, string token);

        Task<ArchiveDeletePostData> ArchiveOrDeletePosts(ArchiveDeletePostData userActionBody, string token);

        Task<CreatePostBody> GetPostDetails(string param, string token);

        Task<PublicDisplayData> GetPublicDisplays(string token);

        Task<EatingGroupListResponse> GetEatingGroups();

        Task<CreatePostBody> CreatePOstApiAsync(CreatePostBody postObj, byte[] imageAsBytes);

    }
}
