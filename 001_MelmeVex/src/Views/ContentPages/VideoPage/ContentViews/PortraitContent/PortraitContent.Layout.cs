/*
 * Builds the portrait video screen in code: a player with an overlay of playback, favorites and
 * progress controls, then details and a recommendations strip, all inside a scroll view. A busy
 * indicator and a back menu sit above it. Phone and tablet get different controls, and bindings
 * read VideoItem, Recommendations, progress values and IsBusy from the binding context.
 */
using VelbeNo.Client.CustomControls;
using MediaManager;
using MediaManager.Video;
using System;
using Telerik.XamarinForms.DataControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelmeVex.Views.ContentPages.VideoPage.ContentViews.PortraitContent
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PortraitContent : ContentView
    {
        private PortraitContent portraitPage;
        private Grid parentContainer;
        private Grid contentContainer;
        private ScrollView scrollView;
        private MelmeVex.VideoPlayer.VideoView videoView;
        /// <summary>
        /// Starts hidden, so the overlay appears only when other code sets IsVisible.
        /// </summary>
        private Grid PlayerButtons;
        private ImageButton OpenFullScreenBtn;
        private ImageButton BackVideoButton;
        private ImageButton PauseVideoButton;
        private ImageButton PlayVideoButton;
        private ImageButton ForwardVideoButton;
        private ImageButton AddFavorites;
        private ImageButton RemoveFavorites;
        private StackLayout PlayerProgressPhone;
        private Grid PlayerProgressTablet;
        /// <summary>
        /// Starts hidden, like the overlay.
        /// </summary>
        private Grid details;
        private Label subtitle;
        private Label title;
        private Label videoDescription;
        /// <summary>
        /// Shown only on iOS; on Android, OnPlatform places the RadListView instead.
        /// </summary>
        private CollectionView recommendationsIOS;
        private MelmeVex.Views.ContentPages.Menu.Menu menu;

        private void InitializeComponent()
        {
            portraitPage = this;
            BackgroundColor = Color.Black;
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            parentContainer = new Grid { ColumnSpacing = 0, RowSpacing = 0 };

            contentContainer = new Grid
            {
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0, 50, 0, 0), Tablet = new Thickness(0, 98, 0, 0) }
            };

            scrollView = new ScrollView
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = ScrollOrientation.Vertical
            };

            var pageGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            pageGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new OnIdiom<GridLength>
                {
                    Phone = new OnPlatform<GridLength> { iOS = new GridLength(480), Android = GridLength.Star },
                    Tablet = new OnPlatform<GridLength> { iOS = GridLength.Star, Android = GridLength.Star }
                }
            });

            // Video player with its overlay controls
            var videoGrid = new Grid();
            videoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            videoView = new MelmeVex.VideoPlayer.VideoView();
            videoView.SetValue(MelmeVex.VideoPlayer.VideoView.VideoAspectProperty, VideoAspectMode.AspectFit);
            videoView.SetValue(MelmeVex.VideoPlayer.VideoView.AutoPlayProperty, true);
            videoView.SetValue(MelmeVex.VideoPlayer.VideoView.ShowControlsProperty, false);
            videoView.Margin = new Thickness(0);
            videoView.SetBinding(MelmeVex.VideoPlayer.VideoView.VideoPlaceholderProperty, new Binding("VideoItem.ThumbnailUrl"));
            var videoTap = new TapGestureRecognizer();
            videoTap.Tapped += TapGestureRecognizer_Tapped;
            videoView.GestureRecognizers.Add(videoTap);
            videoGrid.Children.Add(videoView);

            PlayerButtons = new Grid { IsVisible = false, Margin = new Thickness(0, 0, 0, 0) };

            OpenFullScreenBtn = new ImageButton
            {
                Source = "video_controls/video-resize-increase-large-2x.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 60,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new OnIdiom<Thickness> { Tablet = new Thickness(0, 42, 42, 0), Phone = new Thickness(0, 16, 16, 0) },
                IsVisible = new OnIdiom<bool> { Tablet = true, Phone = false }
            };
            OpenFullScreenBtn.Clicked += OpenFullScreen_Event;
            PlayerButtons.Children.Add(OpenFullScreenBtn);

            var centerControls = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical
            };

            var playbackControls = new StackLayout { Orientation = StackOrientation.Horizontal };

            BackVideoButton = new ImageButton
            {
                Source = "video_controls/back_inactive.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 60,
                HeightRequest = 60,
                IsVisible = new OnIdiom<bool> { Tablet = true, Phone = false }
            };
            BackVideoButton.Clicked += BackVideo_Event;
            playbackControls.Children.Add(BackVideoButton);

            PauseVideoButton = new ImageButton
            {
                IsVisible = true,
                Source = "video_controls/video_pause.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 94,
                HeightRequest = 94,
                Padding = new Thickness(10)
            };
            PauseVideoButton.Clicked += PauseVideo_Event;
            playbackControls.Children.Add(PauseVideoButton);

            PlayVideoButton = new ImageButton
            {
                IsVisible = false,
                Source = "video_controls/video-play.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 94,
                HeightRequest = 94,
                Padding = new Thickness(10)
            };
            PlayVideoButton.Clicked += PlayVideo_Event;
            playbackControls.Children.Add(PlayVideoButton);

            ForwardVideoButton = new ImageButton
            {
                Source = "video_controls/forward_inactive.png",
                BackgroundColor = Color.Transparent,
                WidthRequest = 60,
                HeightRequest = 60,
                IsVisible = new OnIdiom<bool> { Tablet = true, Phone = false }
            };
            ForwardVideoButton.Clicked += ForwardVideo_Event;
            playbackControls.Children.Add(ForwardVideoButton);

            centerControls.Children.Add(playbackControls);

            AddFavorites = new ImageButton { Source = "video_controls/favorites_inactive.png" };
            AddFavorites.Clicked += AddToFavorites;
            AddFavorites.SetBinding(ImageButton.CommandParameterProperty, new Binding("VideoItem"));
            AddFavorites.BackgroundColor = Color.Transparent;
            AddFavorites.WidthRequest = 74;
            AddFavorites.HeightRequest = 74;
            AddFavorites.IsVisible = false;
            var notFavoriteTrigger = new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("VideoItem.IsFavorite"),
                Value = "False"
            };
            notFavoriteTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.IsVisibleProperty,
                Value = (bool)new OnIdiom<bool> { Tablet = true, Phone = false }
            });
            AddFavorites.Triggers.Add(notFavoriteTrigger);
            centerControls.Children.Add(AddFavorites);

            RemoveFavorites = new ImageButton { Source = "video_controls/favorites_active.png" };
            RemoveFavorites.Clicked += RemoveFromFavorites;
            RemoveFavorites.SetBinding(ImageButton.CommandParameterProperty, new Binding("VideoItem"));
            RemoveFavorites.BackgroundColor = Color.Transparent;
            RemoveFavorites.Margin = new Thickness(0, 0, 0, 0);
            RemoveFavorites.WidthRequest = 74;
            RemoveFavorites.HeightRequest = 74;
            RemoveFavorites.IsVisible = false;
            var favoriteTrigger = new DataTrigger(typeof(ImageButton))
            {
                Binding = new Binding("VideoItem.IsFavorite"),
                Value = "True"
            };
            favoriteTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.IsVisibleProperty,
                Value = (bool)new OnIdiom<bool> { Tablet = true, Phone = false }
            });
            RemoveFavorites.Triggers.Add(favoriteTrigger);
            centerControls.Children.Add(RemoveFavorites);

            PlayerButtons.Children.Add(centerControls);

            // Progress bar for phones
            PlayerProgressPhone = new StackLayout
            {
                IsVisible = new OnIdiom<bool> { Tablet = false, Phone = true },
                VerticalOptions = LayoutOptions.EndAndExpand,
                HeightRequest = 50,
                Margin = new Thickness(0, 0, 0, 5)
            };

            var phoneTimeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 15
            };

            var phoneElapsedLabel = new Label();
            Grid.SetColumn(phoneElapsedLabel, 0);
            phoneElapsedLabel.SetBinding(Label.TextProperty, new Binding("TotalSeconds"));
            phoneElapsedLabel.FontSize = 12;
            phoneElapsedLabel.FontFamily = "ValviviaTypeNormal";
            phoneElapsedLabel.TextColor = Color.White;
            phoneElapsedLabel.LineHeight = 1;
            phoneElapsedLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            phoneTimeLayout.Children.Add(phoneElapsedLabel);

            var phoneSeparatorLabel = new Label
            {
                Text = "/",
                FontSize = 12,
                FontFamily = "ValviviaTypeNormal",
                TextColor = Color.White,
                LineHeight = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(phoneSeparatorLabel, 0);
            phoneTimeLayout.Children.Add(phoneSeparatorLabel);

            var phoneDurationLabel = new Label();
            Grid.SetColumn(phoneDurationLabel, 2);
            phoneDurationLabel.SetBinding(Label.TextProperty, new Binding("TotalDuration"));
            phoneDurationLabel.FontSize = 12;
            phoneDurationLabel.FontFamily = "ValviviaTypeNormal";
            phoneDurationLabel.TextColor = Color.White;
            phoneDurationLabel.LineHeight = 1.136;
            phoneDurationLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            phoneTimeLayout.Children.Add(phoneDurationLabel);

            PlayerProgressPhone.Children.Add(phoneTimeLayout);

            var phoneSlider = new Slider();
            phoneSlider.SetBinding(Slider.ValueProperty, new Binding("ProgressValue"));
            Grid.SetColumn(phoneSlider, 1);
            phoneSlider.SetDynamicResource(Slider.ThumbColorProperty, "ValviviaRedColor");
            phoneSlider.BackgroundColor = Color.Transparent;
            phoneSlider.SetDynamicResource(Slider.MinimumTrackColorProperty, "ValviviaRedColor");
            phoneSlider.Minimum = 0;
            phoneSlider.Margin = new Thickness(16, 0, 16, 15);
            phoneSlider.HeightRequest = 35;
            phoneSlider.DragCompleted += SliderSeek_Event;
            PlayerProgressPhone.Children.Add(phoneSlider);

            PlayerButtons.Children.Add(PlayerProgressPhone);

            // Progress bar for tablets
            PlayerProgressTablet = new Grid
            {
                IsVisible = new OnIdiom<bool> { Tablet = true, Phone = false },
                Margin = new Thickness(0, 0, 0, 42),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            PlayerProgressTablet.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            PlayerProgressTablet.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            PlayerProgressTablet.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            PlayerProgressTablet.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });

            var tabletElapsedLabel = new Label { Margin = new Thickness(42, 0, 0, 0) };
            Grid.SetColumn(tabletElapsedLabel, 0);
            tabletElapsedLabel.SetBinding(Label.TextProperty, new Binding("TotalSeconds"));
            tabletElapsedLabel.FontSize = 12;
            tabletElapsedLabel.FontFamily = "ValviviaTypeNormal";
            tabletElapsedLabel.TextColor = Color.White;
            tabletElapsedLabel.LineHeight = 1.136;
            tabletElapsedLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            PlayerProgressTablet.Children.Add(tabletElapsedLabel);

            var tabletSlider = new Slider();
            tabletSlider.SetBinding(Slider.ValueProperty, new Binding("ProgressValue"));
            Grid.SetColumn(tabletSlider, 1);
            tabletSlider.SetDynamicResource(Slider.ThumbColorProperty, "ValviviaRedColor");
            tabletSlider.BackgroundColor = Color.Transparent;
            tabletSlider.SetDynamicResource(Slider.MinimumTrackColorProperty, "ValviviaRedColor");
            tabletSlider.Minimum = 0;
            tabletSlider.Margin = new Thickness(9, 0, 9, 0);
            tabletSlider.DragCompleted += SliderSeek_Event;
            tabletSlider.HeightRequest = 10;
            PlayerProgressTablet.Children.Add(tabletSlider);

            var tabletDurationLabel = new Label { Margin = new Thickness(0, 0, 42, 0) };
            Grid.SetColumn(tabletDurationLabel, 2);
            tabletDurationLabel.SetBinding(Label.TextProperty, new Binding("TotalDuration"));
            tabletDurationLabel.FontSize = 12;
            tabletDurationLabel.FontFamily = "ValviviaTypeNormal";
            tabletDurationLabel.TextColor = Color.White;
            tabletDurationLabel.LineHeight = 1.136;
            tabletDurationLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            PlayerProgressTablet.Children.Add(tabletDurationLabel);

            PlayerButtons.Children.Add(PlayerProgressTablet);

            videoGrid.Children.Add(PlayerButtons);
            pageGrid.Children.Add(videoGrid);

            // Video details
            details = new Grid { IsVisible = false };
            Grid.SetRow(details, 1);

            var detailsGrid = new Grid
            {
                Padding = new OnIdiom<Thickness> { Tablet = new Thickness(34, 0, 34, 0), Phone = new Thickness(16, 0, 16, 0) }
            };
            Grid.SetRow(detailsGrid, 0);
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34.5) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            subtitle = new Label();
            Grid.SetRow(subtitle, 0);
            subtitle.SetBinding(Label.TextProperty, new Binding("VideoItem.Subtitle"));
            subtitle.TextColor = Color.White;
            subtitle.FontFamily = "ValviviaTypeWideBold";
            subtitle.MaxLines = 1;
            subtitle.LineBreakMode = LineBreakMode.TailTruncation;
            subtitle.FontSize = new OnIdiom<double> { Tablet = 15, Phone = 13 };
            subtitle.Padding = new OnIdiom<Thickness> { Tablet = new Thickness(0, 64, 0, 0), Phone = new Thickness(0, 24, 0, 0) };
            detailsGrid.Children.Add(subtitle);

            title = new Label();
            Grid.SetRow(title, 1);
            title.SetBinding(Label.TextProperty, new Binding("VideoItem.Title"));
            title.TextColor = Color.White;
            title.FontFamily = "ValviviaTypeExtendedNormal";
            title.MaxLines = 3;
            title.LineBreakMode = LineBreakMode.TailTruncation;
            title.FontSize = new OnIdiom<double> { Tablet = 40, Phone = 28 };
            title.Padding = new OnIdiom<Thickness> { Tablet = new Thickness(0, 15.5, 0, 0), Phone = new Thickness(0, 7.5, 0, 0) };
            detailsGrid.Children.Add(title);

            var infoGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Margin = new Thickness(0, 16.5, 0, 0)
            };
            Grid.SetRow(infoGrid, 2);
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var durationIcon = new Image
            {
                Source = "time-small-2x.png",
                Aspect = Aspect.AspectFill,
                WidthRequest = 18,
                HeightRequest = 18
            };
            Grid.SetColumn(durationIcon, 0);
            infoGrid.Children.Add(durationIcon);

            var durationLine = new BoxView
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                WidthRequest = 42,
                HeightRequest = 1,
                Margin = new Thickness(6, 0, 6, 0)
            };
            Grid.SetColumn(durationLine, 1);
            infoGrid.Children.Add(durationLine);

            var durationLabel = new Label();
            Grid.SetColumn(durationLabel, 2);
            durationLabel.SetBinding(Label.TextProperty, new Binding("VideoItem.Duration"));
            durationLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            durationLabel.FontSize = 14;
            durationLabel.Padding = new Thickness(0, 0, 0, 0);
            durationLabel.FontFamily = "ValviviaTypeNormal";
            infoGrid.Children.Add(durationLabel);

            var separatorLayout = new StackLayout();
            Grid.SetColumn(separatorLayout, 3);
            separatorLayout.Children.Add(new BoxView { HeightRequest = 20, WidthRequest = 1, Color = Color.White });
            infoGrid.Children.Add(separatorLayout);

            var secondSubtitleLabel = new Label();
            Grid.SetColumn(secondSubtitleLabel, 4);
            Grid.SetRow(secondSubtitleLabel, 0);
            secondSubtitleLabel.SetBinding(Label.TextProperty, new Binding("VideoItem.Subtitle2"));
            secondSubtitleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            secondSubtitleLabel.FontSize = 14;
            secondSubtitleLabel.Padding = new Thickness(8, 0, 0, 0);
            secondSubtitleLabel.FontFamily = "ValviviaTypeNormal";
            infoGrid.Children.Add(secondSubtitleLabel);

            detailsGrid.Children.Add(infoGrid);

            videoDescription = new Label();
            Grid.SetRow(videoDescription, 3);
            videoDescription.SetBinding(Label.TextProperty, new Binding("VideoItem.Description"));
            videoDescription.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            videoDescription.Padding = new Thickness(0, 24.5, 0, 0);
            videoDescription.FontFamily = "ValviviaTypeExtendedNormal";
            videoDescription.MaxLines = 7;
            videoDescription.LineBreakMode = LineBreakMode.TailTruncation;
            videoDescription.FontSize = new OnIdiom<double> { Tablet = 18, Phone = 16 };
            detailsGrid.Children.Add(videoDescription);

            details.Children.Add(detailsGrid);
            pageGrid.Children.Add(details);

            // Recommendations
            var recommendationsLayout = new StackLayout();
            Grid.SetRow(recommendationsLayout, 2);
            recommendationsLayout.Margin = new OnIdiom<Thickness> { Phone = new Thickness(10, 150, 0, 50), Tablet = new Thickness(40, 200, 0, 50) };

            var channelLabel = new Label();
            channelLabel.SetBinding(Label.TextProperty, new Binding("VideoItem.ChannelId"));
            channelLabel.TextColor = Color.White;
            channelLabel.Style = (Style)Application.Current.Resources["channelTitleStyle"];
            recommendationsLayout.Children.Add(channelLabel);

            recommendationsIOS = new CollectionView
            {
                HeightRequest = new OnIdiom<double> { Phone = 240, Tablet = 330 },
                IsVisible = true
            };
            recommendationsIOS.BindingContextChanged += recommendationsIOS_BindingContextChanged;
            recommendationsIOS.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { HorizontalItemSpacing = 10 };
            recommendationsIOS.ItemTemplate = new DataTemplate(new RecommendationTemplateIOS().LoadDataTemplate);

            var recommendationsAndroid = new RadListView();
            recommendationsAndroid.SetBinding(RadListView.ItemsSourceProperty, new Binding("Recommendations"));
            recommendationsAndroid.HeightRequest = new OnIdiom<double> { Phone = 240, Tablet = 330 };
            recommendationsAndroid.SetValue(RadListView.IsLoadOnDemandEnabledProperty, true);
            recommendationsAndroid.SetValue(RadListView.LoadOnDemandModeProperty, Telerik.XamarinForms.Common.LoadOnDemandMode.Automatic);
            recommendationsAndroid.SelectionChanged += OpenVideoItem;
            recommendationsAndroid.SetValue(RadListView.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Never);
            recommendationsAndroid.SetValue(RadListView.ItemTemplateProperty, new DataTemplate(LoadDataTemplate));
            var recommendationsLinearLayout = new Telerik.XamarinForms.DataControls.ListView.ListViewLinearLayout();
            recommendationsLinearLayout.SetValue(Telerik.XamarinForms.DataControls.ListView.ListViewLayoutBase.OrientationProperty, Telerik.XamarinForms.Common.Orientation.Horizontal);
            recommendationsLinearLayout.SetValue(Telerik.XamarinForms.DataControls.ListView.ListViewLayoutBase.HorizontalItemSpacingProperty, 10d);
            recommendationsAndroid.SetValue(RadListView.LayoutDefinitionProperty, recommendationsLinearLayout);

            recommendationsLayout.Children.Add(new OnPlatform<View> { iOS = recommendationsIOS, Android = recommendationsAndroid });
            pageGrid.Children.Add(recommendationsLayout);

            scrollView.Content = pageGrid;
            contentContainer.Children.Add(scrollView);

            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            busyIndicator.Color = (Color)AppResource("WhiteColor");
            busyIndicator.Scale = 1;
            busyIndicator.VerticalOptions = LayoutOptions.Center;
            busyIndicator.HorizontalOptions = LayoutOptions.Center;
            contentContainer.Children.Add(busyIndicator);

            parentContainer.Children.Add(contentContainer);

            menu = new MelmeVex.Views.ContentPages.Menu.Menu();
            menu.SetValue(MelmeVex.Views.ContentPages.Menu.Menu.NavigationButtonProperty, MelmeVex.Views.ContentPages.Menu.Menu.NavigationButtonEnum.GoBack);
            menu.SetBinding(MelmeVex.Views.ContentPages.Menu.Menu.TitleProperty, new Binding("Page.Title"));
            menu.BackgroundColor = Color.Transparent;
            parentContainer.Children.Add(menu);

            Content = parentContainer;
        }
    }
}
