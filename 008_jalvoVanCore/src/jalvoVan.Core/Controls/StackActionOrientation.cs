/*
 * An enum with two values: Left (0) and Right (1).
 */
namespace jalvoVan.Core.Controls
{
    public enum StackActionOrientation
    {
        Left,
        Right
    }
}
