namespace jalvoVan.Interfaces
{
    /// <summary>
    /// Auto start helper.
    /// </summary>
    public interface IAutoStartHelper
    {
        /// <summary>
        /// Returns nothing, so callers cannot tell whether auto start was applied.
        /// </summary>
        void SetAutoStart();
    }
}
