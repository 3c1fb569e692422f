// Host stand-in for the Android head, written for this project: the device services the app
// asks DependencyService for. Each prints what the phone would do, so a run shows it.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Host
{
    public static class DeviceStandIns
    {
        static bool s_registered;

        /// <summary>Registers every device stand-in with DependencyService (once).</summary>
        public static void Register()
        {
            if (s_registered) return;
            s_registered = true;
            HostAlerts.Register();
            DependencyService.Register<IDevice, HostDevice>();
            DependencyService.Register<IScreen, HostScreenCapture>();
            DependencyService.Register<IScreenshotManager, HostScreenCapture>();
            DependencyService.Register<ISetting, HostSetting>();
            DependencyService.Register<IMessage, HostMessage>();
            DependencyService.Register<ISoundProvider, HostSound>();
            DependencyService.Register<ICloseApplication, HostCloseApplication>();
            DependencyService.Register<AppVersionBuild, HostVersion>();
            DependencyService.Register<IShare, HostShare>();
            DependencyService.Register<ISwitchAccount, HostSwitchAccount>();
            DependencyService.Register<IGPSPermission, HostGps>();
            DependencyService.Register<IIPAddressManager, HostIPAddress>();
            DependencyService.Register<IDownloader, HostDownloader>();
            DependencyService.Register<IFacebookManager, HostFacebookManager>();
            DependencyService.Register<IGoogleManager, HostGoogleManager>();
            DependencyService.Register<IImageCropperWrapper, HostImageCropper>();
        }
    }

    /// <summary>A stable device identifier, made once and kept in a file next to the settings.</summary>
    public sealed class HostDevice : IDevice
    {
        static readonly object s_lock = new object();

        public string GetIdentifier()
        {
            lock (s_lock)
            {
                var file = Path.Combine(HostPlatform.DataFolder, "device-id");
                if (File.Exists(file))
                {
                    var id = File.ReadAllText(file).Trim();
                    if (id.Length > 0) return id;
                }
                var made = Guid.NewGuid().ToString("N").Substring(0, 16);
                File.WriteAllText(file, made);
                return made;
            }
        }
    }

    /// <summary>Screen captures: a small plain PNG image (the host has no pixels to capture).</summary>
    public sealed class HostScreenCapture : IScreen, IScreenshotManager
    {
        public Task<byte[]> CaptureScreenAsync() => Task.FromResult(Png.Blank(36, 64));
        public Task<byte[]> CaptureAsync() => Task.FromResult(Png.Blank(36, 64));
    }

    public sealed class HostSetting : ISetting
    {
        public void OpenSettings() => HostPlatform.Print("[settings] opened");
    }

    public sealed class HostMessage : IMessage
    {
        public void LongAlert(string message) => HostPlatform.Print("[toast] " + message);
        public void ShortAlert(string message) => HostPlatform.Print("[toast] " + message);
        public void LongTopAlert(string message) => HostPlatform.Print("[toast] " + message);
        public void LongBottomAlert(string message) => HostPlatform.Print("[toast] " + message);
    }

    public sealed class HostSound : ISoundProvider
    {
        public void PlaySoundAsync(string filename) => HostPlatform.Print("[sound] " + filename);
        /// <summary>
        /// The volume argument is ignored and no sound plays; the file name is only printed.
        /// </summary>
        public void PlaySoundAsync(string filename, int p_soundvolume) => HostPlatform.Print("[sound] " + filename);
    }

    public sealed class HostCloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            HostPlatform.Print("[exit]");
            HostPlatform.Exit(0);
        }
    }

    /// <summary>Version and build of the Host assembly (1.0 and 1).</summary>
    public sealed class HostVersion : AppVersionBuild
    {
        static Version V => typeof(HostVersion).Assembly.GetName().Version ?? new Version(1, 0, 1);
        public string GetVersionNumber() => V.Major + "." + V.Minor;
        public string GetBuildNumber() => V.Build.ToString();
    }

    public sealed class HostShare : IShare
    {
        public void ShareAsync(byte[] imageSource) => HostPlatform.Print("[share] " + (imageSource?.Length ?? 0) + " bytes");
    }

    public sealed class HostSwitchAccount : ISwitchAccount
    {
        public void SwitchAcct() => HostPlatform.Print("[switch account]");
    }

    public sealed class HostGps : IGPSPermission
    {
        /// <summary>
        /// Nothing on the host changes: no location setting is opened or turned on, and the request
        /// is only printed.
        /// </summary>
        public void EnableGPS() => HostPlatform.Print("[gps] enable requested");
    }

    public sealed class HostIPAddress : IIPAddressManager
    {
        /// <summary>
        /// Always the loopback address, whatever network the host is on.
        /// </summary>
        public string GetIPAddress() => "127.0.0.1";
    }

    /// <summary>
    /// Downloads a file with HttpClient into the folder (a relative folder is taken under the
    /// settings folder), reporting progress as a fraction and the end on the UI thread.
    /// </summary>
    public sealed class HostDownloader : IDownloader
    {
        static readonly HttpClient s_http = new HttpClient();

        public event EventHandler<DownloadEventArgs> OnFileDownloaded;
        public event EventHandler<ProgressEventArgs> OnProgressValue;

        public void DownloadFile(string url, string folder)
        {
            Task.Run(async () =>
            {
                bool saved = false;
                string name = "download";
                try
                {
                    var uri = new Uri(url);
                    var last = Path.GetFileName(uri.LocalPath);
                    if (!string.IsNullOrEmpty(last)) name = last;
                    var dir = Path.IsPathRooted(folder ?? "") ? folder : Path.Combine(HostPlatform.DataFolder, folder ?? "");
                    Directory.CreateDirectory(dir);
                    using (var response = await s_http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
                    {
                        response.EnsureSuccessStatusCode();
                        long? total = response.Content.Headers.ContentLength;
                        using (var input = await response.Content.ReadAsStreamAsync())
                        using (var output = File.Create(Path.Combine(dir, name)))
                        {
                            var buffer = new byte[81920];
                            long done = 0;
                            int read;
                            while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                await output.WriteAsync(buffer, 0, read);
                                done += read;
                                if (total > 0)
                                {
                                    double fraction = (double)done / total.Value;
                                    HostPlatform.Post(() => OnProgressValue?.Invoke(this, new ProgressEventArgs(fraction)));
                                }
                            }
                        }
                    }
                    saved = true;
                }
                catch (Exception ex)
                {
                    HostPlatform.Print("[download] " + name + " failed: " + ex.Message);
                }
                if (saved) HostPlatform.Print("[download] " + name + " saved");
                HostPlatform.Post(() => OnFileDownloaded?.Invoke(this, new DownloadEventArgs(saved)));
            });
        }
    }

    /// <summary>Sign-in is not rebuilt: Login answers with no user and "not signed in".</summary>
    public sealed class HostFacebookManager : IFacebookManager
    {
        public void Login(Action<FacebookUser, string> onLoginComplete) =>
            HostPlatform.Post(() => onLoginComplete?.Invoke(null, "not signed in"));
        /// <summary>
        /// An empty body: there is nothing to sign out of, since Login here never signs anyone in.
        /// </summary>
        public void Logout() { }
    }

    public sealed class HostGoogleManager : IGoogleManager
    {
        public void Login(Action<GoogleUser, string> OnLoginComplete) =>
            HostPlatform.Post(() => OnLoginComplete?.Invoke(null, "not signed in"));
        /// <summary>
        /// Empty as well, because this Login also reports no user.
        /// </summary>
        public void Logout() { }
    }

    /// <summary>The cropper hands the picked image file back unchanged as the crop result.</summary>
    public sealed class HostImageCropper : IImageCropperWrapper
    {
        public void ShowFromFile(TelviVia.NativeControls.ImageCropper imageCropper, string imageFile)
        {
            HostPlatform.Print("[crop] " + Path.GetFileName(imageFile));
            imageCropper.Success?.Invoke(imageFile);
        }
    }

    /// <summary>Writes a minimal valid PNG (8-bit grey, one colour).</summary>
    static class Png
    {
        public static byte[] Blank(int width, int height, byte grey = 0x30)
        {
            var raw = new byte[(width + 1) * height];
            for (int y = 0; y < height; y++)
            {
                raw[y * (width + 1)] = 0; // filter: none
                for (int x = 0; x < width; x++) raw[y * (width + 1) + 1 + x] = grey;
            }
            byte[] idat;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
                idat = ms.ToArray();
            }
            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                var ihdr = new byte[13];
                WriteInt(ihdr, 0, width);
                WriteInt(ihdr, 4, height);
                ihdr[8] = 8;  // bit depth
                ihdr[9] = 0;  // greyscale
                Chunk(png, "IHDR", ihdr);
                Chunk(png, "IDAT", idat);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (var b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            WriteInt(tail, 0, (int)(crc ^ 0xFFFFFFFF));
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }
}
