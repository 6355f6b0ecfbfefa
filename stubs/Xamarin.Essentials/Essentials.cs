// Stand-in for Xamarin.Essentials (the served package throws NotImplementedInReferenceAssemblyException
// on this platform): a headless device. Preferences persist in a JSON file under the user's local
// application data; the main thread is the Xamarin.Forms UI loop; launcher and share print what a
// device would open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object gate = new object();

        private static string FilePath
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                    Environment.SpecialFolderOption.Create), AppInfo.PackageName);
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "preferences.json");
            }
        }

        private static Dictionary<string, string> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        private static void Save(Dictionary<string, string> values) =>
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));

        public static bool ContainsKey(string key)
        {
            lock (gate)
                return Load().ContainsKey(key);
        }

        public static void Remove(string key)
        {
            lock (gate)
            {
                var values = Load();
                if (values.Remove(key))
                    Save(values);
            }
        }

        public static string Get(string key, string defaultValue)
        {
            lock (gate)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool Get(string key, bool defaultValue)
        {
            var value = Get(key, (string)null);
            return value == null ? defaultValue : bool.Parse(value);
        }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
        }

        public static void Set(string key, bool value) => Set(key, value.ToString());
    }

    /// <summary>
    /// These are fixed strings, whereas Xamarin.Essentials reads the package name, version and
    /// build from the installed app. PackageName also names the folder that holds the preferences
    /// file.
    /// </summary>
    public static class AppInfo
    {
        public static string PackageName => "MelmeVex";

        public static string VersionString => "6.0.0";

        public static string BuildString => "1";
    }

    /// <summary>
    /// Model is a fixed string and VersionString keeps only major.minor of the host OS version,
    /// where Xamarin.Essentials reports the device's own model and OS version.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Model => "Headless Host";

        public static string VersionString => Environment.OSVersion.Version.ToString(2);
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// This is settable and keeps its fixed starting value until set, with no change event.
        /// Xamarin.Essentials makes it read-only and measures it from the screen, and it does the
        /// same for Connectivity.NetworkAccess below.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 1920, 2.625);
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("Launcher: opens " + uri);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Uri { get; set; }

        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("Share: " + request.Title + " " + request.Uri);
            return Task.CompletedTask;
        }
    }
}
