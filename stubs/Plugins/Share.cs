// Stand-in for the Plugin.Share and Plugin.ShareFile packages, written for this project.
using System;

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static bool IsSupported => true;
    }
}

namespace Plugin.ShareFile
{
    public interface IShareFile
    {
        void ShareLocalFile(string localFilePath, string title);
    }

    public static class CrossShareFile
    {
        public static IShareFile Current { get; } = new ConsoleShareFile();
    }

    /// <summary>A desktop has no share sheet: the share is printed as "[share] title path".</summary>
    internal sealed class ConsoleShareFile : IShareFile
    {
        public void ShareLocalFile(string localFilePath, string title)
        {
            Console.Out.WriteLine($"[share] {title} {localFilePath}");
        }
    }
}
