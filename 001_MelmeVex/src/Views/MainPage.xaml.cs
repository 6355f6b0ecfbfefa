/*
 * Runs the home screen. On appearing it sends the orientation policy through MessagingCenter,
 * subscribes to the view model's property changes (removed again on disappearing), initializes the
 * view model and sizes the grid and hero stage from the screen size. Scrolling down to 130 units
 * or more tints the top menu a semi-transparent black, and scrolling back above 130 clears it;
 * ResetTopMenuColor applies the same rule when the menu hides. Section navigation scrolls to the
 * rootViews child at the matching menu item's index, and Back closes the side menu before it
 * navigates.
 */
using System.ComponentModel;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MelmeVex.ViewModels;
using System.Linq;
using VelbeNo.Client.Models.Interfaces;

namespace MelmeVex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BaseContent.BaseContentPage, IMainPage
    {
        /// <summary>
        /// Last ScrollY seen by Handle_ContentScrolled, used for its up/down test and by
        /// ResetTopMenuColor; it starts at 0, so the transparent rule holds before any scroll.
        /// </summary>
        double previousScrollPosition;
        /// <summary>
        /// Last orientation handled, so OnOrientationChanged can skip repeats on platforms other
        /// than iOS.
        /// </summary>
        private BaseContent.OrientationValue orientation;

        private MainPageViewModel ViewModel => BindingContext as MainPageViewModel;
        public Menu Menu { get; private set; }
        public MainPage()
		{
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Menu = new Menu();
        }

        /// <summary>
        /// Passes the channel list's request argument to the view model and assigns the awaited
        /// result back to the list that raised the event.
        /// </summary>
        async void ChannelList_LoadData(object sender, string e)
        {
            var channelList = sender as ContentPages.Controls.ChannelList.ChannelList;
            channelList.ChannelItems = await ViewModel.ChannelList_LoadData(e);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SetOrientation();

            if (ViewModel != null)
            {
                if (ViewModel.TopMenu != null)
                {
                    menu.ResetTopMenuSelection();
                }
                // Paired with the removal in OnDisappearing so repeated appearances do not stack
                // handlers.
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
            // Runs after the subscription, so any property change Init raises synchronously
            // reaches OnViewModelPropertyChanged.
            ViewModel?.Init();
            dataGrid.WidthRequest = BaseContent.DeviceInfo.Width;
            double screenWidthInDip = 0;
            double screenHeightInDip = 0;

            // Other platforms convert the pixel display size to device-independent units, e.g.
            // 1080 px wide at density 3 gives 360.
            if (Device.RuntimePlatform == "iOS")
            {
                screenWidthInDip = BaseContent.DeviceInfo.Width;
                screenHeightInDip = BaseContent.DeviceInfo.Height;
            }
            else
            {
                screenHeightInDip = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
                screenWidthInDip = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
            }

            // The hero stage is resized only when this page is the top of the navigation stack.
            var current = Application.Current.MainPage.Navigation.NavigationStack.Last();
            if (current != null && current is MainPage)
            {
                heroStage.SetHeroStageSize(screenWidthInDip, screenHeightInDip, 0);
            }

            ResetTopMenuColor();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsRefreshing":
                    // Starting a refresh while the side menu is open sets IsNotBlockingUI to
                    // false.
                    if (ViewModel.IsRefreshing && menu.SideMenuIsVisible)
                    {
                        ViewModel.IsNotBlockingUI = false;
                    }
                    break;
                case "MenuIsVisible":
                    if (!ViewModel.MenuIsVisible)
                    {
                        ResetTopMenuColor();
                    }
                    break;
            }
        }

        void SetOrientation() {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                MessagingCenter.Send(this, "preventLandScape");
            }
            else
            {
                MessagingCenter.Send(this, "allowLandScapePortrait");
            }
        }

        /// <summary>
        /// This assumes that child i of rootViews matches menu item i. The offset is the top of
        /// that child, the heights of the sections above it summed.
        /// </summary>
        public void GoToSection(string section) {
            // ScrollToAsync is not awaited, so the method returns before the animation ends.
            for (int i = 0; i < ViewModel.HomeMenu.MenuItems.Count; i++)
            {
                if (ViewModel.HomeMenu.MenuItems[i].Id == section)
                {
                    scrollView.ScrollToAsync(0, rootViews.Children[i].Y, true);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes Back, so closing the side menu replaces the default
            // navigation.
            if (menu.IsSideMenuVisible())
            {
                menu.CloseSideMenu();
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        public void ScrollToTop()
        {
            // Scrolls to the first menu item's section, so HomeMenu needs at least one item.
            GoToSection(ViewModel.HomeMenu.MenuItems[0].Id);
        }

        void ResetTopMenuColor()
        {
            // Uses the same 130 threshold as Handle_ContentScrolled, read from the last stored
            // scroll position.
            if (this.previousScrollPosition < 130 && menu.GetTopMenuColor() != Color.Transparent)
            {
                menu.SetTopMenuColor(Color.Transparent);
            }
        }

        private void Handle_ContentScrolled(object sender, ScrolledEventArgs e)
        {
            // Darkening happens only on downward scrolls: previous 100 and now 140 gives 0.6 alpha
            // black, previous 140 and now 120 gives transparent, and previous 140 and now 135
            // leaves the color as it is.
            if (this.previousScrollPosition < e.ScrollY)
            {
                if (e.ScrollY >= 130)
                {
                    var color = new Color(0, 0, 0, 0.6);
                    if (menu.GetTopMenuColor() != color)
                    {
                        menu.SetTopMenuColor(color);
                    }
                }
            }
            else
            {
                if (e.ScrollY < 130 && menu.GetTopMenuColor() != Color.Transparent)
                {
                    menu.SetTopMenuColor(Color.Transparent);
                }
            }
            // Stored after the comparison so the next event measures its direction against this
            // one.
            this.previousScrollPosition = e.ScrollY;
        }

        protected override void OnOrientationChanged(BaseContent.OrientationValue newOrientation)
        {
            // iOS reapplies the sizing even when the orientation is unchanged.
            if (this.orientation != newOrientation || Device.RuntimePlatform == "iOS")
            {
                this.orientation = newOrientation;
                if (ViewModel.HeroStageItems != null && ViewModel.HeroStageItems.Count > 0)
                {
                    // When hero items exist, the hero stage is taken as rootViews' first child and
                    // sized to the full screen.
                    var heroStage = (ContentPages.Controls.HeroStageList)rootViews.Children[0];
                    if (heroStage != null)
                    {
                        heroStage.HeightRequest = BaseContent.DeviceInfo.Height;
                        heroStage.WidthRequest = BaseContent.DeviceInfo.Width;
                        heroStage.SetHeroStageSize(BaseContent.DeviceInfo.Width, BaseContent.DeviceInfo.Height, -1);
                        // A negative top margin pulls the grid 135 units up over the bottom of the
                        // hero stage.
                        dataGrid.Margin = new Thickness(0, -135, 0, 0);
                        // iOS tablets at least 768 high and at most 507 wide call
                        // updateBottom(true), other iOS tablets call updateBottom(false), other
                        // tablets set the menu height to the screen height, and phones get none of
                        // these.
                        if (Device.RuntimePlatform == "iOS" && Device.Idiom == TargetIdiom.Tablet && BaseContent.DeviceInfo.Height >= 768 && BaseContent.DeviceInfo.Width <= 507)
                        {
                            menu.updateBottom(true);
                        }
                        else
                        {
                            if (Device.RuntimePlatform == "iOS" && Device.Idiom == TargetIdiom.Tablet)
                            {
                                menu.updateBottom(false);
                            }
                            else
                            {
                                if (Device.Idiom == TargetIdiom.Tablet)
                                {
                                    menu.HeightRequest = BaseContent.DeviceInfo.Height;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
