/*
 * Code-behind for a favorites screen: the constructor hides the navigation bar, hands the shared
 * side menu model to the menu control and, on Android, flattens two containers. Each time the page
 * appears, it resets the view model's flags, reloads favorites when a page is set, subscribes to
 * property changes and calls Init. A ChannelList change is pushed to the channel list control, and
 * an empty list clears both flags.
 */
using System.ComponentModel;
using MelmeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MelmeVex.Services;

namespace MelmeVex.Views.ContentPages.FavoritesPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FavoritesPage
	{
        /// <summary>
        /// Null when the binding context is not a FavoritesPageViewModel, which is why OnAppearing
        /// checks it before use.
        /// </summary>
        private FavoritesPageViewModel ViewModel => BindingContext as FavoritesPageViewModel;
        public VelbeNo.Client.Models.ModelMenu SideMenu { get; private set; }


        public FavoritesPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            
            InitializeComponent();

            //get side menu item model
            SideMenu = AppNavigationService.Instance.SideMenu;
            //set side menu item model
            menu.SideMenuItem = SideMenu;
            menu.SetTopMenuColor(new Color(0, 0, 0, 0.6));
            if (Device.RuntimePlatform == "Android")
            {
                // Headless layouts get no native renderer, which flattens the visual tree.
                CompressedLayout.SetIsHeadless(parentContainer, true);
                CompressedLayout.SetIsHeadless(contentContainer, true);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (ViewModel != null)
            {
                // Reset on every appearance so an earlier empty result does not stick; the
                // ChannelList handler sets both back to false if the reloaded list is empty.
                ViewModel.HasFavorites = true;
                ViewModel.IsNotBlockingUI = true;
                if (ViewModel.Page!=null)
                {
                    ViewModel.ReloadFavorites();
                }
                // Removed before it is attached, so repeated appearances keep a single handler.
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
            ViewModel?.Init();
        }

        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ChannelList")
            {
                channelList.ChannelItems = ViewModel.ChannelList;
                if (ViewModel.ChannelList.Count == 0)
                {
                    ViewModel.HasFavorites = false;
                    ViewModel.IsNotBlockingUI = false;
                }
            }
        }
        protected override bool OnBackButtonPressed()
        {
            if (menu.IsSideMenuVisible())
            {
                menu.CloseSideMenu();
                // Returning true consumes the press, so an open side menu is closed and the page
                // stays; otherwise the selection is reset and normal back navigation runs.
                return true;
            }
            menu.ResetSideMenuSelection();
            return base.OnBackButtonPressed();
        }
    }
}
