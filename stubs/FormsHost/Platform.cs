// Stands in for the Xamarin.Forms platform head (Android/iOS) in a headless text host:
// the platform services Forms needs without a renderer, and the platform implementations the app
// gets from DependencyService and its platform Ninject module.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MelmeVex.Interfaces;
using MelmeVex.Services;
using Ninject.Modules;
using SymeNix.AppServices;
using VelbeNo.Client.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    /// <summary>Device.PlatformServices: the UI loop, timers, named sizes, hashes.</summary>
    public class HeadlessPlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly UiLoop loop;

        public HeadlessPlatformServices(UiLoop loop, string runtimePlatform)
        {
            this.loop = loop;
            RuntimePlatform = runtimePlatform;
        }

        public string RuntimePlatform { get; }

        public bool IsInvokeRequired => !loop.IsLoopThread;

        /// <summary>
        /// Fixed at Light in this stub, whereas a device head reports the theme the system is set
        /// to, so resources chosen for the dark theme never apply here.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => loop.Enqueue(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        public Color GetNamedColor(string name) => Color.Default;

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        // Nothing is drawn, so nothing has a native size.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(Size.Zero);

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            // A failed status throws HttpRequestException here, while the Android head logs a
            // warning and returns null, so a remote image that fails to load surfaces as an
            // exception in this host.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessStorage();

        /// <summary>
        /// Only prints the URI, whereas a device head hands it to the system to open in a browser
        /// or another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("[host] opens " + uri);

        public void QuitApplication()
        {
            Console.WriteLine("[host] the app quits");
            loop.Stop();
        }
    }

    /// <summary>The app's private storage (Forms keeps its image cache there): a folder in the user's data.</summary>
    public class HeadlessStorage : IIsolatedStorageFile
    {
        private static readonly string root = Path.Combine(Environment.GetFolderPath(
            Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "FormsHost", "IsolatedStorage");

        private static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>No frames are drawn: with SystemEnabled false every animation finishes at once.</summary>
    public class HeadlessTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    public class HeadlessSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty in this stub, while a device head fills it with the Device.Styles entries such as
        /// TitleStyle and BodyStyle, so a DynamicResource to one of those keys finds nothing here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties live for the run of the host.</summary>
    public class HeadlessDeserializer : IDeserializer
    {
        private static IDictionary<string, object> stored = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() =>
            Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(stored));

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            stored = new Dictionary<string, object>(properties);
            return Task.CompletedTask;
        }
    }

    /// <summary>Device.Info: the screen of the device the host pretends to be.</summary>
    public class HeadlessDeviceInfo : DeviceInfo
    {
        private readonly Size pixels;
        private readonly double scaling;

        public HeadlessDeviceInfo(double width, double height, double scaling)
        {
            pixels = new Size(width, height);
            this.scaling = scaling;
        }

        public override Size PixelScreenSize => pixels;

        public override Size ScaledScreenSize => new Size(pixels.Width / scaling, pixels.Height / scaling);

        public override double ScalingFactor => scaling;
    }

    public class ScreenManager : IScreenManager
    {
        private readonly UiLoop loop;

        public ScreenManager(UiLoop loop) => this.loop = loop;

        public void KeepScreenOn(bool on) => Console.WriteLine("[host] keep screen on: " + (on ? "yes" : "no"));

        public void CloseApp()
        {
            Console.WriteLine("[host] the app closes");
            loop.Stop();
        }

        public void RestartApp() => Console.WriteLine("[host] restarting the app is not supported by the headless host");
    }

    public class SettingsHelper : ISettingsHelper
    {
        public void OpenAppSettings() => Console.WriteLine("[host] opens the app's page in the system settings");
    }

    /// <summary>Push notifications: the host's `push` command delivers a message.</summary>
    public class NotificationManager : INotificationManager, PushNotificationReceive
    {
        public event EventHandler messageReceived;

        public bool IsInitialized { get; private set; }

        public void Init() => IsInitialized = true;

        public void CreateNotification(string title, string message, string command, string videoId) =>
            Console.WriteLine($"[host] notification \"{title}\": {message} ({command} {videoId})");

        public void Unsubcribe()
        {
            IsInitialized = false;
            Console.WriteLine("[host] push notifications unsubscribed");
        }

        public void Receive(PushNotificationCommand command, string videoId)
        {
            if (!IsInitialized)
            {
                Console.WriteLine("[host] push dropped: notifications are not initialized");
                return;
            }
            messageReceived?.Invoke(this, new PushNotificationReceiveEventArgs
            {
                Message = new PushNotificationMessage { Command = command, VideoId = videoId }
            });
        }
    }

    /// <summary>
    /// The platform module passed to App: App loads it after GlobalSettings.Init and before its first
    /// request, so it points the settings at the content server the host was given.
    /// </summary>
    public class PlatformModule : NinjectModule
    {
        private readonly Uri server;

        public PlatformModule(Uri server) => this.server = server;

        public override void Load()
        {
            if (server == null)
                return;
            GlobalSettings.Instance.ServerSchemeName = server.Scheme;
            GlobalSettings.Instance.ServerHost = server.Host;
            GlobalSettings.Instance.ServerPort = server.Port;
        }
    }
}
