/*
 * Reuses the Core string-to-bool converter unchanged in this module's namespace.
 */
namespace jalvoVan.ParkAndRide.Converters
{
    public class StringToBoolConverter : Core.Converters.StringToBoolConverter
    {
    }
}
