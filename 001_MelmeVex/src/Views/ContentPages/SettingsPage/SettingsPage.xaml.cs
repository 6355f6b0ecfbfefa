#pragma warning disable 1591

namespace MelmeVex.Views.ContentPages.SettingsPage {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingsPage : global::MelmeVex.Views.BaseContent.BaseContentPage {
        
        private MelmeVex.ViewModels.SettingsPageViewModel ViewModel
        {
            get
            {
                return BindingContext as MelmeVex.ViewModels.SettingsPageViewModel;
            }
        }
        
        public VelbeNo.Client.Models.ModelMenu SideMenu { get; private set; }
        
        public SettingsPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            SideMenu = Services.AppNavigationService.Instance.SideMenu;
            menu.SideMenuItem = SideMenu;
            menu.SetTopMenuColor(Color.Black);
            menu.SetReturnBtn();
            
            if (Device.RuntimePlatform == "Android")
            {
                CompressedLayout.SetIsHeadless(parentContainer, true);
            }

            
        }

        protected override bool OnBackButtonPressed()
        {
            if (menu.IsSideMenuVisible())
            {
                menu.CloseSideMenu();
                return true;
            }
            menu.ResetSideMenuSelection();

            return base.OnBackButtonPressed();
        }

        private async void AppInfo_Event(object sender, EventArgs e)
        {
            string message = "Package name: " + Xamarin.Essentials.AppInfo.PackageName + "\n" +
                        "Version: " + Xamarin.Essentials.AppInfo.VersionString + "\n" +
                        "Build: " + Xamarin.Essentials.AppInfo.BuildString;
            await DisplayAlert("Version", message, "OK");
        }

        private async void ShareApp_Event(object sender, EventArgs e)
        {
            string link = "market://details?id=" + Xamarin.Essentials.AppInfo.PackageName;

            await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
            {
                Uri = link,
                Title = "Valvivia TV"
            });
        }

        private async void RatingApp_Event(object sender, EventArgs e)
        {
            string store_link = "";
            if (Device.RuntimePlatform == Device.Android)
            {
                store_link = "market://details?id=" + Xamarin.Essentials.AppInfo.PackageName;
            }
            else
            {
                store_link = @"itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID";
            }

            await Xamarin.Essentials.Launcher.OpenAsync(new Uri(store_link));
        }

        private void OpenLegalPage(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            SymeNix.AppServices.Models.CustomVideoMenuItem item = e.Item as SymeNix.AppServices.Models.CustomVideoMenuItem;
            Services.AppNavigationService.Instance.NavigateToCustomVideoMenuItem(item, true);
        }

        private void PushNotifications_Event(object sender, EventArgs e)
        {
            DependencyService.Get<Interfaces.ISettingsHelper>().OpenAppSettings();
        }

        private void SendAnalyticsEvent(object sender, ToggledEventArgs e)
        {
            ViewModel.IsAnalyticsEnabled = e.Value;
            VelbeNo.Client.Managers.AnalyticsManager.Instance.IsAnalyticsEnabledChanged(ViewModel.IsAnalyticsEnabled);
        }

        private void CrashAnalyticsEvent(object sender, ToggledEventArgs e)
        {
            ViewModel.IsCrashAnalyticsEnabled = e.Value;
            Xamarin.Essentials.Preferences.Set("IsCrashAnalyticsEnabled", ViewModel.IsCrashAnalyticsEnabled);
        }
    }
}

#pragma warning restore 1591
