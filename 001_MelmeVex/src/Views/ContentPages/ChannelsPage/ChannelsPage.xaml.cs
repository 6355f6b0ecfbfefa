/*
 * Shows a full-screen channel list that shares the app-wide side menu, initialises its view model
 * each time the page appears, and fills the list when the list raises its load event. The back
 * button first closes an open side menu; otherwise it clears the menu selection and falls back to
 * the default navigation.
 */
using MelmeVex.Services;
using MelmeVex.ViewModels;
using VelbeNo.Client.Models;
using VelbeNo.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.ChannelsPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChannelsPage : Views.ContentPages.Controls.ChannelList.IChannelList
    {
        /// <summary>
        /// Yields null when the binding context is some other type, which is why OnAppearing guards
        /// the call with a null check.
        /// </summary>
        private ChannelsPageViewModel ViewModel => BindingContext as ChannelsPageViewModel;
        public ModelMenu SideMenu { get; private set; }

        public ChannelsPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // The menu comes from the shared navigation service instance, so its state is shared
            // with every other page that uses it.
            SideMenu = AppNavigationService.Instance.SideMenu;
            menu.SideMenuItem = SideMenu;

            menu.SetTopMenuColor(new Color(0, 0, 0, .6));

            if (Device.RuntimePlatform == Device.Android)
            {
                CompressedLayout.SetIsHeadless(parentContainer, true);
                CompressedLayout.SetIsHeadless(contentContainer, true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first one.
            ViewModel?.Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private async void ChannelList_LoadData(object sender, string e)
        {
            var channelList = sender as Controls.ChannelList.ChannelList;
            // The event's string argument is passed through to the view model, and the awaited
            // result replaces the list's items.
            channelList.ChannelItems = await ViewModel.ChannelList_LoadData(e);
        }

        protected override bool OnBackButtonPressed()
        {
            if(menu.IsSideMenuVisible())
            {
                menu.CloseSideMenu();
                // Returning true consumes the press, so the page stays open.
                return true;
            }

            menu.ResetSideMenuSelection();

            return base.OnBackButtonPressed();
        }
    }
}
