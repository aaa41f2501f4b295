/*
 * Launches an app by its package name and returns an awaitable task.
 */
using System.Threading.Tasks;

namespace jalvoVan.Core.Interfaces
{
    public interface IOpenAppService
    {
        Task Launch(string packageName);
    }
}
