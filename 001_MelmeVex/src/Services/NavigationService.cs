using System;
using SymeNix.AppServices;
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Models.Commands;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.Services.Navigation;
using VelbeNo.Client.Views.SideMenu;
using Xamarin.Forms;

namespace MelmeVex.Services
{
    public class PushNotificationReceiveEventArgs : EventArgs
    {
        public PushNotificationMessage Message { get; set; }
    }

    public class AppNavigationService
    {
        public static AppNavigationService Instance = new AppNavigationService();

        public NavigationService NavService { get; internal set; }
        public ModelMenu TopMenu { get; internal set; }
        public ModelMenu SideMenu { get; internal set; }

        /// <summary>
        /// Only "OpenPage" commands for the two tablet screens navigate. Any other item is ignored.
        /// This is async void, so callers cannot await completion.
        /// </summary>
        public async void NavigateToModelMenuItem(ModelMenuItem item)
        {
            if (item.Command != null && item.Command.Name == "OpenPage")
            {
                // The "OpenPage" name is taken to mean the command is an OpenPageCommand.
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

        public async void NavigateToCustomVideoMenuItem(CustomVideoMenuItem item, bool removeLastView = true)
        {
            // Selection is updated before the command is checked, so items that navigate nowhere
            // are still marked selected.
            SetSelectedMenuItem(item);

            if (item.Command != null)
            {
                if (item.Command.Name == "OpenPage")
                {
                    Page lastView = null;
                    var screen = ((OpenPageCommand)item.Command).Screen;
                    switch (screen)
                    {
                        case "Channels_Phone_2021":
                        case "Channels_Tablet_2021":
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
                            // These pages remove the current view before pushing, and only when
                            // the caller asks for it.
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
                    // The previous page is captured before the push and removed after it, so the
                    // new page replaces it without exposing the page underneath. The legal page
                    // captures nothing and stays on top of the current page.
                    if (lastView != null)
                    {
                        NavService.Navigation.RemovePage(lastView);
                    }
                }
                else if (item.Command.Name == "GoHome")
                {
                    // The count is read once because the stack shrinks during the loop. For 4
                    // pages, the loop removes 3 and leaves the root page.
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
                    var command = item.Command as ChangeLanguageCommand;
                    // The country code is set before the home page is rebuilt, so the new page
                    // sees the new code.
                    GlobalSettings.Instance.CountryCode = command.Code;
                    ((App)Application.Current).SetHomePage();
                }
            }
            else
            {
                // An item without a command navigates only when its view is the settings view.
                if (item.View.Name == "SideMenuSettingsView")
                {
                    NavService.RemoveLastView();
                    await NavService.NavigateTo<ViewModels.SettingsPageViewModel, CustomVideoMenuItem>(item);
                }
            }
        }

        private void SetSelectedMenuItem(CustomVideoMenuItem item)
        {
            // Only a menu that contains the item is updated. The other menu keeps its current
            // selection. Matching is by UnId, so exactly one entry with that id is marked.
            if (TopMenu != null && TopMenu.MenuItems != null && TopMenu.MenuItems.Contains(item))
            {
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


}
