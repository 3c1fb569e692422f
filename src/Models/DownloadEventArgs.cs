using System;

namespace TelviVia.Models
{
    /// <summary>
    /// IDownloader's completion: whether the file was saved.
    /// </summary>
    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved { get; }

        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }

    /// <summary>
    /// IDownloader's progress as a fraction from 0 to 1.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public double ProgressP { get; }

        public ProgressEventArgs(double progressP)
        {
            ProgressP = progressP;
        }
    }
}
