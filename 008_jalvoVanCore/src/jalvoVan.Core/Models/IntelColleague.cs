/*
 * Declares an empty model with no members, excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Core.Models
{
    [ExcludeFromCodeCoverage]
    public class IntelColleague
    {
    }
}
