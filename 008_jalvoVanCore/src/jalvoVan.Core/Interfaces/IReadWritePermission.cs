/*
 * One call asking the platform to allow storage reading and writing.
 */
namespace jalvoVan.Core.Interfaces
{
    public interface IReadWritePermission
    {
        void AllowReadWritePermission();
    }
}
