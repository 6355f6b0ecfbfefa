/*
 * Starts the application: it reports unhandled and unobserved exceptions to crash tracking, picks
 * German or English resources from the configured country code, records third-party package
 * licenses, builds the dependency injection kernel and installs the navigation root. Start-up
 * settings are fetched on a background task while the home page is already shown, and are handed
 * to the live event manager there. Lifecycle callbacks start crash reporting, log app open and
 * close, and forward sleep and resume to a video or live page on top of the navigation stack.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MelmeVex.Services;
using MelmeVex.ViewModels;
using VelbeNo.Client.Managers;
using VelbeNo.Client.Models;
using Ninject;
using MelmeVex.Modules;
using Ninject.Modules;
using Xamarin.Forms;
using MelmeVex.Views;
using VelbeNo.Client.Services.Navigation;
using Xamarin.Forms.Xaml;
using SymeNix.AppServices;
using MelmeVex.Resources;
using Xamarin.Essentials;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MediaManager;
using VelbeNo.Client.Services.Settings;
using MelmeVex.Views.ContentPages.VideoPage;
using MelmeVex.Views.ContentPages.LivePage;
using Newtonsoft.Json.Linq;
using SymeNix.AppServices.Models;

namespace MelmeVex
{
    public partial class App : Application
    {
        /// <summary>
        /// Holds the push notification service that the constructor creates and initialises.
        /// </summary>
        private PushNotificationService pushNotificationService;

        /// <summary>
        /// SetHomePage resolves the main view model and the navigation service from this kernel, so
        /// it must be assigned before SetHomePage runs.
        /// </summary>
        public IKernel Kernel { get; set; }

        /// <summary>
        /// The platform modules are loaded into the same kernel after the core and navigation
        /// modules.
        /// </summary>
        public App(params INinjectModule[] platformModules)
        {
            // Both handlers are attached before any other start-up work.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            InitializeComponent();

            // Init must run before CountryCode is read. Exactly "DE-DE" selects German; any other
            // value, including null, selects English.
            var globalSettings = new GlobalSettings();
            globalSettings.Init();
            if (globalSettings.CountryCode == "DE-DE")
            {
                CultureInfo newCulture = new CultureInfo("de");
                Thread.CurrentThread.CurrentUICulture = newCulture;
                // The resource class looks strings up with its own Culture when that is set, so
                // they resolve in the chosen language even on threads whose UI culture was not
                // changed.
                AppResources.Culture = newCulture;
            }
            else
            {
                CultureInfo newCulture = new CultureInfo("en");
                Thread.CurrentThread.CurrentUICulture = newCulture;
                AppResources.Culture = newCulture;
            }

            RegisterLicenses();

            // The kernel has to exist before SetHomePage below, which resolves services from it.
            Kernel = new StandardKernel(new CoreModule(), new NavModule());
            Kernel.Load(platformModules);

            pushNotificationService = new PushNotificationService();
            pushNotificationService.Init();

           
            // The settings fetch runs on the thread pool and is not awaited, so the home page
            // below is shown before the settings arrive.
            Task.Run(() => AppStartService());

            SetHomePage();
        }

        /// <summary>
        /// Adds one license entry per bundled package to the shared license manager; the
        /// constructor calls it once, before the kernel is built.
        /// </summary>
        private static void RegisterLicenses()
        {
            LicenseManager.AddLicense(new License { PackageName = "Microsoft.AppCenter.Analytics", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Microsoft.AppCenter.Crashes", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Newtonsoft.Json", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Plugin.MediaManager", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Plugin.MediaManager.Forms", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Portable.Ninject", LicenseName = "Apache-2.0", LicenseUrl = "https://raw.githubusercontent.com/clairernovotny/ninject/master/LICENSE.txt" });
            LicenseManager.AddLicense(new License { PackageName = "Resizetizer.NT", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "SkiaSharp", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Xamarin.Essentials", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Xamarin.FFImageLoading", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Xamarin.FFImageLoading.Forms", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Xamarin.FFImageLoading.Svg", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Xamarin.FFImageLoading.Svg.Forms", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Xamarin.FFImageLoading.Transformations", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
            LicenseManager.AddLicense(new License { PackageName = "Xamarin.Forms", LicenseName = "MIT", LicenseUrl = "https://licenses.nuget.org/MIT" });
        }
        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Unobserved task faults arrive wrapped in an AggregateException, which is tracked as
            // a whole.
            Crashes.TrackError(e.Exception);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object; if it is not an Exception, the cast yields null.
            Crashes.TrackError(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Repeats the language choice from GlobalSettings.Instance, so calling it again after the
        /// country code changes rebuilds the root page in the new language. The navigation service
        /// gets this page's Navigation before the shared AppNavigationService is pointed at it.
        /// </summary>
        public void SetHomePage()
        {
            if (GlobalSettings.Instance.CountryCode == "DE-DE")
            {
                CultureInfo newCulture = new CultureInfo("de");
                Thread.CurrentThread.CurrentUICulture = newCulture;
                AppResources.Culture = newCulture;
            }
            else
            {
                CultureInfo newCulture = new CultureInfo("en");
                Thread.CurrentThread.CurrentUICulture = newCulture;
                AppResources.Culture = newCulture;
            }
            var mainNav = new NavigationPage(new MainPage()) { BindingContext = Kernel.Get<MainPageViewModel>(), BarTextColor = Color.White };
            var navService = Kernel.Get<INavigationService>() as NavigationService;
            // Pages pushed through the service land on the stack of this new NavigationPage.
            navService.Navigation = mainNav.Navigation;
            navService.Kernel = Kernel;
            MainPage = mainNav;
            MainPage.BackgroundColor = Color.Black;
            AppNavigationService.Instance.NavService = navService;
        }

        protected override void OnStart()
        {
            // Defaults to enabled on first run and writes the value back, so the stored setting
            // exists from then on.
            var isCrashAnalyticsEnabled = Preferences.Get("IsCrashAnalyticsEnabled", true);
            Preferences.Set("IsCrashAnalyticsEnabled", isCrashAnalyticsEnabled);

            if (isCrashAnalyticsEnabled)
            {
                AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;
                // Both platform secrets go in one string, and App Center uses the part for the
                // platform it runs on.
                AppCenter.Start($"ios={GlobalSettings.Instance.AppCenterSettings.iOSAppSecret};android={GlobalSettings.Instance.AppCenterSettings.AndroidAppSecret}",
                    typeof(Analytics), typeof(Crashes));
            }

            // App open is logged whether or not crash analytics is enabled.
            AnalyticsManager.Instance.ApplicationOpen();
        }
        private async void AppStartService()
        {
            // This method is async void and started through Task.Run without being awaited, so a
            // failure is reported here rather than rethrown on the thread pool, which would end the
            // app. Without start settings no live event is checked.
            try
            {
                // Fetched fresh on every start: the countdown counts from the server time it carries.
                var appStartContent = await new SymeNix.AppServices.Services.AppStartService().AppStartAsync(true);
                // The remote settings arrive untyped. LiveEventManager polls the live event with
                // them, and the home page reads them for its countdown once they are set.
                LiveEventManager.Instance.AppStartSettings = (appStartContent?.RemoteSettings as JToken)?.ToObject<AppStartSettings>();
                LiveEventManager.Instance.GetLiveEvent();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            // The flag is cleared once read, so it applies to a single start only.
            var startedByPushnotification = Preferences.Get("OpenVideoAfterAppStart", false);
            if (startedByPushnotification)
            {
                Preferences.Set("OpenVideoAfterAppStart", false);
            }

        }


        protected override void OnSleep()
        {
            Console.WriteLine("OnSleep");
            // Last returns the most recently pushed page, which is the one on screen.
            var currentPage = Application.Current.MainPage.Navigation.NavigationStack.Last();
            // Only a video page is told about sleep; a live page is notified on resume only.
            if (currentPage != null && currentPage is VideoPage)
                (currentPage as VideoPage).OnSleep();
            AnalyticsManager.Instance.ApplicationClose();
        }

        protected override void OnResume()
        {
            // App open is logged before the visible page gets its resume call, which mirrors the
            // close logged in OnSleep.
            AnalyticsManager.Instance.ApplicationOpen();
            Console.WriteLine("OnResume");
            var currentPage = Application.Current.MainPage.Navigation.NavigationStack.Last();
            if (currentPage != null)
            {
                if (currentPage is VideoPage)
                    (currentPage as VideoPage).OnResume();
                else if (currentPage is LivePage)
                    (currentPage as LivePage).OnResume();
            }
        }
    }
}
