/*
 * Checks one string value and carries a settable Message alongside it.
 */
namespace jalvoVan.Core.Validation
{
    public interface IValidator
    {
        string Message { get; set; }
        bool Check(string value);
    }
}
