/*
 * Runs the search screen: it hides the navigation bar, attaches the app-wide side menu to the
 * page's menu control, and on Android marks two containers headless. While the page is visible it
 * listens to the view model and copies each new channel list into the list control, then stops
 * listening when the page disappears. The search button sends the entry text to the view model's
 * search command.
 */
using System;
using MelmeVex.Resources;
using MelmeVex.Services;
using MelmeVex.ViewModels;
using VelbeNo.Client.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.SearchPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage 
    {
        /// <summary>
        /// This is null when the binding context is not a SearchPageViewModel, so the lifecycle
        /// handlers check it before use.
        /// </summary>
        private SearchPageViewModel ViewModel => BindingContext as SearchPageViewModel;

        public ModelMenu SideMenu { get; private set; }
        
        public SearchPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            SideMenu = AppNavigationService.Instance.SideMenu;
            menu.SideMenuItem = SideMenu;
            
            menu.SetTopMenuColor(new Color(0, 0, 0, 0.6));
            
            // disabled compression for there containers. (IsHeadless=true)
            if (Device.RuntimePlatform == "Android")
            {
                CompressedLayout.SetIsHeadless(parentContainer, true);
                CompressedLayout.SetIsHeadless(contentContainer, true);
            }    
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel != null)
            {
                // Subscribing here and unsubscribing in OnDisappearing keeps one handler per visit
                // instead of stacking them.
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
            
            // Init runs on every appearance, not only the first.
            ViewModel?.Init();
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ChannelList changes are forwarded, and other property changes are ignored.
            if (e.PropertyName == nameof(ViewModel.ChannelList))
            {
                channelList.ChannelItems = ViewModel.ChannelList;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            searchEntry?.Unfocus();
            
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
        }

        protected override bool OnBackButtonPressed ()
        {
            if (menu.IsSideMenuVisible())
            {
                menu.CloseSideMenu();
                // Returning true consumes the back press, so the first press only closes the menu
                // and the page stays.
                return true;
            }

            // Selection is cleared before the default back handling proceeds.
            menu.ResetSideMenuSelection();
            
            return base.OnBackButtonPressed();
        }

        private void SearchBtnClicked(object sender, EventArgs e)
        {
            // The entry text goes to the command unchanged and may be empty.
            ViewModel.SearchCommand.Execute(searchEntry.Text);
            
            searchEntry.Unfocus();
        }
    }
}
