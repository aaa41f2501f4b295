/*
 * Rejects null, empty or whitespace-only strings, reporting a fixed required-field message.
 */
namespace jalvoVan.Core.Validation
{
    public class RequiredValidator : IValidator
    {
        public bool Check(string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }

        public string Message { get; set; } = "This field is required";
    }
}
