/*
 * Writes a list of lines under a file name through the platform.
 */
using System.Collections.Generic;

namespace jalvoVan.Core.Interfaces
{
    public interface IFileHelper
    {
        void LogFile(List<string> lines, string fileName);
    }
}
