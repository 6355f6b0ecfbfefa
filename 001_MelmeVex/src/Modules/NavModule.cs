/*
 * Builds the single navigation service and registers it with Ninject. At load time one
 * NavigationService is created, and each page view model type is paired with its page type. That
 * one instance is then bound to INavigationService, so every consumer shares the same mappings.
 */
using VelbeNo.Client.Services.Navigation;
using MelmeVex.ViewModels;
using MelmeVex.Views;
using MelmeVex.Views.ContentPages.ChannelsPage;
using MelmeVex.Views.ContentPages.LegalPage;
using MelmeVex.Views.ContentPages.FavoritesPage;
using MelmeVex.Views.ContentPages.ModelsPage;
using MelmeVex.Views.ContentPages.VideoPage;
using MelmeVex.Views.ContentPages.SettingsPage;
using MelmeVex.Views.ContentPages.SearchPage;
using MelmeVex.Views.ContentPages.OpenSourceLicensePage;
using MelmeVex.Views.ContentPages.LivePage;
using Ninject.Modules;
using MelmeVex.Services;

namespace MelmeVex.Modules
{
    public class NavModule : NinjectModule
    {
        public override void Load()
        {
            // Created once at module load, and all mappings are registered before the binding
            // exists, so no consumer can receive the service without them.
            NavigationService navService = new NavigationService();

            navService.RegisterViewMapping(typeof(MainPageViewModel), typeof(MainPage));

            // Each view model type is paired with exactly one page type, and the pairs cover the
            // same ten view models that CoreModule binds.
            navService.RegisterViewMapping(typeof(ChannelsPageViewModel), typeof(ChannelsPage));
            navService.RegisterViewMapping(typeof(ModelsPageViewModel), typeof(ModelsPage));
            navService.RegisterViewMapping(typeof(FavoritesPageViewModel), typeof(FavoritesPage));
            navService.RegisterViewMapping(typeof(VideoPageViewModel), typeof(VideoPage));
            navService.RegisterViewMapping(typeof(LegalPageViewModel), typeof(LegalPage));
            navService.RegisterViewMapping(typeof(SettingsPageViewModel), typeof(SettingsPage));
            navService.RegisterViewMapping(typeof(SearchPageViewModel), typeof(SearchPage));
            navService.RegisterViewMapping(typeof(OpenSourceLicensePageViewModel), typeof(OpenSourceLicensePage));
            navService.RegisterViewMapping(typeof(LivePageViewModel), typeof(LivePage));

            // ToMethod returns the captured instance, so every resolution yields the object
            // holding the mappings above; InSingletonScope also caches that result.
            this.Bind<INavigationService>().ToMethod((x) =>
            {
                return navService;
            }).InSingletonScope();
        }
    }
}
