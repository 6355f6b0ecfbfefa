// Stands in for the Xamarin.Forms platform head (Android/iOS) in a headless text host:
// sets Forms up without a platform, creates the app and hands typed commands to the UI thread.
using System;
using System.Globalization;
using System.Threading;
using MelmeVex;
using MelmeVex.Interfaces;
using SymeNix.AppServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var tablet = false;
            var server = Environment.GetEnvironmentVariable("MELMEVEX_SERVER");
            var culture = "de-DE";
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--tablet")
                    tablet = true;
                else if (args[i] == "--server" && i + 1 < args.Length)
                    server = args[++i];
                else if (args[i] == "--culture" && i + 1 < args.Length)
                    culture = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: FormsHost [--tablet] [--server URL] [--culture NAME]   (MELMEVEX_SERVER=URL)");
                    return 2;
                }
            }
            Uri serverUri = null;
            if (!string.IsNullOrEmpty(server) && !Uri.TryCreate(server, UriKind.Absolute, out serverUri))
            {
                Console.Error.WriteLine("not a URL: " + server);
                return 2;
            }

            // The device's regional format: the app sets only the UI culture.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo(culture);

            var loop = new UiLoop();
            SynchronizationContext.SetSynchronizationContext(loop);
            var notifications = new NotificationManager();
            SetUpForms(loop, tablet, notifications);

            // The location lookup runs in the App's constructor, before the platform module loads.
            if (serverUri != null)
                GlobalSettings.LocationServiceUrl = new Uri(serverUri, "/Api/Locations").ToString();
            var host = new Host(loop, notifications);
            loop.Enqueue(() => host.Start(() => new App(new PlatformModule(serverUri))));
            var reader = new Thread(() =>
            {
                while (true)
                {
                    host.Ready.Wait();
                    var line = Console.ReadLine();
                    if (line == null)
                    {
                        loop.Enqueue(host.Quit);
                        return;
                    }
                    if (line.Trim().Length == 0)
                        host.Ready.Release();
                    else
                        loop.Enqueue(() => host.Execute(line));
                }
            }) { IsBackground = true, Name = "stdin" };
            reader.Start();

            loop.Run();
            Console.Out.Flush();
            var exitCode = loop.Crashed ? 1 : 0;
            Environment.Exit(exitCode);
            return exitCode;
        }

        // What Forms.Init does on a device: platform services, screen, idiom, system resources.
        private static void SetUpForms(UiLoop loop, bool tablet, NotificationManager notifications)
        {
            Device.PlatformServices = new HeadlessPlatformServices(loop, Device.Android);
            if (tablet)
                DeviceDisplay.MainDisplayInfo = new DisplayInfo(1600, 2560, 2);
            var display = DeviceDisplay.MainDisplayInfo;
            Device.Info = new HeadlessDeviceInfo(display.Width, display.Height, display.Density);
            Device.SetIdiom(tablet ? TargetIdiom.Tablet : TargetIdiom.Phone);

            // DependencyService scans the loaded assemblies once, at its first Get (in Application's
            // constructor): Xamarin.Forms.Xaml's resource loader must be loaded by then.
            GC.KeepAlive(typeof(Xamarin.Forms.Xaml.Extensions).Assembly);
            DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            DependencyService.Register<IDeserializer, HeadlessDeserializer>();
            DependencyService.RegisterSingleton<IScreenManager>(new ScreenManager(loop));
            DependencyService.RegisterSingleton<ISettingsHelper>(new SettingsHelper());
            DependencyService.RegisterSingleton<INotificationManager>(notifications);
        }
    }
}
