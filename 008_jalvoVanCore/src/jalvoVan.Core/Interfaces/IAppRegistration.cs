/*
 * A single asynchronous registration call that callers can await.
 */
using System.Threading.Tasks;

namespace jalvoVan.Core.Interfaces
{
    public interface IAppRegistration
    {
        Task GetAppRegistered();
    }
}
