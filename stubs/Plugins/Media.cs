// Stand-in for the Xam.Plugin.Media package, written for this project.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        /// <summary>The picked photo, or null when the user picked none.</summary>
        Task<MediaFile> PickPhotoAsync();

        /// <summary>The photo taken, or null when the user took none.</summary>
        Task<MediaFile> TakePhotoAsync();
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new EnvironmentMedia();
    }

    /// <summary>
    /// The photo "picked" is the image file named by TELVIVIA_PICK_IMAGE; unset, or naming no
    /// file, it is a cancelled pick. The photo "taken" is the file named by TELVIVIA_CAMERA_IMAGE.
    /// </summary>
    internal sealed class EnvironmentMedia : IMedia
    {
        public const string PickImageVariable = "TELVIVIA_PICK_IMAGE";

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> PickPhotoAsync() => FileOf(PickImageVariable);

        public Task<MediaFile> TakePhotoAsync() => FileOf("TELVIVIA_CAMERA_IMAGE");

        static Task<MediaFile> FileOf(string variable)
        {
            var path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return Task.FromResult<MediaFile>(null);
            return Task.FromResult(new MediaFile(System.IO.Path.GetFullPath(path)));
        }
    }
}
