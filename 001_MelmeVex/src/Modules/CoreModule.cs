/*
 * Registers each page view model with the Ninject kernel, bound to its own class. No scope is set,
 * so Ninject's default transient scope gives every resolution a new view model instance. The
 * navigation service bound in NavModule differs, since it is shared.
 */
using MelmeVex.ViewModels;
using Ninject.Modules;

namespace MelmeVex.Modules
{
    public class CoreModule : NinjectModule
    {
        public override void Load()
        {
            this.Bind<MainPageViewModel>().ToSelf();
            this.Bind<ChannelsPageViewModel>().ToSelf();
            this.Bind<ModelsPageViewModel>().ToSelf();
            this.Bind<FavoritesPageViewModel>().ToSelf();
            this.Bind<VideoPageViewModel>().ToSelf();
            this.Bind<LegalPageViewModel>().ToSelf();
            this.Bind<SettingsPageViewModel>().ToSelf();
            this.Bind<SearchPageViewModel>().ToSelf();
            this.Bind<OpenSourceLicensePageViewModel>().ToSelf();
            this.Bind<LivePageViewModel>().ToSelf();
        }
    }
}
