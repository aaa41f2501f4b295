/*
 * Contract for platform sign-in: managed and unmanaged ADAL authentication calls, plus cookie
 * removal.
 */
using System.Threading.Tasks;
using Microsoft.IdentityModel.Clients.ActiveDirectory;

namespace jalvoVan.Core.Authentication
{
    public interface IAuth
    {
        Task<AuthenticationResult> AuthenticationCall();
        Task<AuthenticationResult> UnManagedAuthenticationCall();
        void RemoveCookies();
    }
}
