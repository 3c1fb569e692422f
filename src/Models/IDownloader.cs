/*
 * Contract that downloads a URL into a folder and reports completion and progress through two
 * events.
 */
using System;
namespace TelviVia.Models
{
    public interface IDownloader
    {
        void DownloadFile(string url, string folder);
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
        event EventHandler<ProgressEventArgs> OnProgressValue;     
    }
}
