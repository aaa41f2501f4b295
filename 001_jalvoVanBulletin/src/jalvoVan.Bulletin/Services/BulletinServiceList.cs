/*
 * Wraps the bulletin board's HTTP endpoints. Each method builds an absolute address from the
 * shared base endpoint and a path under the global URI prefix, then appends any query values taken
 * from the shared app data (tenant, building, user). It then hands the call to the injected
 * request provider. The post list and the category and floor lists get display defaults before
 * they are returned, and GetAllPostAsync also copies post-count limits into the shared bulletin
 * state. The category, floor, post-detail and display lookups catch any exception, log it to
 * analytics and return null, while the remaining calls let exceptions reach the caller.
 */
using Newtonsoft.Json;
using jalvoVan.Bulletin.Constants;
using jalvoVan.Bulletin.Models;
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using System;
using System.Threading.Tasks;

namespace jalvoVan.Bulletin.Services
{
    public class BulletinServiceList : IBulletinListServices 
    {
        /// <summary>
        /// Transport used by every call; it is supplied once by the constructor.
        /// </summary>
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Each path string is fixed when the instance is created, so a later change to
        /// GlobalURIPath does not reach an existing service.
        /// </summary>
        private readonly string GetCategoryBase = GlobalSettings.Instance.GlobalURIPath + "bulletinCategory";
        readonly string GetPostListApi = GlobalSettings.Instance.GlobalURIPath + "getMobilePost";
        readonly string GetPostReadApi = GlobalSettings.Instance.GlobalURIPath + "userPostReadAction";
        readonly string GetFloorlistApi = GlobalSettings.Instance.GlobalURIPath + "floorDetails";
        readonly string CreatePostApi = GlobalSettings.Instance.GlobalURIPath + "createOrEditPost";
        readonly string PostArchiveDeleteApi = GlobalSettings.Instance.GlobalURIPath + "userPostAction";
        readonly string GetPostByIdApi = GlobalSettings.Instance.GlobalURIPath + "getPostById";
        readonly string GetPublicDisplayApi = GlobalSettings.Instance.GlobalURIPath + "getFloreWiseDisplay";
        readonly string EatingGroupsAPI = GlobalSettings.Instance.GlobalURIPath + "eatingGroupList";       
        public BulletinServiceList(IRequestProvider requestProvider)
        {
            this._requestProvider = requestProvider;
        }
       public async Task< AllPostBody> GetAllPostAsync(AllPostBody postData, string token)
        {
            
            // Setting Path replaces any path already on the base endpoint, so the address is the
            // base endpoint's scheme and host plus this path.
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                
                Path = GetPostListApi
            };
            var uri = UriBuilderInstance.ToString();
            // The building travels in the query string while the filters travel in the posted
            // body.
            var strUri1 = uri + "?buildingId=" + CoreAppData.BuildingId.ToString();

            AllPostBody results = await _requestProvider.PostAsync<AllPostBody>(strUri1, postData, token);

             // Post quota figures from the response are kept on the shared bulletin state for
             // later reads.
             BulletinAppData.GetInstance.MyActivePostsCount= results.MyActivePostsCount;
            BulletinAppData.GetInstance.MaxPostCount = results.MaxPostCount;

            // Every returned post starts collapsed, unselected and at a row height of 135,
            // overwriting whatever the server sent for these fields.
            for (int index = 0; index < results.Allpostlist.Count; index++)
            {
                var post = results.Allpostlist[index];
                post.IsDescription = false;
                post.CellHeight = 135;
                post.IsMultiSelect = false;
                var floor = post.Floor;
                post.FloorDisplay = floor;
                // Commas become dashes only in FloorDisplay, while Floor keeps the raw value; for
                // example "3,4,5" shows as "3-4-5".
                if (floor.Contains(","))
                {
                    post.FloorDisplay = floor.Replace(",", "-");
                }
                
            }
            return results;
        }

        public async Task< CreatePostBody> CreatepostAsync(CreatePostBody postdata, string token)
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {

                Path = CreatePostApi
            };
            var uri = UriBuilderInstance.ToString();
           
            
            // Sent as a JSON body with no query values; CreatePOstApiAsync uses the same path with
            // a multipart body.
            CreatePostBody results = await _requestProvider.PostAsync<CreatePostBody>(uri, postdata, token);
            return results;
        }

        public async Task<BulletinCategoriesList> GetBulletinCategoriesAsync(string param, string token)
        {
            
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetCategoryBase ?? ""
            };
            var uri1 = UriBuilderInstance.ToString();
            // Categories are looked up by tenant only, with no building value.
            var strUri1 = uri1 + "?tenantId=" + CoreAppData.TenantId.ToString();
            BulletinCategoriesList results;
            try
            {
               
                results = await _requestProvider.GetAsync<BulletinCategoriesList>(strUri1);

               
                // Each category is reset to unselected and unread, with a transparent background
                // and the selected-tab colour from the constants.
                for (int index = 0; index < results.CategoriesList.Count; index++)
                {
                    var category = results.CategoriesList[index];
                    category.IsSelectedImage = false;
                    category.IsRead = false;
                    category.SelectedColorr = StringConstants.TransparentColor;
                    category.SelectedTabColor = StringConstants.CategoriesSelectedTabColor;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a response without a list, is logged and becomes a null
                // result, so callers must check for null.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                results = null;
            }
            return results;
        }

        public async Task<FloorDetailsList> GetFloorListasync(string param, string token)
        {
            
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFloorlistApi ?? ""
            };
            var uri1 = UriBuilderInstance.ToString();
            // param goes in front of the tenant and building values and must already be in
            // key=value form; with "a=1" the query reads "?a=1&tenantId=…&buildingId=…".
            var strUri1 = uri1 + "?" + param + "&tenantId=" + CoreAppData.TenantId.ToString() + "&buildingId=" + CoreAppData.BuildingId.ToString();
            FloorDetailsList results;
            try
            {
               
                results = await _requestProvider.GetAsync<FloorDetailsList>(strUri1);

              
                // Floors start unselected and unread whatever the server sent.
                for (int index = 0; index < results.FloorList.Count; index++)
                {
                    var floor = results.FloorList[index];
                    floor.IsSelectedImage = false;
                    floor.IsRead = false;

                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                results = null;
            }
            return results;
        }

        public async Task<PostreadAction> GetReadActionAsync(PostreadAction ObjPost, string token)
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {

                Path = GetPostReadApi
            };
            var uri = UriBuilderInstance.ToString();
            // The read action is posted as the body with the token; the reply is deserialised into
            // the same model type.
            PostreadAction results = await _requestProvider.PostAsync<PostreadAction>(uri, ObjPost, token);
            return results;
        }

        public async Task<ArchiveDeletePostData> ArchiveOrDeletePosts(ArchiveDeletePostData userActionBody, string token)
        {
          

            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {

                Path = PostArchiveDeleteApi
            };
            var uri = UriBuilderInstance.ToString();
            // The body carries the requested user action, and the reply comes back in the same
            // model type.
            ArchiveDeletePostData results = await _requestProvider.PostAsync<ArchiveDeletePostData>(uri, userActionBody, token);
            return results;
        }

        public async Task<CreatePostBody> GetPostDetails(string param, string token)
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {

                Path = GetPostByIdApi
            };
            // The post id goes in as a path segment after the separator from the shared bulletin
            // state, not as a query value.
            var uri1 = UriBuilderInstance.ToString()+BulletinAppData.GetInstance.PathSeperator+param;
            CreatePostBody results;
            try
            {
               
                results = await _requestProvider.GetAsync<CreatePostBody>(uri1);
            }
            catch (Exception ex)
            {
                // Failures are logged and turned into null, as in the category and floor lookups.
                AnalyticsSingleton.GetInstance.Analyze(ex);
               results = null;
            }
            return results;

        }

        public async Task<PublicDisplayData> GetPublicDisplays(string token)
        {
            
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {

                Path = GetPublicDisplayApi
            };
            var uri = UriBuilderInstance.ToString();
            // Displays are looked up by both tenant and building.
            var strUri1 = uri + "?tenantId=" + CoreAppData.TenantId.ToString() + "&buildingId=" + CoreAppData.BuildingId.ToString();
            PublicDisplayData results;
            try
            {
               
                results = await _requestProvider.GetAsync<PublicDisplayData>(strUri1);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
               results = null;
            }
            return results;
        }

        public async Task<EatingGroupListResponse> GetEatingGroups()
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {

                Path = EatingGroupsAPI
            };
            var uri = UriBuilderInstance.ToString();
            // Asks for the current user's groups; currentTime is the local clock in the app's
            // full-date pattern. Nothing is caught here, so failures reach the caller.
            var strUri1 = uri + "?wwid=" + CoreAppData.UserID + "&mygroupFlag=2&currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.GetAsync<EatingGroupListResponse>(strUri1);
        }

        public async Task<CreatePostBody> CreatePOstApiAsync(CreatePostBody postObj, byte[] imageAsBytes)
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = CreatePostApi
            };
            var uri = UriBuilderInstance.ToString();
            // The post model and the image bytes go out as one multipart request to the same
            // create-or-edit path as CreatepostAsync, with no token argument.
            return await _requestProvider.PostMultipartAsync<CreatePostBody>(uri, postObj, imageAsBytes);
        }
    }
}
