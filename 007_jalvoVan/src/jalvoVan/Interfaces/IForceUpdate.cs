/*
 * Declares store version checks, opening the app's store page and closing the app, for platform
 * code to implement.
 */
using System;
using System.Threading.Tasks;

namespace jalvoVan.Interfaces
{
    public interface IForceUpdate
    {
        #region Interface members
        Tuple<bool, bool> IsUsingLatestVersion();
        Task OpenAppInStore();

        Task OpenAppInStore(string appName); 
        void Closeapp();
        #endregion
    }
}
