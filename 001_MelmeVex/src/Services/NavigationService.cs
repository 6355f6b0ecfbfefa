/*
 * Routes menu selections to pages on a Xamarin.Forms NavigationPage. AppNavigationService is
 * reached through its static Instance. It reads a menu item's command, marks the item selected in
 * whichever menu holds it, and picks a view model type from the command's screen name.
 * NavigationService then resolves that view model from the Ninject kernel, builds the page type
 * registered for it, pushes the page and passes the menu item to the view model's Init.
 * NavService, Navigation, Kernel and the view mappings must be set before any navigation reaches
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Ninject;
using SymeNix.AppServices;
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Models.Commands;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.ViewModels;
using Xamarin.Forms;

namespace MelmeVex.Services
{
    /// <summary>
    /// Event data carrying one push notification message.
    /// </summary>
    public class PushNotificationReceiveEventArgs : EventArgs
    {
        public PushNotificationMessage Message { get; set; }
    }

    public class AppNavigationService
    {
        /// <summary>
        /// One shared instance; its NavService and menus can only be assigned from inside this
        /// assembly, since their setters are internal.
        /// </summary>
        public static AppNavigationService Instance = new AppNavigationService();

        public NavigationService NavService { get; internal set; }
        /// <summary>
        /// Either menu may be null; SetSelectedMenuItem checks each menu and its item list before
        /// use.
        /// </summary>
        public ModelMenu TopMenu { get; internal set; }
        public ModelMenu SideMenu { get; internal set; }

        /// <summary>
        /// Only an OpenPage command whose screen matches one of the two cases navigates; any other
        /// command or screen does nothing. The top page is removed first, so the new page takes its
        /// place, though RemoveLastView never removes the root page. Being async void, this returns
        /// no task for callers to await.
        /// </summary>
        public async void NavigateToModelMenuItem(ModelMenuItem item)
        {
            if (item.Command != null && item.Command.Name == "OpenPage")
            {
                // Assumes every command named OpenPage is an OpenPageCommand; any other type with
                // that name throws InvalidCastException here.
                var screen = ((OpenPageCommand)item.Command).Screen;
                switch (screen)
                {
                    case "Channels_Tablet_2021":
                        NavService.RemoveLastView();
                        await NavService.NavigateTo<ViewModels.ChannelsPageViewModel, ModelMenuItem>(item);
                        break;
                    case "Models_Tablet_2021":
                        NavService.RemoveLastView();
                        await NavService.NavigateTo<ViewModels.ModelsPageViewModel, ModelMenuItem>(item);
                        break;
                }
            }
        }

        /// <summary>
        /// OpenPage pushes the page for the screen, GoHome unwinds to the root, and ChangeLanguage
        /// stores the code and rebuilds the home page. An item with no command navigates only for
        /// the settings view. removeLastView matters only for the video and livestream cases.
        /// </summary>
        public async void NavigateToCustomVideoMenuItem(CustomVideoMenuItem item, bool removeLastView = true)
        {
            // Selection is marked before any command is checked, so an item whose command does
            // nothing still shows as selected.
            SetSelectedMenuItem(item);

            if (item.Command != null)
            {
                if (item.Command.Name == "OpenPage")
                {
                    // Stays null for the legal page, the video pages and unknown screens, so only
                    // the other cases drop the previous page after the push.
                    Page lastView = null;
                    var screen = ((OpenPageCommand)item.Command).Screen;
                    switch (screen)
                    {
                        case "Channels_Phone_2021":
                        case "Channels_Tablet_2021":
                            // Captured before the push, since afterwards the top is the new page.
                            // At the root GetLastView gives null, so the new page simply stacks on
                            // the root.
                            lastView = NavService.GetLastView();
                            await NavService.NavigateTo<ViewModels.ChannelsPageViewModel, CustomVideoMenuItem>(item);
                            break;
                        case "Models_Phone_2021":
                        case "Models_Tablet_2021":
                            lastView = NavService.GetLastView();
                            await NavService.NavigateTo<ViewModels.ModelsPageViewModel, CustomVideoMenuItem>(item);
                            break;
                        case "FavoritesPage_SmartTV_2021":
                            lastView = NavService.GetLastView();
                            await NavService.NavigateTo<ViewModels.FavoritesPageViewModel, CustomVideoMenuItem>(item);
                            break;
                        case "ArticleDetail1Area":
                            await NavService.NavigateTo<ViewModels.LegalPageViewModel, CustomVideoMenuItem>(item);
                            break;
                        case "Searchpage_2021":
                        case "SearchPage":
                            lastView = NavService.GetLastView();
                            await NavService.NavigateTo<ViewModels.SearchPageViewModel, CustomVideoMenuItem>(item);
                            break;
                        case "VideoPage":
                            // Here the top page goes before the push. With removeLastView false,
                            // the video page stacks over the current page instead, so going back
                            // returns to it.
                            if (removeLastView)
                            {
                                NavService.RemoveLastView();
                            }
                            await NavService.NavigateTo<ViewModels.VideoPageViewModel, CustomVideoMenuItem>(item);
                            break;
                        case "LivestreamPage":
                            if (removeLastView)
                            {
                                NavService.RemoveLastView();
                            }
                            await NavService.NavigateTo<ViewModels.LivePageViewModel, CustomVideoMenuItem>(item);
                            break;
                    }
                    if (lastView != null)
                    {
                        // Removed only after the new page is on top. This call goes straight to
                        // INavigation, so CanGoBackChanged isn't raised for it.
                        NavService.Navigation.RemovePage(lastView);
                    }
                }
                else if (item.Command.Name == "GoHome")
                {
                    // Count is read once and the loop runs Count - 1 times. For example, 4 pages
                    // gives 3 removals and leaves only the root.
                    var stackCount = NavService.Navigation.NavigationStack.Count;
                    if (stackCount > 1)
                    {
                        for (int i = 1; i < stackCount; i++)
                        {
                            NavService.RemoveLastView();
                        }

                    }
                }
                else if (item.Command.Name == "ChangeLanguage")
                {
                    // A command named ChangeLanguage of another type gives null here and throws
                    // NullReferenceException on the next line.
                    var command = item.Command as SymeNix.AppServices.Models.Commands.ChangeLanguageCommand;
                    GlobalSettings.Instance.CountryCode = command.Code;
                    ((App)Application.Current).SetHomePage();
                }
            }
            else
            {
                // With no command, the item must have a View. Only the settings view navigates,
                // and it replaces the top page.
                if (item.View.Name == "SideMenuSettingsView")
                {
                    NavService.RemoveLastView();
                    await NavService.NavigateTo<ViewModels.SettingsPageViewModel, CustomVideoMenuItem>(item);
                }
            }
        }

        /// <summary>
        /// In each menu whose list contains the item, exactly the entries with the item's UnId are
        /// selected and all others cleared. A menu that doesn't contain the item keeps its current
        /// selection.
        /// </summary>
        private void SetSelectedMenuItem(CustomVideoMenuItem item)
        {
            if (TopMenu != null && TopMenu.MenuItems != null && TopMenu.MenuItems.Contains(item))
            {
                // foreach casts each entry to CustomVideoMenuItem, so a list holding any other
                // type throws InvalidCastException.
                foreach (CustomVideoMenuItem menu in TopMenu.MenuItems)
                {
                    menu.IsSelected = menu.UnId == item.UnId;
                }
            }

            if (SideMenu != null && SideMenu.MenuItems != null && SideMenu.MenuItems.Contains(item))
            {
                foreach (CustomVideoMenuItem menu in SideMenu.MenuItems)
                {
                    menu.IsSelected = menu.UnId == item.UnId;
                }
            }
        }

    }

    /// <summary>
    /// View-model-first navigation on the app's NavigationPage: each view model type is mapped to a
    /// page type, the view model comes from the kernel and becomes the page's BindingContext.
    /// </summary>
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Maps each view model type to its page type. Registering the same view model again
        /// replaces the earlier page type.
        /// </summary>
        readonly Dictionary<Type, Type> viewMappings = new Dictionary<Type, Type>();

        public INavigation Navigation { get; set; }
        public IKernel Kernel { get; set; }

        /// <summary>
        /// The root page can't be removed, so going back needs a second page on the stack.
        /// </summary>
        public bool CanGoBack => Navigation.NavigationStack.Count > 1;

        /// <summary>
        /// Raised with CanGoBack as the property name after stack changes made through this class,
        /// so bindings can re-read CanGoBack.
        /// </summary>
        public event PropertyChangedEventHandler CanGoBackChanged;

        public void RegisterViewMapping(Type viewModelType, Type pageType)
        {
            viewMappings[viewModelType] = pageType;
        }

        public Task NavigateTo<TVM>() where TVM : ViewModelBase
        {
            // Both public overloads funnel into the private NavigateTo with an init callback; this
            // one always calls the parameterless Init.
            return NavigateTo(typeof(TVM), viewModel => viewModel.Init());
        }

        public Task NavigateTo<TVM, TParameter>(TParameter parameter) where TVM : ViewModelBase
        {
            return NavigateTo(typeof(TVM), viewModel => Init(viewModel, parameter));
        }

        /// <summary>
        /// Push notifications may arrive off the UI thread; pages are only pushed on it.
        /// </summary>
        Task NavigateTo(Type viewModelType, Action<ViewModelBase> init)
        {
            // Off the UI thread, the push is marshalled to the main thread, and the returned task
            // completes when the push does.
            if (Device.IsInvokeRequired)
                return Device.InvokeOnMainThreadAsync(() => PushAsync(viewModelType, init));

            return PushAsync(viewModelType, init);
        }

        /// <summary>
        /// The view model is set on the page before the push, or the page would inherit the home
        /// view model from the NavigationPage; Init runs once the page is on the stack.
        /// </summary>
        async Task PushAsync(Type viewModelType, Action<ViewModelBase> init)
        {
            // The cast throws if the resolved object isn't a ViewModelBase. An unregistered view
            // model makes the next lookup throw KeyNotFoundException after resolution.
            var viewModel = (ViewModelBase)Kernel.Get(viewModelType);
            // The page type needs a parameterless constructor for Activator.CreateInstance.
            var page = (Page)Activator.CreateInstance(viewMappings[viewModelType]);
            page.BindingContext = viewModel;

            await Navigation.PushAsync(page);
            RaiseCanGoBackChanged();

            // Init runs synchronously after CanGoBackChanged, so listeners see the new stack
            // before the view model is initialized.
            init(viewModel);
        }

        /// <summary>
        /// A ViewModelBase&lt;TParameter&gt; gets the parameter; another view model runs its
        /// parameterless Init.
        /// </summary>
        static void Init<TParameter>(ViewModelBase viewModel, TParameter parameter)
        {
            // The check uses the static TParameter. NavigateTo<ModelsPageViewModel,
            // CustomVideoMenuItem> reaches Init(parameter) only if that view model derives from
            // ViewModelBase<CustomVideoMenuItem>; otherwise it falls back to Init().
            if (viewModel is ViewModelBase<TParameter> typedViewModel)
                typedViewModel.Init(parameter);
            else
                viewModel.Init();
        }

        public async Task GoBack()
        {
            // CanGoBackChanged is raised only once the pop has finished.
            await Navigation.PopAsync();
            RaiseCanGoBackChanged();
        }

        /// <summary>
        /// The page on top, or null while only the root page is on the stack: callers remove the
        /// page they get here after pushing the next one, and the root can't be removed.
        /// </summary>
        public Page GetLastView()
        {
            return CanGoBack ? Navigation.NavigationStack.Last() : null;
        }

        /// <summary>
        /// Removes the page on top; the root page stays.
        /// </summary>
        public void RemoveLastView()
        {
            if (!CanGoBack)
                return;

            // The last entry of NavigationStack is the page on top.
            Navigation.RemovePage(Navigation.NavigationStack.Last());
            RaiseCanGoBackChanged();
        }

        /// <summary>
        /// Removes the pages between the root page and the page on top.
        /// </summary>
        public void ClearBackStack()
        {
            var stack = Navigation.NavigationStack;
            // Skip(1) keeps the root and Take(Count - 2) keeps the top. With 5 pages it removes
            // the 2nd to 4th; with 1 or 2 pages Take gets zero or less and removes nothing. ToList
            // snapshots the pages so removal doesn't alter the sequence being enumerated.
            foreach (var page in stack.Skip(1).Take(stack.Count - 2).ToList())
            {
                Navigation.RemovePage(page);
            }
            // Raised even when no page was removed.
            RaiseCanGoBackChanged();
        }

        public void NavigateToUri(Uri uri)
        {
            // Hands the URI to the platform to open; the navigation stack is unchanged.
            Device.OpenUri(uri);
        }

        void RaiseCanGoBackChanged()
        {
            CanGoBackChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanGoBack)));
        }
    }


}
