/*
 * Shares a title, message and file path; the result can be awaited.
 */
using System.Threading.Tasks;

namespace jalvoVan.Core.Interfaces
{
    public interface IShare
    {
        Task Show(string title, string message, string filePath);
    }
}
