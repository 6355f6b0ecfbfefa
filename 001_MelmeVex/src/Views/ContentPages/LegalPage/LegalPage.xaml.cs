/*
 * Shows a legal article as HTML in a web view on a black page with the shared side menu. The
 * constructor takes the menu from the app navigation service and loads an empty black page. While
 * the page is visible it listens to the view model, calls its Init, and rebuilds the HTML each
 * time ArticleText changes.
 */
using MelmeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.LegalPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegalPage : BaseContent.BaseContentPage
    {
        /// <summary>
        /// Null when BindingContext is not a LegalPageViewModel, so each use checks it.
        /// </summary>
        LegalPageViewModel ViewModel => BindingContext as LegalPageViewModel;

        public VelbeNo.Client.Models.ModelMenu SideMenu { get; private set; }

        public LegalPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
            // Must come after InitializeComponent, which creates the menu control.
            SideMenu = Services.AppNavigationService.Instance.SideMenu;
            menu.SideMenuItem = SideMenu;
            menu.SetTopMenuColor(Color.Black);
            menu.SetReturnBtn();

            if (Device.RuntimePlatform == Device.Android)
            {
                
                CompressedLayout.SetIsHeadless(parentContainer, true);
                CompressedLayout.SetIsHeadless(contentContainer, true);

            }

            HtmlWebViewSource webViewSource = new HtmlWebViewSource();
            // Until ArticleText arrives, the web view shows this empty black page.
            webViewSource.Html = "<html><body style='background-color: black; color: white;'></body></html>";

            LegalText.Source = webViewSource;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel != null)
            {
                // Subscribing before Init lets a change raised inside Init reach the handler;
                // OnDisappearing unsubscribes so later appearances add no duplicate handler.
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
            }

            ViewModel?.Init();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (ViewModel != null)
            {
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
            }
            
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.ArticleText))
            {
                HtmlWebViewSource webViewSource = new HtmlWebViewSource();


                // A phone gets 14px and any other idiom gets 12px.
                int fontsize = 12;
                if (Device.Idiom==TargetIdiom.Phone)
                {
                    fontsize = 14;
                }
                // ArticleText is inserted as markup inside the styled body.
                webViewSource.Html = "<html><body style='background-color: black; color: white;font-family:Arial;font-size:"+fontsize.ToString()+"px;'>" + ViewModel.ArticleText + "</body></html>";

                LegalText.Source = webViewSource;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            
            if (menu.IsSideMenuVisible())
            {
                menu.CloseSideMenu();
                // Returning true consumes the press, so the page stays open.
                return true;
            }
          

            return base.OnBackButtonPressed();
        }
    }
}
