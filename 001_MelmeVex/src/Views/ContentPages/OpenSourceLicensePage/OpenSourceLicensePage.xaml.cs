/*
 * Page that hides the navigation bar, builds its XAML, borrows the shared side menu from the
 * navigation service, shows a return button in the menu and, on Android only, compresses its
 * parent container.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeNo.Client.Models;
using MelmeVex.Services;
using MelmeVex.ViewModels;

namespace MelmeVex.Views.ContentPages.OpenSourceLicensePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenSourceLicensePage : Views.BaseContent.BaseContentPage
    {
      
        /// <summary>
        /// Null when the BindingContext is not an OpenSourceLicensePageViewModel.
        /// </summary>
        private OpenSourceLicensePageViewModel ViewModel => BindingContext as OpenSourceLicensePageViewModel;

        public ModelMenu SideMenu { get; private set; }

        public OpenSourceLicensePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            SideMenu = AppNavigationService.Instance.SideMenu;
            // Needs InitializeComponent first, because that call assigns the XAML-named menu
            // field.
            menu.SetReturnBtn();

            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                // A headless layout gets no native view of its own.
                CompressedLayout.SetIsHeadless(parentContainer, true);
            }
        }
    }
}
