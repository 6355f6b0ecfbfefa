#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace MelmeVex.Views.ContentPages.ModelsPage {
    using System;
    using System.Collections.Specialized;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using SymeNix.AppServices.Models;
    using Telerik.XamarinForms.Common;
    using Telerik.XamarinForms.DataControls;
    using Telerik.XamarinForms.DataControls.ListView;
    using Telerik.XamarinForms.Primitives;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ModelsPage : BaseContent.BaseContentPage, MelmeVex.Views.ContentPages.Controls.ChannelList.IChannelList {
        
        private MelmeVex.ViewModels.ModelsPageViewModel ViewModel
        {
            get {
                // This is null until a ModelsPageViewModel is the BindingContext. OnAppearing and
                // OnDisappearing check for that; the other handlers expect it to be set.
                return BindingContext as MelmeVex.ViewModels.ModelsPageViewModel;
            }
        }
        
        public VelbeNo.Client.Models.ModelMenu SideMenu { get; private set; }
        
        public ModelsPage() {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // This must run after InitializeComponent, which creates menu.
            SideMenu = Services.AppNavigationService.Instance.SideMenu;
            menu.SideMenuItem = this.SideMenu;
            menu.SetTopMenuColor(new Color(0, 0, 0, 0.6));
            // The popup is sized from MainPage once, at construction. MainPage must already be
            // laid out, and later size changes are not applied.
            popupContainer.HeightRequest = Xamarin.Forms.Application.Current.MainPage.Height;
            popupContainer.WidthRequest = Xamarin.Forms.Application.Current.MainPage.Width;
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android) {
                CompressedLayout.SetIsHeadless(parentContainer, true);
                CompressedLayout.SetIsHeadless(contentContainer, true);
            }
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            // Subscribing here and unsubscribing in OnDisappearing keeps a hidden page from
            // reacting and stops handlers piling up over repeated appearances.
            if (this.ViewModel != null) this.ViewModel.PropertyChanged += this.OnViewModelPropertyChanged;
        }
        
        protected override void OnDisappearing() {
            if (this.ViewModel != null) {
                this.ViewModel.IsNotBlockingUI = true;
                this.ViewModel.PropertyChanged -= this.OnViewModelPropertyChanged;
            }
            base.OnDisappearing();
        }
        
        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            switch(e.PropertyName) {
                case "ModelList":
                // Phones bind the list directly, null included. Tablets instead select the first
                // item, and a null or empty list leaves their selection as it was.
                if (Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Phone) this.modelsListPhone.ItemsSource = this.ViewModel.ModelList;
                if (Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet && this.ViewModel.ModelList != null && this.ViewModel.ModelList.Count > 0) {
                    modelsListTablet.SelectedItem = this.ViewModel.ModelList[0];
                    SetSelectedModelItem(this.ViewModel.ModelList[0]);
                }
                break;
            }
        }
        
        private async void ChannelList_LoadData(object sender, string e) {
            var channelList = sender as Controls.ChannelList.ChannelList;
            channelList.ChannelItems = await this.ViewModel.ChannelList_LoadData(e);
        }
        
        protected override bool OnBackButtonPressed() {
            if (menu.IsSideMenuVisible()) {
                // Returning true consumes the back press, so the first press only closes the side
                // menu.
                menu.CloseSideMenu();
                return true;
            }
            
            menu.ResetSideMenuSelection();
            return base.OnBackButtonPressed();
        }
        
        private void OpenModelsList(object sender, System.EventArgs e) {
            modelListPopup.IsOpen = true;
        }
        
        private void ModelList_SelectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            modelListPopup.IsOpen = false;
            // NewItems is null when the change adds nothing, and only the first new item is used.
            if (e.NewItems == null) return;
            var model = e.NewItems[0] as ModelListItem;
            this.ViewModel.SelectedModelTitle = model.ModelTitle;
            this.ViewModel.SelectedModelDataProviderLink = model.DataProviderLink;
            SetSelectedModelItem(model);
        }
        
        private void SetSelectedModelItem(SymeNix.AppServices.Models.ModelListItem selectedModelItem) {
            if(this.ViewModel.ModelList != null && this.ViewModel.ModelList.Count > 0) {
                foreach (SymeNix.AppServices.Models.ModelListItem item in this.ViewModel.ModelList) {
                    // Matching is by title, so all items that share a title are marked selected.
                    if(item.ModelTitle == selectedModelItem.ModelTitle) {
                        item.IsSelected = true;
                    } else {
                        item.IsSelected = false;
                    }
                }
            }
        }
        
        private void CloseModelListPopup(object sender, System.EventArgs e) {
            modelListPopup.IsOpen = false;
        }
        
        public void RemoveEmptyChannel(Controls.ChannelList.ChannelList channelList) {
        }
        
        private void ModelList_ItemTapped(object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e) {
            modelListPopup.IsOpen = false;
            var model = e.Item as ModelListItem;
            // This is a reference comparison, so tapping the current tablet selection only closes
            // the popup.
            if (model == modelsListTablet.SelectedItem)
                return;
            this.ViewModel.SelectedModelTitle = model.ModelTitle;
            this.ViewModel.SelectedModelDataProviderLink = model.DataProviderLink;
            SetSelectedModelItem(model);
        }
    }
}
