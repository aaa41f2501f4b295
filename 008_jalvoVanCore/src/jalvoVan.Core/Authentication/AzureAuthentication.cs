/*
 * Lazily created singleton with a private constructor that holds an SSO error log string.
 * ClearToken empties the ADAL default shared token cache and resets the log, completing
 * synchronously with an already-finished task.
 */
using System.Threading.Tasks;
using Microsoft.IdentityModel.Clients.ActiveDirectory;

namespace jalvoVan.Core.Authentication
{
    public sealed class AzureAuthentication
    {
        private static AzureAuthentication instance;

        private AzureAuthentication() { }

        public static AzureAuthentication GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AzureAuthentication();
                }
                return instance;
            }
        }

        public string SSOErrorLog { get; set; } = string.Empty;

        public Task ClearToken()
        {
            TokenCache.DefaultShared.Clear();
            SSOErrorLog = string.Empty;
            return Task.CompletedTask;
        }
    }
}
