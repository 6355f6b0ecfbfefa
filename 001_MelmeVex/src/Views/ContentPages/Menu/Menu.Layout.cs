/*
 * Builds the menu's whole visual tree in code and exposes the calls that show and hide it. The
 * root grid has a top bar in row 0 and a hidden black side menu in row 1. The top bar holds the
 * open, close and back buttons, a horizontal item list for tablets only, a logo that goes home,
 * and a title. The side menu has separate phone and tablet sections, switched by idiom. Its lists
 * all route taps to one handler. Column 1 starts at zero width and is resized by the full-screen
 * animation and by CloseHamburgerMenu.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MelmeVex.Resources;
using SymeNix.AppServices;
using VelbeNo;
using Microsoft.AppCenter.Analytics;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.Menu
{
    public partial class Menu : Grid
    {
        private bool initialized = false;

        private Menu parentView;
        private Grid topMenu;
        private StackLayout openSideMenu;
        private StackLayout closeSideMenu;
        private Grid goBack;
        private Label goBackLabel;
        private RadListView topMenuItemsList;
        private Image rightSide;
        private Label pageTitle;
        private StackLayout sideMenu;
        private RadListView sideMenuItems;
        private RadListView sideMenuItemsBottomLanguage;
        private RadListView sideMenuItemsBottomSettings;
        private Grid sideContentTablet;
        private RadListView sideMenuTabletItems;
        private RadListView sideMenuTabletItemsBottomLanguage;
        private RadListView sideMenuTabletItemsBottomSettings;
     
        #region Layout

        /// <summary>
        /// Assigns every field used below, so SetStaticTexts, HandleFullscreenViewDisplay and
        /// CloseHamburgerMenu need this to have run first. Idiom and platform picks are resolved
        /// once here and not re-evaluated later.
        /// </summary>
        private void InitializeComponent()
        {
            parentView = this;
            ColumnSpacing = 0;
            RowSpacing = 0;
            CompressedLayout.SetIsHeadless(this, true);
            RowDefinitions.Add(new RowDefinition { Height = ForIdiom<GridLength>(50, 98) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // Column 1 starts collapsed; the top menu animations and CloseHamburgerMenu size it.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 0 });

            topMenu = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            Grid.SetRow(topMenu, 0);
            topMenu.GestureRecognizers.Add(new TapGestureRecognizer());

            var topMenuContent = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            topMenuContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.75, GridUnitType.Star) });
            topMenuContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.25, GridUnitType.Star) });

            var topMenuFlex = new FlexLayout();
            Grid.SetColumn(topMenuFlex, 0);

            var menuButtons = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            menuButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = 150 });
            menuButtons.RowDefinitions.Add(new RowDefinition { Height = ForIdiom<GridLength>(50, 98) });

            openSideMenu = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = ForIdiom(new Thickness(16, 0, 0, 0), new Thickness(42, 0, 0, 0))
            };
            Grid.SetColumn(openSideMenu, 0);
            var openSideMenuTap = new TapGestureRecognizer();
            openSideMenuTap.Tapped += OpenSideMenu;
            openSideMenu.GestureRecognizers.Add(openSideMenuTap);
            openSideMenu.Children.Add(new Image
            {
                WidthRequest = 28,
                Aspect = Aspect.AspectFill,
                Source = "menu_icon.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            });
            menuButtons.Children.Add(openSideMenu);

            closeSideMenu = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsVisible = false,
                Margin = ForIdiom(new Thickness(6, 0, 0, 0), new Thickness(35, 0, 0, 0))
            };
            Grid.SetColumn(closeSideMenu, 0);
            var closeSideMenuTap = new TapGestureRecognizer();
            closeSideMenuTap.Tapped += CloseSideMenu;
            closeSideMenu.GestureRecognizers.Add(closeSideMenuTap);
            closeSideMenu.Children.Add(new Image
            {
                WidthRequest = 48,
                HeightRequest = 48,
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = "close_side_menu.png"
            });
            menuButtons.Children.Add(closeSideMenu);

            goBack = new Grid
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                Margin = ForIdiom(new Thickness(6, 0, 0, 0), new Thickness(32, 0, 0, 0))
            };
            Grid.SetColumn(goBack, 0);
            var goBackTap = new TapGestureRecognizer();
            goBackTap.Tapped += GoBack;
            goBack.GestureRecognizers.Add(goBackTap);
            goBack.Children.Add(new Image
            {
                HeightRequest = 36,
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                Source = "back_btn.png",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });

            goBackLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                FontSize = 12,
                TextColor = Color.White,
                Opacity = 0.8,
                TextTransform = TextTransform.Uppercase,
                Text = AppResources.Back,
                FontFamily = "ValviviaTypeNormal"
            };
            Grid.SetColumn(goBackLabel, 1);
            goBack.Children.Add(goBackLabel);
            menuButtons.Children.Add(goBack);
            topMenuFlex.Children.Add(menuButtons);

            topMenuItemsList = new RadListView
            {
                IsVisible = ForIdiom(false, true),
                WidthRequest = ForPlatform(500d, 200d),
                Margin = ForPlatform(new Thickness(0, 35, 0, 0), new Thickness(0, 25, 0, 0)),
                HeightRequest = ForPlatform(30d, 50d),
                ItemTemplate = new DataTemplate(LoadTopMenuItemTemplate),
                LayoutDefinition = new ListViewLinearLayout { Orientation = Telerik.XamarinForms.Common.Orientation.Horizontal },
                ItemStyle = CreateItemStyle(true),
                SelectedItemStyle = CreateItemStyle(true),
                PressedItemStyle = CreateItemStyle(true)
            };
            topMenuItemsList.ItemTapped += TopMenuList_ItemTapped;
            if (Device.RuntimePlatform == Device.iOS)
            {
                topMenuItemsList.Background = new SolidColorBrush(Color.Transparent);
            }
            topMenuFlex.Children.Add(topMenuItemsList);
            topMenuContent.Children.Add(topMenuFlex);

            var homeButton = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = ForIdiom(50d, 98d),
                WidthRequest = ForIdiom(50d, 98d),
                Margin = ForIdiom(new Thickness(0, 0, 12, 0), default(Thickness))
            };
            Grid.SetColumn(homeButton, 1);
            var homeTap = new TapGestureRecognizer();
            homeTap.Tapped += GoHome;
            homeButton.GestureRecognizers.Add(homeTap);

            rightSide = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Source = "symenix_logo.png",
                Aspect = Aspect.AspectFit,
                WidthRequest = 58,
                HeightRequest = 29,
                Margin = ForIdiom(new Thickness(0, 10.5, 0, 10.5), new Thickness(0, 34.5, 42, 34.5))
            };
            homeButton.Children.Add(rightSide);
            topMenuContent.Children.Add(homeButton);
            topMenu.Children.Add(topMenuContent);

            pageTitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "ValviviaTypeWideBold",
                TextColor = Color.White,
                FontSize = ForIdiom(13d, 16d)
            };
            topMenu.Children.Add(pageTitle);
            Children.Add(topMenu);

            sideMenu = new StackLayout
            {
                BackgroundColor = Color.Black,
                IsVisible = false
            };
            Grid.SetRow(sideMenu, 1);
            sideMenu.GestureRecognizers.Add(new TapGestureRecognizer());

            var topBorder = new BoxView
            {
                Style = GetStyle("borderBottomStyle"),
                Opacity = 1,
                Margin = new Thickness(15, 0, 15, 0),
                IsVisible = ForIdiom(true, false)
            };
            Grid.SetRow(topBorder, 0);
            sideMenu.Children.Add(topBorder);

            var sideMenuItemsContainer = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                IsVisible = ForIdiom(true, false),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            sideMenuItems = new RadListView
            {
                ItemTemplate = new DataTemplate(new SideMenuItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate),
                LayoutDefinition = new ListViewLinearLayout { Orientation = Telerik.XamarinForms.Common.Orientation.Vertical },
                ItemStyle = CreateItemStyle(false),
                SelectedItemStyle = CreateItemStyle(false),
                PressedItemStyle = CreateItemStyle(false)
            };
            sideMenuItems.ItemTapped += SideMenuList_ItemTapped;
            sideMenuItemsContainer.Children.Add(sideMenuItems);
            sideMenu.Children.Add(sideMenuItemsContainer);

            var sideMenuBottom = new Grid
            {
                IsVisible = ForIdiom(true, false),
                Margin = new Thickness(0, 0, 0, 0),
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            sideMenuBottom.RowDefinitions.Add(new RowDefinition { Height = 1 });
            sideMenuBottom.RowDefinitions.Add(new RowDefinition { Height = 56 });

            var bottomBorder = new BoxView { Style = GetStyle("borderBottomStyle") };
            Grid.SetRow(bottomBorder, 0);
            sideMenuBottom.Children.Add(bottomBorder);

            var languageRow = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(languageRow, 1);
            languageRow.ColumnDefinitions.Add(new ColumnDefinition { Width = 56 });
            languageRow.ColumnDefinitions.Add(new ColumnDefinition());
            languageRow.RowDefinitions.Add(new RowDefinition { Height = 56 });

            var languageIcon = new Image
            {
                Source = "language_icon.png",
                Aspect = Aspect.AspectFit,
                Style = GetStyle("sideMenuIconStyle"),
                Margin = new Thickness(5, 0, 0, 0),
                HeightRequest = 28,
                WidthRequest = 28
            };
            Grid.SetColumn(languageIcon, 0);
            languageRow.Children.Add(languageIcon);

            sideMenuItemsBottomLanguage = new RadListView
            {
                HeightRequest = 56,
                Margin = ForPlatform(new Thickness(7, 0, 0, 0), new Thickness(16, 0, 0, 0)),
                ItemTemplate = CreateLanguageMenuItemTemplate(),
                ItemStyle = CreateItemStyle(false),
                SelectedItemStyle = CreateItemStyle(false),
                PressedItemStyle = CreateItemStyle(false),
                LayoutDefinition = new ListViewLinearLayout
                {
                    HorizontalItemSpacing = 20,
                    Orientation = Telerik.XamarinForms.Common.Orientation.Horizontal
                }
            };
            Grid.SetColumn(sideMenuItemsBottomLanguage, 1);
            sideMenuItemsBottomLanguage.ItemTapped += SideMenuList_ItemTapped;
            languageRow.Children.Add(sideMenuItemsBottomLanguage);
            sideMenuBottom.Children.Add(languageRow);

            sideMenuItemsBottomSettings = new RadListView
            {
                HeightRequest = 56,
                IsVisible = ForIdiom(true, false),
                ItemTemplate = CreateSettingsMenuItemTemplate(),
                ItemStyle = CreateItemStyle(false),
                SelectedItemStyle = CreateItemStyle(false),
                PressedItemStyle = CreateItemStyle(false)
            };
            Grid.SetRow(sideMenuItemsBottomSettings, 2);
            sideMenuItemsBottomSettings.ItemTapped += SideMenuList_ItemTapped;
            sideMenuBottom.Children.Add(sideMenuItemsBottomSettings);
            sideMenu.Children.Add(sideMenuBottom);

            sideContentTablet = new Grid
            {
                Margin = new Thickness(29, 80, 43.5, 0),
                ColumnSpacing = 0,
                RowSpacing = 0,
                IsVisible = ForIdiom(false, true)
            };
            sideContentTablet.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
            sideContentTablet.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
            sideContentTablet.RowDefinitions.Add(new RowDefinition { Height = ForPlatform<GridLength>(500, 400) });

            sideMenuTabletItems = new RadListView
            {
                ItemTemplate = CreateTabletSideMenuItemTemplate(),
                ItemStyle = CreateItemStyle(true),
                SelectedItemStyle = CreateItemStyle(true),
                PressedItemStyle = CreateItemStyle(true)
            };
            Grid.SetRow(sideMenuTabletItems, 0);
            sideMenuTabletItems.ItemTapped += SideMenuList_ItemTapped;
            var itemTapCommand = new ListViewUserCommand { Id = CommandId.Unknown };
            itemTapCommand.SetBinding(ListViewUserCommand.CommandProperty, new Binding("ItemTapCommand"));
            sideMenuTabletItems.Commands.Add(itemTapCommand);
            sideContentTablet.Children.Add(sideMenuTabletItems);

            var tabletLogo = new StackLayout { Margin = new Thickness(0, 70, 0, 0) };
            Grid.SetColumn(tabletLogo, 1);
            Grid.SetRow(tabletLogo, 0);
            tabletLogo.Children.Add(new Image
            {
                Style = GetStyle("valviviaLogoStyle"),
                WidthRequest = 468,
                HeightRequest = 204
            });
            sideContentTablet.Children.Add(tabletLogo);
            sideMenu.Children.Add(sideContentTablet);

            var tabletBottom = new Grid
            {
                Margin = new Thickness(29, 0, 33, 40),
                IsVisible = ForIdiom(false, true)
            };
            tabletBottom.RowDefinitions.Add(new RowDefinition { Height = 56 });

            var tabletLanguageRow = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(tabletLanguageRow, 0);
            tabletLanguageRow.ColumnDefinitions.Add(new ColumnDefinition { Width = 56 });
            tabletLanguageRow.ColumnDefinitions.Add(new ColumnDefinition());

            var tabletLanguageIcon = new Image
            {
                Source = "language_icon.png",
                Aspect = Aspect.AspectFit,
                Style = GetStyle("sideMenuIconStyle"),
                WidthRequest = 42,
                HeightRequest = 42
            };
            Grid.SetColumn(tabletLanguageIcon, 0);
            tabletLanguageRow.Children.Add(tabletLanguageIcon);

            sideMenuTabletItemsBottomLanguage = new RadListView
            {
                HeightRequest = 56,
                Margin = ForPlatform(new Thickness(25, 0, 0, 0), new Thickness(32, 0, 0, 0)),
                ItemTemplate = new DataTemplate(LoadTabletLanguageMenuItemTemplate),
                ItemStyle = CreateItemStyle(true),
                SelectedItemStyle = CreateItemStyle(true),
                PressedItemStyle = CreateItemStyle(true),
                LayoutDefinition = new ListViewLinearLayout
                {
                    HorizontalItemSpacing = 20,
                    Orientation = Telerik.XamarinForms.Common.Orientation.Horizontal
                }
            };
            Grid.SetColumn(sideMenuTabletItemsBottomLanguage, 1);
            sideMenuTabletItemsBottomLanguage.ItemTapped += SideMenuList_ItemTapped;
            tabletLanguageRow.Children.Add(sideMenuTabletItemsBottomLanguage);
            tabletBottom.Children.Add(tabletLanguageRow);

            sideMenuTabletItemsBottomSettings = new RadListView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsVisible = ForIdiom(false, true),
                ItemTemplate = CreateSettingsMenuItemTemplate(),
                ItemStyle = CreateItemStyle(true),
                SelectedItemStyle = CreateItemStyle(true),
                PressedItemStyle = CreateItemStyle(true),
                LayoutDefinition = new ListViewLinearLayout
                {
                    HorizontalItemSpacing = 20,
                    Orientation = Telerik.XamarinForms.Common.Orientation.Horizontal
                }
            };
            Grid.SetColumn(sideMenuTabletItemsBottomSettings, 1);
            Grid.SetRow(sideMenuTabletItemsBottomSettings, 0);
            sideMenuTabletItemsBottomSettings.ItemTapped += SideMenuList_ItemTapped;
            tabletBottom.Children.Add(sideMenuTabletItemsBottomSettings);
            sideMenu.Children.Add(tabletBottom);

            Children.Add(sideMenu);
        }

        /// <summary>
        /// OnIdiom converts implicitly to T, yielding the phone or tablet value for the running
        /// device.
        /// </summary>
        private static T ForIdiom<T>(T phone, T tablet)
        {
            return new OnIdiom<T> { Phone = phone, Tablet = tablet };
        }

        private static T ForPlatform<T>(T android, T ios)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                return android;
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                return ios;
            }

            // On a platform other than Android or iOS, callers get the type's default: a width of
            // 0, a zero Thickness, or false.
            return default(T);
        }

        private static ListViewItemStyle CreateItemStyle(bool transparentBorder)
        {
            var style = new ListViewItemStyle
            {
                TextCellTextColor = Color.White,
                BackgroundColor = Color.Transparent
            };
            // When false, the border colour keeps the list's default.
            if (transparentBorder)
            {
                style.BorderColor = Color.Transparent;
            }

            return style;
        }

        private static Style GetStyle(string key)
        {
            // The cast throws if the key holds something other than a Style.
            return (Style)Application.Current.Resources[key];
        }

        #endregion

        public void SetStaticTexts()
        {
            pageTitle.Text = String.Empty;
            goBackLabel.Text = AppResources.Back;
        }

        #region Topmenu animation functions

        private void HandleFullscreenViewDisplay(bool isFullScreenView)
        {

            if (isFullScreenView)
            {
                // Widens column 1 from 0 to 30 over 200 ms with 16 ms frames. Both directions
                // animate under the name "widthAnim" on the main page.
                var openAnimatedTopMenu =
                    new Animation(v => ColumnDefinitions[1].Width = new GridLength(v), 0,
                        30);
                // Throws if the main page is not a NavigationPage.
                NavigationPage openAnimationMenu = ((NavigationPage)(App.Current.MainPage));
                openAnimationMenu.Animate("widthAnim", openAnimatedTopMenu, 16, 200, Easing.Linear);

                topMenu.IsVisible = true;
            }
            else
            {
                var closeAnimatedTopMenu =
                    new Animation(v => ColumnDefinitions[1].Width = new GridLength(v),
                        30, 0);
                NavigationPage closeAnimationMenu = ((NavigationPage)(App.Current.MainPage));
                closeAnimationMenu.Animate("widthAnim", closeAnimatedTopMenu, 16, 200, Easing.Linear);
                Device.InvokeOnMainThreadAsync(async () =>
                {
                    // Waits 300 ms, longer than the 200 ms collapse, so the bar hides only after
                    // the column has shrunk.
                    await Task.Delay(300);
                    topMenu.IsVisible = false;
                });
            }
        }

        public bool showingLeftMenu = false;
        public bool showingTopMenu = true;

        #endregion

        #region Close Hamburger Menu

        /// <summary>
        /// Unlike the animated path, this collapses column 1 at once and clears showingTopMenu.
        /// </summary>
        public void CloseHamburgerMenu(object sender, EventArgs e)
        {
            topMenu.IsVisible = false;
            CloseSideMenu(null, null);
            showingTopMenu = false;
            ColumnDefinitions[1].Width = 0;
        }

        #endregion
    }
}
