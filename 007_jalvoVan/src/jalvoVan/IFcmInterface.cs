/*
 * Declares one platform call, CallFCM, with no arguments or result.
 */
namespace jalvoVan
{
    public interface IFcmInterface
    {
        #region Declarations
        void CallFCM(); 	
        #endregion
    }
}
