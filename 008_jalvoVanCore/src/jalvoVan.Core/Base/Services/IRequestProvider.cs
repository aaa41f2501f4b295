/*
 * Contract for HTTP calls that return deserialized results: GET, POST, PUT, multipart POST with
 * image bytes, and DELETE, each with an optional token, plus fetching an access token.
 */
using System.Threading.Tasks;

namespace jalvoVan.Core.Base.Services
{
    public interface IRequestProvider
    {
        Task<TResult> GetAsync<TResult>(string uri, string token = "");
        Task<TResult> PostAsync<TResult>(string uri, TResult data, string token = "", string header = "");
        Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "");
        Task DeleteAsync(string uri, string token = "");
        Task<TResult> PostMultipartAsync<TResult>(string uri, TResult data, byte[] imageBytes, string token = "", string header = "");
        Task<RequestProvider.GetAccessTokenModel> GetAccessTokenMethod();
    }
}
