namespace jalvoVan.Interfaces
{
    /// <summary>
    /// Device helper.
    /// </summary>
    public interface IDeviceHelper
    {
        /// <summary>
        /// Returns nothing, so callers cannot tell whether the settings page opened.
        /// </summary>
        void GoToSettingsPage();
    }
}
