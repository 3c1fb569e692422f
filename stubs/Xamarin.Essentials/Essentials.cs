// Stand-in for the Xamarin.Essentials package, written for this project.
using System;
using System.IO;
using Plugin.Settings;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>Values kept between starts, in the same JSON file as Plugin.Settings.</summary>
    public static class Preferences
    {
        public static string Get(string key, string defaultValue) => SettingsFile.Shared.Get(key, defaultValue);
    }

    /// <summary>The main thread is the host's UI thread, as Xamarin.Forms' Device knows it.</summary>
    public static class MainThread
    {
        public static bool IsMainThread => !Device.IsInvokeRequired;

        /// <summary>Runs the action at once on the main thread, else queues it there.</summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }
    }

    public static class FileSystem
    {
        /// <summary>A folder for files that may be deleted at any time, under the system temp folder.</summary>
        public static string CacheDirectory
        {
            get
            {
                var path = Path.Combine(Path.GetTempPath(), "telvivia-cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
