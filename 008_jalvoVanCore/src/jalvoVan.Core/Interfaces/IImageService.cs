/*
 * Resizes image bytes to a width and height, returning bytes asynchronously.
 */
using System.Threading.Tasks;

namespace jalvoVan.Core.Interfaces
{
    public interface IImageService
    {
        Task<byte[]> ImageResizeAnd(byte[] imageData, int width, int height);
    }
}
