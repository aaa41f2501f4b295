/*
 * Declares a downloader that takes a URL and reports back through an event whose arguments say
 * whether the file was saved.
 */
using System;

namespace jalvoVan.Core.Interfaces
{
    public interface IDownloader
    {
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
        void DownloadFile(string url);
    }
    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved { get; set; }

        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }
}
