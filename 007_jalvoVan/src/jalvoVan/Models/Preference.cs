/*
 * Holds a list of featured cards as the user's card preferences.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class Preference
    {
        public List<FeaturedCard> PreferenceList { get; set; }
    }
}
