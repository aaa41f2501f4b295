/*
 * Sends JSON requests over HTTP (GET, POST, PUT, DELETE and a multipart POST) and turns the
 * response bodies back into objects. Each call builds its own HttpClient through CreateHttpClient,
 * which adds device, building and user headers plus the current bearer token from GlobalSettings.
 * After the first response, ReponseStatusCodeMethod may fetch a new token and store it in
 * Preferences, CoreAppData and GlobalSettings. When it reports that a new token was stored, the
 * caller resends the request once with that token. The body of the final response is then
 * deserialized whatever its status.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using jalvoVan.Core.Authentication;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Core.Base.Services
{
    public class RequestProvider : IRequestProvider
    {
        private readonly JsonSerializerSettings _serializerSettings;
        /// <summary>
        /// Read by GetAccessTokenMethod as the URI path of the token endpoint. It is built once per
        /// instance, from the value GlobalSettings holds when the object is created.
        /// </summary>
        public string GetAccessTokenApi { get; set; } = GlobalSettings.Instance.GlobalURIPathOpen + "getNewAccessToken";
        public RequestProvider()
        {
            // These settings apply only when responses are deserialized. Outgoing bodies are
            // serialized by JsonConvert with its default settings, so their property names keep
            // their C# casing.
            _serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateTimeZoneHandling = DateTimeZoneHandling.Local,
                NullValueHandling = NullValueHandling.Ignore
            };
            _serializerSettings.Converters.Add(new StringEnumConverter());
        }

        public async Task<TResult> GetAsync<TResult>(string uri, string token = "")
        {
            HttpClient httpClient = CreateHttpClient(token);

            HttpResponseMessage response = await httpClient.GetAsync(uri);
            // A false result means a new token was just stored, so the request is sent once more.
            // The second response is not checked again, and a true result on failure still leads
            // to deserializing the error body.
            var statusSuccess = await ReponseStatusCodeMethod(response);
            if (!statusSuccess)
            {
                // The client captured the old token in its default headers when it was created, so
                // the Authorization header must be replaced before the retry.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GlobalSettings.Instance.AuthAccessToken);
                response = await httpClient.GetAsync(uri);
            }

            string serialized = await response.Content.ReadAsStringAsync();
            return await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));
        }

        public async Task<TResult> PostAsync<TResult>(string uri, TResult data, string token = "", string header = "")
        {
            HttpClient httpClient = CreateHttpClient(token);

            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }

            string serialized = JsonConvert.SerializeObject(data);
            HttpContent content = new StringContent(serialized);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var response = await httpClient.PostAsync(uri, content);
            var statusSuccess = await ReponseStatusCodeMethod(response);
            if (!statusSuccess)
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GlobalSettings.Instance.AuthAccessToken);
                // The retry builds a new content object from the same JSON string instead of
                // sending the content object that was already used.
                content = new StringContent(serialized);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                response = await httpClient.PostAsync(uri, content);
            }

            string result = await response.Content.ReadAsStringAsync();
            return await Task.Run(() => JsonConvert.DeserializeObject<TResult>(result, _serializerSettings));
        }

        public async Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "")
        {
            HttpClient httpClient = CreateHttpClient(token);

            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }

            string serialized = JsonConvert.SerializeObject(data);
            HttpContent content = new StringContent(serialized);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var response = await httpClient.PutAsync(uri, content);
            var statusSuccess = await ReponseStatusCodeMethod(response);
            if (!statusSuccess)
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GlobalSettings.Instance.AuthAccessToken);
                content = new StringContent(serialized);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                response = await httpClient.PutAsync(uri, content);
            }

            string result = await response.Content.ReadAsStringAsync();
            return await Task.Run(() => JsonConvert.DeserializeObject<TResult>(result, _serializerSettings));
        }
        /// <summary>
        /// Returns false only when the response failed, a token is already stored under
        /// "AccessAuthToken", and a refresh produced a new token. For example, a 401 for a test
        /// user whose token fetch returns a model gives false. If no token is stored, or the
        /// refresh returns null, it falls through and returns true, so callers do not retry.
        /// </summary>
        private async Task<Boolean> ReponseStatusCodeMethod(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {

                if (Preferences.ContainsKey("AccessAuthToken"))
                {
                    bool IsTestUser = false;
                    // When no "IsTestUser" preference exists, the user counts as a normal user.
                    if (Preferences.ContainsKey("IsTestUser"))
                    {
                        IsTestUser = Preferences.Get("IsTestUser", false);
                    }
                    if (IsTestUser == true)
                    {
                        // GetAccessTokenMethod uses a client from CreateHttpClient, so this
                        // request carries the bearer token that was just rejected. Its own status
                        // is not checked.
                        var AccessTokenModel = await GetAccessTokenMethod();
                        if (AccessTokenModel != null)
                        {
                            Preferences.Set("AccessAuthToken", AccessTokenModel.Access_token);
                            CoreAppData.AccessToken = AccessTokenModel.Access_token;
                            GlobalSettings.Instance.AuthAccessToken = AccessTokenModel.Access_token;
                            return false;
                        }
                    }
                    else if (Preferences.ContainsKey("AccessAuthToken"))
                    {
                        // Users who are not test users renew through the platform authentication
                        // service chosen by IsManaged.
                        AuthenticationResult result = await AuthenticationCallMethod();
                        if (result != null)
                        {
                            Preferences.Set("AccessAuthToken", result.AccessToken);
                            CoreAppData.AccessToken = result.AccessToken;
                            GlobalSettings.Instance.AuthAccessToken = result.AccessToken;
                            return false;
                        }
                    }

                }
                // For 403 and 401 this only writes to the console. The method still returns true.
                if (response.StatusCode == HttpStatusCode.Forbidden || response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    System.Console.WriteLine("Status code is Forbidden or Unauthorised\n");
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the request only. The response is neither checked nor read, and no token refresh
        /// or retry happens.
        /// </summary>
        public async Task DeleteAsync(string uri, string token = "")
        {
            HttpClient httpClient = CreateHttpClient(token);

            await httpClient.DeleteAsync(uri);
        }
        /// <summary>
        /// A new handler and client are created on every call, so no headers carry over between
        /// requests. The certificate callback accepts a server certificate only when there are no
        /// SSL policy errors.
        /// </summary>
        private HttpClient CreateHttpClient(string token = "")
        {

            var httpClient = new HttpClient(new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ClientCertificateOptions = ClientCertificateOption.Manual,
                ServerCertificateCustomValidationCallback =
        (HttpRequestMessage httpRequestMessage, X509Certificate2 cert, X509Chain cetChain, System.Net.Security.SslPolicyErrors policyErrors) =>
        {
            return policyErrors == System.Net.Security.SslPolicyErrors.None;
        }
            });

            httpClient.DefaultRequestHeaders.Add("buildingId", CoreAppData.BuildingId.ToString());
            httpClient.DefaultRequestHeaders.Add("campusId", CoreAppData.CampusId.ToString());
            httpClient.DefaultRequestHeaders.Add("wwid", CoreAppData.UserID);
            httpClient.DefaultRequestHeaders.Add("version", CoreAppData.BuildVersion);
            httpClient.DefaultRequestHeaders.Add("userTimeZone", TimeZoneInfo.Local.Id);
            httpClient.DefaultRequestHeaders.Add("buildingTimeZone", CoreAppData.BuildingTimeZone);

            // Any runtime platform other than UWP or iOS is reported as "android".
            string Type = "android";
            if (Device.RuntimePlatform == Device.UWP)
            {
                Type = "windows";
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                Type = "ios";
            }
            httpClient.DefaultRequestHeaders.Add("applicationType", Type);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // With an empty or null token, no Authorization header is sent at all.
            if (!string.IsNullOrEmpty(GlobalSettings.Instance.AuthAccessToken))
            {

                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GlobalSettings.Instance.AuthAccessToken);
            }

            return httpClient;
        }
        private void AddHeaderParameter(HttpClient httpClient, string parameter)
        {
            if (httpClient == null)
                return;

            if (string.IsNullOrEmpty(parameter))
                return;

            // The header gets a new GUID on each call, so every request sends a different value
            // under the given name. The caller never sees that value.
            httpClient.DefaultRequestHeaders.Add(parameter, Guid.NewGuid().ToString());
        }
        /// <summary>
        /// Sends the serialized data as a JSON part named "data". When image bytes are given, a
        /// part named "file" with the fixed file name "filename.png" is added before it. Null image
        /// bytes send the data part alone.
        /// </summary>
        public async Task<TResult> PostMultipartAsync<TResult>(string uri, TResult data, byte[] imageBytes, string token = "", string header = "")
        {
            HttpClient httpClient = CreateHttpClient(token);
            if (!string.IsNullOrEmpty(header))
            {
                AddHeaderParameter(httpClient, header);
            }
            string jsonDataString = JsonConvert.SerializeObject(data);
            MultipartFormDataContent MPcontent = new MultipartFormDataContent();
            HttpContent content = new StringContent(jsonDataString);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            if (imageBytes != null)
            {
                ByteArrayContent bytes = new ByteArrayContent(imageBytes);
                MPcontent.Add(bytes, "file", "filename.png");
            }
            MPcontent.Add(content, "data");

            var response = await httpClient.PostAsync(uri, MPcontent);
            var statusSuccess = await ReponseStatusCodeMethod(response);
            if (!statusSuccess)
            {
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", GlobalSettings.Instance.AuthAccessToken);
                // The whole multipart body and its parts are rebuilt for the retry, using the same
                // JSON string and image bytes as the first attempt.
                MPcontent = new MultipartFormDataContent();
                content = new StringContent(jsonDataString);
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                if (imageBytes != null)
                {
                    MPcontent.Add(new ByteArrayContent(imageBytes), "file", "filename.png");
                }
                MPcontent.Add(content, "data");
                response = await httpClient.PostAsync(uri, MPcontent);
            }

            string serialized = await response.Content.ReadAsStringAsync();
            return await Task.Run(() => JsonConvert.DeserializeObject<TResult>(serialized, _serializerSettings));

        }

        /// <summary>
        /// CoreAppData.IsManaged picks which IAuth call runs. Both come from the implementation
        /// registered with DependencyService.
        /// </summary>
        private async Task<AuthenticationResult> AuthenticationCallMethod()
        {
            if (CoreAppData.IsManaged)
            {
                return await DependencyService.Get<IAuth>().AuthenticationCall();
            }
            else
            {
                return await DependencyService.Get<IAuth>().UnManagedAuthenticationCall();
            }
        }
        public async Task<GetAccessTokenModel> GetAccessTokenMethod()
        {
            // Setting Path on the UriBuilder replaces any path already in BaseEndpoint with
            // GetAccessTokenApi, while scheme, host and port come from BaseEndpoint.
            string URL = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetAccessTokenApi
            }.ToString();
            HttpClient httpClient = CreateHttpClient();
            HttpResponseMessage response = await httpClient.GetAsync(URL);
            string serialized = await response.Content.ReadAsStringAsync();
            return await Task.Run(() => JsonConvert.DeserializeObject<GetAccessTokenModel>(serialized, _serializerSettings));
        }
        /// <summary>
        /// The JsonProperty names take precedence over the camel-case resolver, so the snake_case
        /// fields "access_token" and "expires_on" bind to these properties. Only Access_token is
        /// read in this class.
        /// </summary>
        public class GetAccessTokenModel
        {
            [JsonProperty(PropertyName = "expires_on")]
            public int Expires_on { get; set; }

            [JsonProperty(PropertyName = "access_token")]
            public string Access_token { get; set; }
        }
    }
}
