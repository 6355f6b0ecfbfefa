using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SYMENIX;
using MelmeVex.Core;
using MelmeVex.Core.DataGeneratorService;
using MelmeVex.DataGeneratorService;
using MelmeVex.Helpers.Constants;
using MelmeVex.Resources;
using MelmeVex.VideoPlayers;
using SymeNix.AppServices;
using SymeNix.AppServices.Managers.Static;
using SymeNix.AppServices.Providers;
using SymeNix.AppServices.Providers.Interface;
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
    [XamlCompilation(XamlCompilationOptions.Compile)]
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
     
        public Menu()
        {
            // Controls are built first, because SetStaticTexts and FillBottomSideMenu dereference
            // the fields it assigns.
            InitializeComponent();
           
            SetStaticTexts();
            FillBottomSideMenu();
            

            // The interval is the configured top-menu animation length plus 20 ms, so the reset
            // runs just after the animation ends. System.Timers.Timer raises Elapsed on a
            // thread-pool thread.
            var timer = new System.Timers.Timer(AppSettingsDataGenerator.Instance.GetTopMenuAnimationLength()+20);
            timer.Elapsed += (sender, args) =>
            {
                // The timer is stopped first so the reset below runs once per start.
                timer.Stop();
             
                topMenu.IsVisible = false;
                topMenu.Opacity = 1;
               
                CloseSideMenu(null, null);
                CloseHamburgerMenu(null, null);
            };

            // On a tablet, the side menu container is kept visible with its tablet content hidden.
            // The items are moved from the phone list to the tablet list, so only the tablet list
            // holds them.
            if (TabletProvider.Current.IsTablet())
            {
                if (sideMenu != null)
                {
                    sideMenu.IsVisible = true;
                    sideContentTablet.IsVisible = false;
                    sideMenuTabletItems.ItemsSource = sideMenuItems.ItemsSource;
                    sideMenuItems.ItemsSource = null;
                }
            }
        }

        #region Layout

        /// <summary>
        /// This builds the whole control in code. Row 0 is the top bar, 50 high on a phone and 98
        /// on a tablet. Row 1 holds the side menu. Phone and tablet variants are both created and
        /// switched through IsVisible.
        /// </summary>
        private void InitializeComponent()
        {
            parentView = this;
            ColumnSpacing = 0;
            RowSpacing = 0;
            CompressedLayout.SetIsHeadless(this, true);
            RowDefinitions.Add(new RowDefinition { Height = ForIdiom<GridLength>(50, 98) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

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
                ItemTemplate = new DataTemplate(LoadSideMenuItemTemplate),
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
                ItemTemplate = new DataTemplate(LoadLanguageMenuItemTemplate),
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
                ItemTemplate = new DataTemplate(LoadSettingsMenuItemTemplate),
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
                ItemTemplate = new DataTemplate(LoadTabletSideMenuItemTemplate),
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
                ItemTemplate = new DataTemplate(LoadTabletSettingsMenuItemTemplate),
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
        /// OnIdiom converts implicitly to T, and the phone or tablet value is chosen from the
        /// current idiom at the moment of the call. Other idioms such as desktop yield default(T).
        /// </summary>
        private static T ForIdiom<T>(T phone, T tablet)
        {
            return new OnIdiom<T> { Phone = phone, Tablet = tablet };
        }

        /// <summary>
        /// Only Android and iOS are matched. Any other platform gets default(T), which is 0 for
        /// numbers, an empty Thickness, or null for references.
        /// </summary>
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

            return default(T);
        }

        /// <summary>
        /// The same style is used for the normal, selected and pressed states, so a tap leaves no
        /// background of its own. Highlighting is done only through view-model colors and fonts.
        /// </summary>
        private static ListViewItemStyle CreateItemStyle(bool transparentBorder)
        {
            var style = new ListViewItemStyle
            {
                TextCellTextColor = Color.White,
                BackgroundColor = Color.Transparent
            };
            if (transparentBorder)
            {
                style.BorderColor = Color.Transparent;
            }

            return style;
        }

        /// <summary>
        /// The key must exist in the application resources. A missing key throws
        /// KeyNotFoundException from the resource dictionary.
        /// </summary>
        private static Style GetStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }

        #endregion

        public void SetStaticTexts()
        {
            pageTitle.Text = String.Empty;
            goBackLabel.Text = AppResources.Back;
        }

        #region set language changeable

        /// <summary>
        /// The extended rule decides which generator builds the side items. Each list gets its own
        /// generated instance, built with two separate calls.
        /// </summary>
        public void ItemsSourceSideMenu()
        {
            var extendedLanguageSelection =
                AppSettingsDataGenerator.Instance.GetAppSettingsLaguageExtendedRule();

            if (extendedLanguageSelection)
            {
                sideMenuItems.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModelsExtended(
                    MenuDataGenerator.Instance.GetSideMenuItemViewData());
                sideMenuTabletItems.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModelsExtended(
                    MenuDataGenerator.Instance.GetSideMenuItemViewData());
            }
            else
            {
                sideMenuItems.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetSideMenuItemViewData());
                sideMenuTabletItems.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetSideMenuItemViewData());
            }
        }

        public void ItemsSourceTopMenu()
        {
            var extendedLanguageSelection =
                AppSettingsDataGenerator.Instance.GetAppSettingsLaguageExtendedRule();

            if (extendedLanguageSelection)
            {
                topMenuItemsList.ItemsSource = MenuDataGenerator.Instance.GetTopMenuListItemViewModelsExtended(
                    MenuDataGenerator.Instance.GetTopSideMenuItemViewData());
            }
            else
            {
                topMenuItemsList.ItemsSource = MenuDataGenerator.Instance.GetTopMenuListItemViewModels(MenuDataGenerator.Instance.GetTopSideMenuItemViewData());
            }
        }

        #endregion

        #region Side and Top Menu Population


        /// <summary>
        /// Each bottom list is cleared and refilled so that language or text changes are shown
        /// again. Phone and tablet lists get separate instances. The return value is always an
        /// empty list.
        /// </summary>
        public List<MenuModel> FillBottomSideMenu()
        {
            if (sideMenuItemsBottomLanguage.ItemsSource == null)
            {
                sideMenuItemsBottomLanguage.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetLanguageMenuItemsModel());
            }
            else
            {
                // Assigning null first forces the list to rebuild its items instead of keeping the
                // old bound source.
                sideMenuItemsBottomLanguage.ItemsSource = null;
                sideMenuItemsBottomLanguage.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetLanguageMenuItemsModel());
            }
            if (sideMenuItemsBottomSettings.ItemsSource == null)
            {
                sideMenuItemsBottomSettings.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetSettingsMenuItemsModel());
            }
            else
            {
                sideMenuItemsBottomSettings.ItemsSource = null;
                sideMenuItemsBottomSettings.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetSettingsMenuItemsModel());
            }
            if (sideMenuTabletItemsBottomLanguage.ItemsSource == null)
            {
                sideMenuTabletItemsBottomLanguage.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetLanguageMenuItemsModel());
            }
            else
            {
                sideMenuTabletItemsBottomLanguage.ItemsSource = null;
                sideMenuTabletItemsBottomLanguage.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetLanguageMenuItemsModel());
            }

            if (sideMenuTabletItemsBottomSettings.ItemsSource == null)
            {
                sideMenuTabletItemsBottomSettings.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetSettingsMenuItemsModel());
            }
            else
            {
                sideMenuTabletItemsBottomSettings.ItemsSource = null;
                sideMenuTabletItemsBottomSettings.ItemsSource = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetSettingsMenuItemsModel());
            }

            return new List<MenuModel>();
        }

        #endregion

        #region Menu Clicks

        /// <summary>
        /// The order is home navigation, then the list update for the home name, then closing the
        /// menu and hiding back.
        /// </summary>
        public void GoHome(object sender, EventArgs e)
        {
            GoBackToHome();
            ChangeMenuVisibility(AppSettingsConstants.GeneralConstants.HomeMenuName);
            CloseSideMenu(null, null);
            HideGoBack();
        }

        /// <summary>
        /// This handler is shared by the phone, tablet, language and settings lists. It acts only
        /// while the tablet side list has a selected item, whichever list raised the tap.
        /// </summary>
        public void SideMenuList_ItemTapped(object sender, ItemTapEventArgs args)
        {
            if (args.DataItem is MenuModel tappedMenuItem)
            {
                if (sideMenuTabletItems.SelectedItem != null)
                {
                    CloseSideMenu(null, null);
                    ChangeMenuVisibility(tappedMenuItem.DestinationPageName);
                    ShowGoBack();
                    SelectedSection(tappedMenuItem.DestinationPageName);
                }
            }
        }

        /// <summary>
        /// The order matters here. The highlight is applied to the current top list before
        /// ChangeSideOrHamburgerItemSource replaces that list's source.
        /// </summary>
        public void TopMenuList_ItemTapped(object sender, ItemTapEventArgs args)
        {
            if (args.DataItem is MenuModel tappedMenuItem)
            {
                if (topMenuItemsList.SelectedItem != null)
                {
                    ChangeMenuVisibility(tappedMenuItem.DestinationPageName);

                    HideGoBack();
                    SelectedSection(tappedMenuItem.DestinationPageName);

                    // The destination name is converted to a ContentPageType only to decide
                    // whether secondary data has to be loaded.
                    TriggerSecondaryFunction(GetDestinationPageName(tappedMenuItem.DestinationPageName));
                    ChangeSideOrHamburgerItemSource(tappedMenuItem.DestinationPageName);
                }
            }
        }

        /// <summary>
        /// For each list, the item whose DestinationPageName equals pageName becomes bold and
        /// BurlyWood, and every other item is reset to normal and white. The comparison is
        /// case-sensitive. If pageName matches no item, all items end up unhighlighted.
        /// </summary>
        public void SelectedSection(string pageName)
        {
            if (sideMenuItems.ItemsSource != null)
            {
                // Every item is cast to MenuViewModel, so the lists must hold only that type.
                foreach (MenuViewModel menuItem in sideMenuItems.ItemsSource)
                {
                    if (menuItem.DestinationPageName.Equals(pageName))
                    {
                        menuItem.FontAttributes = FontAttributes.Bold;
                        menuItem.TextColor = Color.BurlyWood;
                    }
                    else
                    {
                        menuItem.FontAttributes = FontAttributes.None;
                        menuItem.TextColor = Color.White;
                    }
                }
            }

            if (sideMenuTabletItems.ItemsSource != null)
            {
                foreach (MenuViewModel menuItem in sideMenuTabletItems.ItemsSource)
                {
                    if (menuItem.DestinationPageName.Equals(pageName))
                    {
                        menuItem.FontAttributes = FontAttributes.Bold;
                        menuItem.TextColor = Color.BurlyWood;
                    }
                    else
                    {
                        menuItem.FontAttributes = FontAttributes.None;
                        menuItem.TextColor = Color.White;
                    }
                }
            }

            // Top-list highlighting is skipped for these destinations. For the other destinations,
            // the top list must already have an ItemsSource, because foreach over null throws.
            if (!(pageName == AppSettingsConstants.InfotainmentConstants.Broadcasting
                  || pageName == AppSettingsConstants.InfotainmentConstants.Groups
                  || pageName == AppSettingsConstants.InfotainmentConstants.OwnGenerated
                  || pageName == AppSettingsConstants.InfotainmentConstants.SmartmFavorites
                  || pageName == AppSettingsConstants.InfotainmentConstants.SmartmFavoritesV2
                  || pageName == AppSettingsConstants.InfotainmentConstants.ChatContact
                  || pageName == AppSettingsConstants.InfotainmentConstants.CesBoxResentations
                  ))
            {
                foreach (MenuViewModel menuItem in topMenuItemsList.ItemsSource)
                {
                    if (menuItem.DestinationPageName.Equals(pageName))
                    {
                        menuItem.FontAttributes = FontAttributes.Bold;
                        menuItem.TextColor = Color.BurlyWood;
                    }
                    else
                    {
                        menuItem.FontAttributes = FontAttributes.None;
                        menuItem.TextColor = Color.White;
                    }
                }
            }
        }

        /// <summary>
        /// This rebuilds the top list and the hamburger list for a destination by copying the
        /// generated lists and removing entries by position. The side lists are cleared here and
        /// are not refilled by this method. The top list receives the trimmed side list, not a list
        /// of its own. Destinations not named in the switch use the default trim.
        /// </summary>
        private void ChangeSideOrHamburgerItemSource(string destination)
        {
            var extendedLanguageSelection = AppSettingsDataGenerator.Instance.GetAppSettingsLaguageExtendedRule();

            List<MenuViewModel> extendedSideMenuList;
            List<MenuViewModel> extendedHamburgerList;
            List<MenuViewModel> sideMenuItemsList;
            List<MenuViewModel> hamburgerMenuList;

            if (extendedLanguageSelection)
            {
                extendedSideMenuList = MenuDataGenerator.Instance.GetSideMenuListItemViewModelsExtended(MenuDataGenerator.Instance.GetSideMenuItemViewData());
                extendedHamburgerList = MenuDataGenerator.Instance.GetHamburgerMenuListItemViewModelsExtended(MenuDataGenerator.Instance.GetHamburgerMenuItemViewData());

                // All three lists are emptied before any trimmed list is assigned. Until the end
                // of this method, every list except the top list stays without items.
                sideMenuItems.ItemsSource = null;
                sideMenuTabletItems.ItemsSource = null;
                topMenuItemsList.ItemsSource = null;

                switch (destination)
                {
                    case AppSettingsConstants.InfotainmentConstants.Broadcasting:
                        {
                            // The items are copied into new lists so that the removals below do
                            // not alter the lists returned by the generator.
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            // Each RemoveAt shifts later items down one place, so three removals
                            // at index 1 drop the original items 1, 2 and 3. The side list must
                            // hold at least 4 items here, or RemoveAt throws
                            // ArgumentOutOfRangeException.
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            // The hamburger removals 1, 1, 0 drop the original items 1, 2 and 0,
                            // in that order. The list needs at least 3 items.
                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }
                        break;
                    case AppSettingsConstants.InfotainmentConstants.Groups:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            // Indices shift after each removal, so 1, 1, 2 drops the original
                            // items 1, 2 and 4, and the list needs at least 5. The same pattern is
                            // used by the default branch.
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            // Removals 1, 0, 0 drop the original items 1, 0 and 2. At least 3
                            // items are required.
                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.OwnGenerated:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            // Removals 1, 1, 3 drop the original items 1, 2 and 5, so the side
                            // list needs at least 6 items.
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(3);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.CesBoxResentations:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(3);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.SmartmFavorites:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            // Removals 1, 1, 1, 2 drop the original items 1, 2, 3 and 5. At least
                            // 6 items are required. The same sequence appears in SmartmFavoritesV2
                            // and ChatContact.
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            // Removals 1, 0, 0, 1 drop the original items 1, 0, 2 and 4. The
                            // hamburger list needs at least 5 items.
                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(1);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.SmartmFavoritesV2:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(1);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.ChatContact:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(1);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    default:
                        sideMenuItemsList = new List<MenuViewModel>();
                        hamburgerMenuList = new List<MenuViewModel>();

                        foreach (var item in extendedSideMenuList)
                            sideMenuItemsList.Add(item);

                        foreach (var item in extendedHamburgerList)
                            hamburgerMenuList.Add(item);

                        sideMenuItemsList.RemoveAt(1);
                        sideMenuItemsList.RemoveAt(1);
                        sideMenuItemsList.RemoveAt(2);

                        hamburgerMenuList.RemoveAt(1);
                        hamburgerMenuList.RemoveAt(0);
                        hamburgerMenuList.RemoveAt(0);

                        topMenuItemsList.ItemsSource = sideMenuItemsList;
                        break;
                }

            }
            else
            {
                extendedSideMenuList = MenuDataGenerator.Instance.GetSideMenuListItemViewModels(MenuDataGenerator.Instance.GetSideMenuItemViewData());
                extendedHamburgerList = MenuDataGenerator.Instance.GetHamburgerMenuListItemViewModels(MenuDataGenerator.Instance.GetHamburgerMenuItemViewData());

                sideMenuItems.ItemsSource = null;
                sideMenuTabletItems.ItemsSource = null;
                topMenuItemsList.ItemsSource = null;

                switch (destination)
                {
                    case AppSettingsConstants.InfotainmentConstants.Broadcasting:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            // This branch trims the same positions as the extended branch above.
                            // The positional removals assume both builders return lists in the
                            // same order.
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }
                        break;
                    case AppSettingsConstants.InfotainmentConstants.Groups:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.OwnGenerated:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(3);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.CesBoxResentations:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(3);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.SmartmFavorites:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(1);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.SmartmFavoritesV2:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(1);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    case AppSettingsConstants.InfotainmentConstants.ChatContact:
                        {
                            sideMenuItemsList = new List<MenuViewModel>();
                            hamburgerMenuList = new List<MenuViewModel>();

                            foreach (var item in extendedSideMenuList)
                                sideMenuItemsList.Add(item);

                            foreach (var item in extendedHamburgerList)
                                hamburgerMenuList.Add(item);

                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(1);
                            sideMenuItemsList.RemoveAt(2);

                            hamburgerMenuList.RemoveAt(1);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(0);
                            hamburgerMenuList.RemoveAt(1);

                            topMenuItemsList.ItemsSource = sideMenuItemsList;
                        }

                        break;
                    default:
                        sideMenuItemsList = new List<MenuViewModel>();
                        hamburgerMenuList = new List<MenuViewModel>();

                        foreach (var item in extendedSideMenuList)
                            sideMenuItemsList.Add(item);

                        foreach (var item in extendedHamburgerList)
                            hamburgerMenuList.Add(item);

                        sideMenuItemsList.RemoveAt(1);
                        sideMenuItemsList.RemoveAt(1);
                        sideMenuItemsList.RemoveAt(2);

                        hamburgerMenuList.RemoveAt(1);
                        hamburgerMenuList.RemoveAt(0);
                        hamburgerMenuList.RemoveAt(0);

                        topMenuItemsList.ItemsSource = sideMenuItemsList;
                        break;
                }
            }

            // Setting ItemsSource to null before reassigning it makes the list rebind, even when
            // an equal list is assigned again.
            if (hamburgerMenu != null
                && hamburgerMenuList != null)
            {
                hamburgerMenu.ItemsSource = null;
                hamburgerMenu.ItemsSource = hamburgerMenuList;
            }
        }

        /// <summary>
        /// SecondaryServices data is prepared only for that destination. Every other page type is
        /// ignored.
        /// </summary>
        private void TriggerSecondaryFunction(ContentPageType menuDestinationPageName)
        {
            if (menuDestinationPageName == ContentPageType.SecondaryServices)
            {
                SecondaryServicesMenuViewModel.Instance.SetSecondaryServicesData();
            }
        }

        #endregion



        #region Topmenu animation functions

        /// <summary>
        /// This animates the width of column 1 between 0 and 30 over 200 ms, with a 16 ms frame
        /// rate, and requires two column definitions on this grid. MainPage must be a
        /// NavigationPage, or the cast throws InvalidCastException.
        /// </summary>
        private void HandleFullscreenViewDisplay(bool isFullScreenView)
        {

            if (isFullScreenView)
            {
                var openAnimatedTopMenu =
                    new Animation(v => ColumnDefinitions[1].Width = new GridLength(v), 0,
                        30);
                NavigationPage openAnimationMenu = ((NavigationPage)(App.Current.MainPage));
                // Both directions use the same handle name, so a new call replaces a running
                // animation.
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
                    // The 300 ms wait outlasts the 200 ms collapse, so the bar is hidden only
                    // after the width reaches 0.
                    await Task.Delay(300);
                    topMenu.IsVisible = false;
                });
            }
        }

        public bool showingLeftMenu = false;
        public bool showingTopMenu = true;

        #endregion

        #region Open&Close Menu's

        /// <summary>
        /// The tablet content is shown with a 150 right margin while the menu is open. The
        /// constructor uses 43.5.
        /// </summary>
        public void OpenSideMenu(object sender, EventArgs e)
        {
            if (sideContentTablet.IsVisible)
            {
                sideContentTablet.IsVisible = false;
            }

            openSideMenu.IsVisible = false;
            closeSideMenu.IsVisible = true;
            pageTitle.IsVisible = false;
            rightSide.IsVisible = false;
            // Back is hidden while the menu is open. CloseSideMenu does not restore it.
            if (goBack.IsVisible)
            {
                goBack.IsVisible = false;
            }

            sideMenu.IsVisible = true;

            sideContentTablet.IsVisible = true;
            sideContentTablet.Margin = new Thickness(29, 80, 150, 0);
        }

        /// <summary>
        /// On a tablet the side menu container stays visible and only its content is hidden. On a
        /// phone the whole side menu is hidden. The sender and the event arguments are not used, so
        /// passing null is fine.
        /// </summary>
        public void CloseSideMenu(object sender, EventArgs e)
        {
            openSideMenu.IsVisible = true;
            closeSideMenu.IsVisible = false;
            pageTitle.IsVisible = true;
            rightSide.IsVisible = true;
            if (TabletProvider.Current.IsTablet())
            {
                sideMenu.IsVisible = true;
                sideContentTablet.IsVisible = false;
            }
            else
            {
                sideMenu.IsVisible = false;
                sideContentTablet.IsVisible = false;
            }
        }

        /// <summary>
        /// Only the back button is hidden here. The section highlight and the list sources are left
        /// unchanged.
        /// </summary>
        public void GoBack(object sender, EventArgs e)
        {
            goBack.IsVisible = false;
            GoBackToHome();
        }

        #endregion

        #region Close Hamburger Menu

        /// <summary>
        /// This collapses column 1 to 0 at once, without animation, and records that the top menu
        /// is no longer showing.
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
