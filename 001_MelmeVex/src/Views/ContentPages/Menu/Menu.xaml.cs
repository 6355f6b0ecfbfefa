/*
 * A header bar with a slide-in side menu. Bindable properties choose which navigation button
 * shows, set the title, and supply the top and side menu models, and static change handlers push
 * those values into the named child views. The side menu model is split into a main list, a
 * language list and a settings list, which fill either the phone or the tablet set of lists.
 * Opening and closing the side menu also recolours the top bar, swaps the open and close buttons
 * and, on tablets, hides or shows the top item list; on iOS the visibility changes run on a 10 ms
 * timer. Item taps select matching side entries and navigate through AppNavigationService.
 */
using System.Linq;
using MelmeVex.Services;
using MelmeVex.Views.BaseContent;
using SymeNix.AppServices;
using SymeNix.AppServices.Models;
using SymeNix.AppServices.Models.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu : Grid
    {
        public Menu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stored in a bindable property; HandleNavigationButtonChanged reads it back to decide
        /// which of the three header buttons is visible.
        /// </summary>
        public NavigationButtonEnum NavigationButton
        {
            set
            {
                SetValue(NavigationButtonProperty, value);
            }
            get
            {
                return (NavigationButtonEnum)GetValue(NavigationButtonProperty);
            }

        }

        /// <summary>
        /// Hides all three buttons first, then shows only the one matching the current
        /// NavigationButton value, read from the view rather than from newValue, so a value
        /// matching none of the three leaves the header with no navigation button.
        /// </summary>
        static void HandleNavigationButtonChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Menu view = bindable as Menu;
            view.openSideMenu.IsVisible = false;
            view.closeSideMenu.IsVisible = false;
            view.goBack.IsVisible = false;

            if (view.NavigationButton == NavigationButtonEnum.OpenSideMenu)
            {
                view.openSideMenu.IsVisible = true;
            }
            if (view.NavigationButton == NavigationButtonEnum.CloseSideMenu)
            {    
                view.closeSideMenu.IsVisible = true;
            }
            if (view.NavigationButton == NavigationButtonEnum.GoBack)
            {
                view.goBack.IsVisible = true;
            }
        }

        public VelbeNo.Client.Models.ModelMenu TopMenuItem
        {
            set
            {
                SetValue(TopMenuItemProperty, value);
            }
            get
            {
                return (VelbeNo.Client.Models.ModelMenu)GetValue(TopMenuItemProperty);
            }

        }

        /// <summary>
        /// Binds the top list to the menu's items and guarantees one flagged item: the loop does
        /// not break, so the last item with IsSelected wins, and with none flagged the first item
        /// is marked. Only the item flags change; the list's SelectedItem is not set here. A null
        /// menu leaves the list unchanged, and an unflagged menu must hold at least one item for
        /// index 0.
        /// </summary>
        static void HandleTopMenuItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Menu view = bindable as Menu;
            VelbeNo.Client.Models.ModelMenu menu = (VelbeNo.Client.Models.ModelMenu)newValue;
            if (menu != null)
            {
                view.topMenuItemsList.ItemsSource = menu.MenuItems;
                CustomVideoMenuItem selectedItem = null;
                if (view.topMenuItemsList != null)
                {
                    foreach (CustomVideoMenuItem existingItem in menu.MenuItems)
                    {
                        if (existingItem.IsSelected)
                        {
                            selectedItem = existingItem;
                        }
                    }
                    if (selectedItem == null)
                    {
                        selectedItem = (CustomVideoMenuItem)menu.MenuItems[0];
                        selectedItem.IsSelected = true;
                    }
                }
            }
        }

        public string Title
        {
            set
            {
                SetValue(TitleProperty, value);
            }
            get
            {
                string res = (string)GetValue(TitleProperty);
                if (string.IsNullOrEmpty(res))
                {
                    return res;
                }
                return res;
            }

        }

        /// <summary>
        /// Copies the new title straight into the pageTitle label; a null title clears the label
        /// text.
        /// </summary>
        static void HandleTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Menu view = bindable as Menu;
            view.pageTitle.Text = (string)newValue;
        }

        public VelbeNo.Client.Models.ModelMenu SideMenuItem
        {
            set
            {
                SetValue(SideMenuItemProperty, value);
            }
            get
            {
                return (VelbeNo.Client.Models.ModelMenu)GetValue(SideMenuItemProperty);
            }

        }


        /// <summary>
        /// Splits the side menu model into three lists. Items whose view is named
        /// SideMenuSettingsView go to the settings list, and a SideMenuBottomLanguageView item is
        /// replaced by its own children in the language list. Every other item goes to the main
        /// list. Example: [Home, Movies, Languages{EN, DE}, Settings] with country code DE gives
        /// main [Home, Movies], language [EN, DE] with DE marked, and settings [Settings].
        /// </summary>
        static void HandleSideMenuItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Menu view = bindable as Menu;
           
            VelbeNo.Client.Models.ModelMenu menu = (VelbeNo.Client.Models.ModelMenu)newValue;
            if (menu != null)
            {
				var itemsWithoutBottom = new System.Collections.Generic.List <VelbeNo.Client.Models.Interfaces.IMenuItem>();
				var bottomLanguageItems = new System.Collections.Generic.List<VelbeNo.Client.Models.Interfaces.IMenuItem>();
				var bottomSettingsItems = new System.Collections.Generic.List<VelbeNo.Client.Models.Interfaces.IMenuItem>();
                CustomVideoMenuItem selectedItem = null;
                CustomVideoMenuItem selectedBottomLanguageItem = null;
                // Proceeds when either the phone or the tablet main list exists; which one is
                // filled is decided later by idiom.
                if (view.sideMenuItems != null || view.sideMenuTabletItems != null)
                {
                    // The selected item is the last top-level item flagged IsSelected; it is
                    // searched across all items, including settings and language entries.
                    foreach (CustomVideoMenuItem existingItem in menu.MenuItems)
                    {
                        if (existingItem.IsSelected)
                        {
                            selectedItem = existingItem;
                        }
						if(existingItem.View.Name == "SideMenuSettingsView")
						{
							bottomSettingsItems.Add(existingItem);
						}
						else if (existingItem.View.Name == "SideMenuBottomLanguageView")
						{
							// Only the language child whose code matches the current country code
							// gets IsSelected set to true; the other children keep whatever flag
							// they already had.
							foreach (CustomVideoMenuItem languageItem in existingItem.MenuItems)
							{
								bottomLanguageItems.Add(languageItem);
								ChangeLanguageCommand languageCommand = languageItem.Command as ChangeLanguageCommand;
								// Assumes every entry under the language view carries a
								// ChangeLanguageCommand; any other command makes languageCommand null and
								// this comparison throws.
								if (GlobalSettings.Instance.CountryCode == languageCommand.Code)
								{
									selectedBottomLanguageItem = languageItem;
									selectedBottomLanguageItem.IsSelected = true;
								}
							}

						}
						else
						{
							itemsWithoutBottom.Add(existingItem);
						}
                    }
                    // With no flagged item, the first top-level item is marked selected, and index
                    // 0 requires a non-empty menu.
                    if (selectedItem == null)
                    {
						selectedItem = (CustomVideoMenuItem)menu.MenuItems[0];
                        selectedItem.IsSelected = true;
                    }
                    // Only the Phone idiom fills the phone lists; tablet and every other idiom
                    // fill the tablet lists.
                    if (Device.Idiom == TargetIdiom.Phone)
					{

                        view.sideMenuItems.ItemsSource = itemsWithoutBottom;
                        view.sideMenuItems.SelectedItem = selectedItem;
                        view.sideMenuItemsBottomLanguage.ItemsSource = bottomLanguageItems;
                        view.sideMenuItemsBottomLanguage.SelectedItem = selectedBottomLanguageItem;
                        view.sideMenuItemsBottomSettings.ItemsSource = bottomSettingsItems;
                       
                    }
                    else
                    {
                        view.sideMenuTabletItems.ItemsSource = itemsWithoutBottom;
                        view.sideMenuTabletItems.SelectedItem = selectedItem;
                        view.sideMenuTabletItemsBottomLanguage.ItemsSource = bottomLanguageItems;
                        view.sideMenuTabletItemsBottomLanguage.SelectedItem = selectedBottomLanguageItem;
                        view.sideMenuTabletItemsBottomSettings.ItemsSource = bottomSettingsItems;
                    }
                }
            }
            // Assigning a new menu, even null, always leaves the side menu closed, with its
            // buttons and flag as after a close.
            if (view.sideMenu.IsVisible)
                view.CloseSideMenu();
        }


        /// <summary>
        /// Set to true by OpenSideMenu and to false by CloseSideMenu; its change handler is empty,
        /// so within this class setting it does nothing beyond storing the value.
        /// </summary>
        public bool SideMenuIsVisible
        {
            set
            {
                SetValue(SideMenuIsVisibleProperty, value);
            }
            get
            {
                return (bool)GetValue(SideMenuIsVisibleProperty);
            }

        }

        static void HandleSideMenuIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// Sets the top bar to black at 60% opacity, hides the side menu, swaps the close button
        /// for the open button and restores the top list on tablets. On iOS the visibility changes
        /// run once after 10 ms, because the timer callback returns false. The colour and
        /// SideMenuIsVisible change at once, so IsSideMenuVisible can still return true just after
        /// this call.
        /// </summary>
        public void CloseSideMenu()
        {
            Color newTopColor = new Color(0, 0, 0, 0.6);
            SetTopMenuColor(newTopColor);
            if (Device.RuntimePlatform == "iOS")
            {
                //Workaround until Telerik fixes rendering issues
                Device.StartTimer(new System.TimeSpan(0, 0, 0, 0, 10), () =>
                {
                    sideMenu.IsVisible = false;
                    closeSideMenu.IsVisible = false;
                    openSideMenu.IsVisible = true;
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        topMenuItemsList.IsVisible = true;
                    }
                    return false;
                });
            }
            else
            {
                sideMenu.IsVisible = false;
                closeSideMenu.IsVisible = false;
                openSideMenu.IsVisible = true;
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    topMenuItemsList.IsVisible = true;
                }
            }
            SideMenuIsVisible = false;

        }
        /// <summary>
        /// Reads the side menu view's own visibility, not the SideMenuIsVisible flag, so the two
        /// can disagree during the iOS timer delay.
        /// </summary>
        public bool IsSideMenuVisible()
        {
            return sideMenu.IsVisible;
        }

        /// <summary>
        /// Shows the back button together with its label, which HandleNavigationButtonChanged never
        /// shows, and leaves the NavigationButton property unchanged.
        /// </summary>
        public void SetReturnBtn()
        {
            openSideMenu.IsVisible = false;
            closeSideMenu.IsVisible = false;
            goBack.IsVisible = true;
            goBackLabel.IsVisible = true;
        }

        /// <summary>
        /// Marks every top-level side menu item whose OpenPageCommand has the same Screen as the
        /// tapped item's and makes it the list selection; all other items are cleared. Example:
        /// tapped Screen X against A (Screen X), B (Screen Y) and C (no OpenPageCommand) selects A
        /// and clears B and C. A tapped item without a command changes nothing, and one whose
        /// command is not an OpenPageCommand clears every item.
        /// </summary>
        void SetSideMenuSelection(CustomVideoMenuItem selectedItem)
        {
            if (selectedItem.Command != null)
            {
                foreach (CustomVideoMenuItem item in SideMenuItem.MenuItems)
                {
                    var itemCmd = item.Command as VelbeNo.Client.Models.Commands.OpenPageCommand;
                    if (itemCmd != null)
                    {
                        var selectedItemCmd = selectedItem.Command as VelbeNo.Client.Models.Commands.OpenPageCommand;
                        if (selectedItemCmd != null && itemCmd.Screen == selectedItemCmd.Screen)
                        {
                            item.IsSelected = true;
                            // Here only the Tablet idiom uses the tablet list and every other
                            // idiom uses the phone list.
                            if (Device.Idiom == TargetIdiom.Tablet)
                            {
                                sideMenuTabletItems.SelectedItem = item;
                            }
                            else
                            {
                                sideMenuItems.SelectedItem = item;
                            }
                        }
                        else
                        {
                            item.IsSelected = false;
                        }
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on tablets with a top menu set: it clears every flag, then selects the first
        /// item both as a flag and in the list, so the menu must not be empty.
        /// </summary>
        public void ResetTopMenuSelection()
        {
            if (Device.Idiom == TargetIdiom.Tablet && TopMenuItem != null)
            {
                foreach (CustomVideoMenuItem item in TopMenuItem.MenuItems)
                {
                    item.IsSelected = false;
                }
                CustomVideoMenuItem newSelectedItem = (CustomVideoMenuItem)TopMenuItem.MenuItems[0];
                newSelectedItem.IsSelected = true;
                topMenuItemsList.SelectedItem = newSelectedItem;
            }
        }

        /// <summary>
        /// Clears every side item and selects the first. There is no null or empty guard, so
        /// callers guard it: GoHome checks SideMenuItem for null and GoBack catches the exception.
        /// </summary>
        public void ResetSideMenuSelection()
        {
            foreach (CustomVideoMenuItem item in SideMenuItem.MenuItems)
            {
                item.IsSelected = false;
            }
            CustomVideoMenuItem newSelectedItem = (CustomVideoMenuItem)SideMenuItem.MenuItems[0];
            newSelectedItem.IsSelected = true;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                sideMenuTabletItems.SelectedItem = newSelectedItem;
            }
            else
            {
                sideMenuItems.SelectedItem = newSelectedItem;
            }
        }

        public void SetTopMenuColor(Color color)
        {
            // Android sets BackgroundColor and forces a layout; other platforms set a brush on
            // Background, which GetTopMenuColor reads there.
            if (Device.RuntimePlatform == "Android")
            {
                topMenu.BackgroundColor = color;
                topMenu.ForceLayout();
            }
            else
            {
                SolidColorBrush brush = new SolidColorBrush(color);
                topMenu.Background = brush;
            }
        }
        /// <summary>
        /// Returns the brush colour only when a non-Android platform has a SolidColorBrush
        /// background; otherwise, on Android or before any brush is set, it falls back to
        /// BackgroundColor.
        /// </summary>
        public Color GetTopMenuColor()
        {
            if (Device.RuntimePlatform != "Android" && topMenu.Background is SolidColorBrush brush)
                return brush.Color;
            return topMenu.BackgroundColor;
        }

        /// <summary>
        /// On iOS only, moves the tablet settings list within the grid: split puts it at row 1,
        /// column 0, and otherwise at row 0, column 1. Other platforms keep its current position.
        /// </summary>
        public void updateBottom(bool split)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                //Workaround until Telerik fixes rendering issues
                if (split)
                {
                    sideMenuTabletItemsBottomSettings.SetValue(Grid.RowProperty, 1);
                    sideMenuTabletItemsBottomSettings.SetValue(Grid.ColumnProperty, 0);
                }
                else
                {
                    sideMenuTabletItemsBottomSettings.SetValue(Grid.RowProperty, 0);
                    sideMenuTabletItemsBottomSettings.SetValue(Grid.ColumnProperty, 1);
                }
            }
        }


        // Event Handlers
        void GoHome(System.Object sender, System.EventArgs e)
        {
            // Closing first restores the translucent top bar and the open button before
            // navigating; on iOS the menu itself still hides 10 ms later.
            if (sideMenu.IsVisible)
            {
                CloseSideMenu();
            }
            // As on back, the home entry is selected again, so the page left stays reachable; a
            // video page's menu selects it on the side menu that all pages share.
            SideMenuItem = SideMenuItem ?? AppNavigationService.Instance.SideMenu;
            if (SideMenuItem != null)
                ResetSideMenuSelection();
            // Pops every page above the root. With only the root on the stack, the root MainPage
            // scrolls to top instead.
            int count = Navigation.NavigationStack.Count;
            if (count > 1)
            {
                Navigation.PopToRootAsync();
            }
            else
            {
                (Application.Current.MainPage.Navigation.NavigationStack[0] as MainPage).ScrollToTop();
            }
        }
        /// <summary>
        /// Sets the top bar fully opaque black, against 60% black when closed, and raises
        /// SideMenuIsVisible at once. The menu is then shown, immediately or after the 10 ms iOS
        /// timer, with buttons swapped and the top list hidden on tablets.
        /// </summary>
        void OpenSideMenu(System.Object sender, System.EventArgs e)
        {
            SetTopMenuColor(Color.Black);
            SideMenuIsVisible = true;

            if (Device.RuntimePlatform == "iOS")
            {
                //Workaround until Telerik fixes rendering issues
                Device.StartTimer(new System.TimeSpan(0, 0, 0, 0, 10), () =>
                {
                    sideMenu.IsVisible = true;
                    openSideMenu.IsVisible = false;
                    closeSideMenu.IsVisible = true;
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        topMenuItemsList.IsVisible = false;
                        if (Device.RuntimePlatform == "iOS")
                        {
                            // Uses the larger of device height and width, so the menu stays full
                            // height in either orientation: 390 x 844 and 844 x 390 both give 844.
                            sideMenu.HeightRequest = DeviceInfo.Instance.GetHeight() > DeviceInfo.Instance.GetWidth() ? DeviceInfo.Instance.GetHeight() : DeviceInfo.Instance.GetWidth();
                        }
                    }
                    if (Device.RuntimePlatform == "iOS")
                    {
                        sideMenu.HeightRequest = DeviceInfo.Instance.GetHeight() > DeviceInfo.Instance.GetWidth() ? DeviceInfo.Instance.GetHeight() : DeviceInfo.Instance.GetWidth();
                    }
                    sideMenu.ForceLayout();
                    return false;
                });
            }
            else
            {
                sideMenu.IsVisible = true;
                openSideMenu.IsVisible = false;
                closeSideMenu.IsVisible = true;
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    topMenuItemsList.IsVisible = false;
                }
                // Outside iOS the menu and the tablet side content take the device height as
                // reported at the moment the menu opens.
                sideMenu.HeightRequest = DeviceInfo.Instance.GetHeight();
                sideContentTablet.HeightRequest = DeviceInfo.Instance.GetHeight();
            }
            // This layout pass runs immediately, before the iOS timer fires, so iOS forces a
            // second pass inside the callback once the menu is visible.
            sideMenu.ForceLayout();
        }

        /// <summary>
        /// Resets the side selection and ignores any failure from it, such as an unset or empty
        /// side menu, so going back still proceeds. A video page reached from a deep link is
        /// replaced by the home page instead of being popped.
        /// </summary>
        async void GoBack(System.Object sender, System.EventArgs e)
        {
            try
            {
                ResetSideMenuSelection();
            }
            catch (System.Exception)
            {

            }
            // The check reads the top of the application MainPage's stack, while the pop below
            // uses this view's own Navigation.
            var page = Application.Current.MainPage.Navigation.NavigationStack.Last();
            if (page != null)
            {
                VideoPage.VideoPage videoPage = page as VideoPage.VideoPage;
                if (videoPage != null)
                {
                    videoPage.IsBackBtnPressed = true;

                    // Returning here skips PopAsync; SetHomePage decides what replaces the
                    // deep-linked page.
                    if (videoPage.FromDeeplink)
                    {
                        ((App)Application.Current).SetHomePage();
                        return;
                    }
                }
            }
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Adapts the public CloseSideMenu to the event handler signature used by the close button.
        /// </summary>
        void CloseSideMenu(System.Object sender, System.EventArgs e)
        {
            CloseSideMenu();
        }
        /// <summary>
        /// Taps on the already selected item are ignored after the menu closes. Otherwise the side
        /// menu entry opening the same screen is selected and the app navigates; this handler does
        /// not change the top items' own flags.
        /// </summary>
        void TopMenuList_ItemTapped(System.Object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            CloseSideMenu();
            CustomVideoMenuItem tappedItem = e.Item as CustomVideoMenuItem;
            if (tappedItem.IsSelected)
            {
                // Ignore click on selected item.
                return;
            }
            SetSideMenuSelection(tappedItem);
            AppNavigationService.Instance.NavigateToCustomVideoMenuItem(tappedItem, true);
        }

        /// <summary>
        /// Same flow as the top list: close, ignore the selected item, then select the tapped item
        /// through its screen and navigate. A tapped item whose command is not an OpenPageCommand
        /// clears every side flag before navigating.
        /// </summary>
        void SideMenuList_ItemTapped(System.Object sender, Telerik.XamarinForms.DataControls.ListView.ItemTapEventArgs e)
        {
            CloseSideMenu();
            CustomVideoMenuItem tappedItem = e.Item as CustomVideoMenuItem;
            if (tappedItem.IsSelected)
            {
                // Ignore click on selected item.
                return;
            }
            SetSideMenuSelection(tappedItem);
            AppNavigationService.Instance.NavigateToCustomVideoMenuItem(tappedItem, true);
        }
    }
}
