// Host stand-in for the Android head, written for this project: the platform services that
// Xamarin.Forms needs on a plain .NET machine (a UI thread with a dispatcher, timers, a ticker
// whose animations finish at once, named sizes, device info for a 720x1280 screen at density 2).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelviVia.Host
{
    /// <summary>
    /// Starts the UI thread and puts the platform stand-ins in place. Tests call it too.
    /// </summary>
    public static class HostPlatform
    {
        static readonly object s_initLock = new object();
        static readonly object s_printLock = new object();
        static bool s_initialized;
        static UiThread s_ui;

        /// <summary>What ends the program (ICloseApplication, QuitApplication, quit). Tests may replace it.</summary>
        public static Action<int> Exit = code => { Console.Out.Flush(); Environment.Exit(code); };

        /// <summary>Lines the host and the device stand-ins print go through here, in order.</summary>
        public static void Print(string line)
        {
            lock (s_printLock) Console.Out.WriteLine(line);
        }

        /// <summary>The folder that holds the settings file (TELVIVIA_SETTINGS, default ~/.telvivia).</summary>
        public static string DataFolder
        {
            get
            {
                var settings = Environment.GetEnvironmentVariable("TELVIVIA_SETTINGS");
                var dir = string.IsNullOrEmpty(settings)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telvivia")
                    : Path.GetDirectoryName(Path.GetFullPath(settings));
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static Thread UiThread => s_ui?.Thread;
        public static bool IsUiThread => s_ui != null && Thread.CurrentThread == s_ui.Thread;

        /// <summary>Puts the platform stand-ins in place once; later calls do nothing.</summary>
        public static void Init()
        {
            lock (s_initLock)
            {
                if (s_initialized) return;
                s_ui = new UiThread();
                Device.PlatformServices = new HostPlatformServices();
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
                s_initialized = true;
            }
        }

        /// <summary>Queues an action on the UI thread without waiting.</summary>
        public static void Post(Action action)
        {
            Init();
            s_ui.Post(action);
        }

        /// <summary>Runs an action on the UI thread and waits for it; its exception is rethrown here.</summary>
        public static void RunOnUi(Action action)
        {
            RunOnUi<object>(() => { action(); return null; });
        }

        public static T RunOnUi<T>(Func<T> func)
        {
            Init();
            if (IsUiThread) return func();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                s_ui.Post(() =>
                {
                    try { result = func(); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>Starts an async function on the UI thread; the task ends when it does.</summary>
        public static Task InvokeAsync(Func<Task> func)
        {
            Init();
            var tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            s_ui.Post(async () =>
            {
                try { await func(); tcs.TrySetResult(null); }
                catch (Exception ex) { tcs.TrySetException(ex); }
            });
            return tcs.Task;
        }

        public static Task<T> InvokeAsync<T>(Func<Task<T>> func)
        {
            Init();
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            s_ui.Post(async () =>
            {
                try { tcs.TrySetResult(await func()); }
                catch (Exception ex) { tcs.TrySetException(ex); }
            });
            return tcs.Task;
        }

        /// <summary>
        /// Waits until the UI thread's queue is empty (work that posts more work is followed), then
        /// lets socket replies and timers arrive for settleMs and drains again.
        /// </summary>
        public static void WaitIdle(int settleMs = 50)
        {
            Init();
            if (IsUiThread) return;
            Drain();
            if (settleMs > 0)
            {
                Thread.Sleep(settleMs);
                Drain();
            }
        }

        static void Drain()
        {
            // A marker posted to the queue runs after everything queued before it; repeat while the
            // queue still had work behind the marker (bounded, for endless animations or timers).
            for (int i = 0; i < 50; i++)
            {
                bool more = RunOnUi(() => s_ui.Pending > 0);
                if (!more) return;
            }
        }

        /// <summary>Prints an exception that reached the UI thread or a command.</summary>
        public static void ReportError(Exception ex)
        {
            while ((ex is TargetInvocationException || ex is AggregateException) && ex.InnerException != null)
                ex = ex.InnerException;
            Print("[error] " + ex.Message);
            if (Environment.GetEnvironmentVariable("TELVIVIA_HOST_TRACE") == "1")
                Print(ex.ToString());
        }
    }

    /// <summary>One thread running a work queue, with a SynchronizationContext so awaits come back to it.</summary>
    sealed class UiThread
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        public Thread Thread { get; }
        public int Pending => _queue.Count;

        public UiThread()
        {
            Thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            Thread.Start();
        }

        public void Post(Action action) => _queue.Add(action);

        void Run()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception ex) { HostPlatform.ReportError(ex); }
            }
        }
    }

    sealed class UiSynchronizationContext : SynchronizationContext
    {
        readonly UiThread _ui;
        public UiSynchronizationContext(UiThread ui) { _ui = ui; }

        public override void Post(SendOrPostCallback d, object state) => _ui.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == _ui.Thread) d(state);
            else HostPlatform.RunOnUi(() => d(state));
        }

        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>Device.PlatformServices for the host.</summary>
    sealed class HostPlatformServices : IPlatformServices
    {
        static readonly HttpClient s_http = new HttpClient();
        // Running timers are kept here: an unreferenced System.Threading.Timer may be collected.
        static readonly HashSet<Timer> s_timers = new HashSet<Timer>();

        public bool IsInvokeRequired => !HostPlatform.IsUiThread;

        // The app was written for Android and branches on it.
        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => HostPlatform.Post(action);

        public Ticker CreateTicker() => new HostTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
                var sb = new StringBuilder();
                foreach (var b in bytes) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        // Android's sizes in dp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await s_http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) return null;
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HostIsolatedStorage();

        public void OpenUriAction(Uri uri) => HostPlatform.Print("[open] " + uri);

        /// <summary>A real timer whose callback runs on the UI thread, again while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            if (interval < TimeSpan.Zero) interval = TimeSpan.Zero;
            Timer timer = null;
            void Stop() { lock (s_timers) s_timers.Remove(timer); timer.Dispose(); }
            timer = new Timer(_ => HostPlatform.Post(() =>
            {
                bool again;
                try { again = callback(); }
                catch { Stop(); throw; }
                if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else Stop();
            }), null, Timeout.Infinite, Timeout.Infinite);
            lock (s_timers) s_timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            HostPlatform.Print("[exit]");
            HostPlatform.Exit(0);
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No native views: a rough text size so layouts get numbers.
            double fontSize = 14;
            string text = null;
            if (view is Label l) { text = l.Text ?? l.FormattedText?.ToString(); fontSize = l.FontSize; }
            else if (view is Button b) { text = b.Text; fontSize = b.FontSize; }
            else if (view is Entry e) { text = e.Text ?? e.Placeholder; fontSize = e.FontSize; }
            if (fontSize <= 0) fontSize = 14;
            double w = Math.Max(1, (text ?? "").Length) * fontSize * 0.55;
            double h = fontSize * 1.3;
            if (!double.IsInfinity(widthConstraint) && w > widthConstraint) w = widthConstraint;
            return new SizeRequest(new Size(w, h));
        }
    }

    /// <summary>
    /// Animations finish at once: each signal tells every running animation that a long time has
    /// passed, so it jumps to its end value and completes on the next turn of the UI queue.
    /// </summary>
    sealed class HostTicker : Ticker
    {
        const long Step = 1_000_000; // ms
        bool _enabled;
        int _scheduled;

        protected override void EnableTimer()
        {
            _enabled = true;
            Schedule(0);
        }

        protected override void DisableTimer() => _enabled = false;

        void Schedule(int delayMs)
        {
            if (Interlocked.Exchange(ref _scheduled, 1) == 1) return;
            if (delayMs == 0) HostPlatform.Post(Pulse);
            else Task.Delay(delayMs).ContinueWith(_ => HostPlatform.Post(Pulse));
        }

        void Pulse()
        {
            Interlocked.Exchange(ref _scheduled, 0);
            if (!_enabled) return;
            SendSignals(Step);
            // Animations that repeat forever keep going at a slow pace.
            if (_enabled) Schedule(16);
        }
    }

    sealed class HostDeviceInfo : DeviceInfo
    {
        public HostDeviceInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
        public override Size PixelScreenSize => new Size(720, 1280);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 2;
    }

    /// <summary>The system styles Android gives Device.Styles.</summary>
    sealed class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dict = new ResourceDictionary();
            void Add(string key, double size, FontAttributes attrs = FontAttributes.None)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
                style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = attrs });
                dict[key] = style;
            }
            Add(Device.Styles.TitleStyleKey, 24, FontAttributes.Bold);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 14);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return dict;
        }
    }

    /// <summary>Application storage in a folder next to the settings file.</summary>
    sealed class HostIsolatedStorage : IIsolatedStorageFile
    {
        static string Root
        {
            get
            {
                var root = Path.Combine(HostPlatform.DataFolder, "storage");
                Directory.CreateDirectory(root);
                return root;
            }
        }

        static string Full(string path) => Path.Combine(Root, path ?? "");

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
