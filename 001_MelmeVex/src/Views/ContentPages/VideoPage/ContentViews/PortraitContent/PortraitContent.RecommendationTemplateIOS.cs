/*
 * Builds one recommendation tile entirely in code and returns its root grid as an object. The grid
 * has a single cell, and every child goes into row 0, so the children are layered in the order
 * they are added: the bound thumbnail, then a dimming overlay, then a text column. The tile's
 * size, margins and visibility switch between phone and tablet values through OnIdiom. The text,
 * image and duration values come from bindings to ThumbnailUrl, Subtitle, Subtitle2, Title and
 * DurationText on whatever BindingContext the tile receives.
 */
using VelbeNo.Client.CustomControls;
using Xamarin.Forms;

namespace MelmeVex.Views.ContentPages.VideoPage.ContentViews.PortraitContent
{
    public partial class PortraitContent : ContentView
    {
        private sealed partial class RecommendationTemplateIOS
        {
            internal object LoadDataTemplate()
            {
                // The fixed phone and tablet sizes (160x240 and 220x330) are repeated on the row,
                // the column, the image, the overlay and the text layout, so changing one size
                // means updating all of them.
                var rootGrid = new Grid
                {
                    HeightRequest = new OnIdiom<double> { Phone = 240d, Tablet = 330d },
                    WidthRequest = new OnIdiom<double> { Phone = 160d, Tablet = 220d }
                };
                rootGrid.RowDefinitions.Add(new RowDefinition
                {
                    Height = new OnIdiom<GridLength> { Phone = new GridLength(240d), Tablet = new GridLength(330d) }
                });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new OnIdiom<GridLength> { Phone = new GridLength(160d), Tablet = new GridLength(220d) }
                });

                var thumbnailImage = new ImageControllerImage
                {
                    Aspect = Aspect.AspectFill,
                    ImageHeight = new OnIdiom<int?> { Phone = 240, Tablet = 330 },
                    ImageWidth = new OnIdiom<int?> { Phone = 160, Tablet = 220 },
                    IsVisible = true
                };
                Grid.SetRow(thumbnailImage, 0);
                // The URL is bound by path, so it resolves against the tile's BindingContext and
                // not against this class.
                thumbnailImage.SetBinding(ImageControllerImage.UrlProperty, "ThumbnailUrl");
                // As a dynamic resource, the placeholder background follows whichever
                // PlaceholderColor resource is in scope and updates if that resource changes.
                thumbnailImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "PlaceholderColor");
                rootGrid.Children.Add(thumbnailImage);

                // This is added after the image and shares its cell, so it is drawn over it; a
                // black background at 0.3 opacity darkens the thumbnail beneath the text.
                var overlayLayout = new StackLayout
                {
                    HeightRequest = new OnIdiom<double> { Phone = 240d, Tablet = 330d },
                    WidthRequest = new OnIdiom<double> { Phone = 160d, Tablet = 220d },
                    Opacity = 0.3
                };
                overlayLayout.SetDynamicResource(VisualElement.BackgroundColorProperty, "BlackColor");
                Grid.SetRow(overlayLayout, 0);
                rootGrid.Children.Add(overlayLayout);

                var textLayout = new StackLayout
                {
                    Margin = new OnIdiom<Thickness> { Phone = new Thickness(8d, 8d, 8d, 8d), Tablet = new Thickness(14d, 12d, 23d, 0d) },
                    WidthRequest = new OnIdiom<double> { Phone = 160d, Tablet = 220d },
                    HeightRequest = new OnIdiom<double> { Phone = 240d, Tablet = 330d },
                    Spacing = 0d
                };
                Grid.SetRow(textLayout, 0);

                var subtitleLabel = new Label
                {
                    CharacterSpacing = new OnIdiom<double> { Tablet = 0.12 }
                };
                subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");
                subtitleLabel.SetDynamicResource(VisualElement.StyleProperty, "channelItemSubtitleStyle");
                textLayout.Children.Add(subtitleLabel);

                var dateLabel = new Label
                {
                    CharacterSpacing = new OnIdiom<double> { Tablet = 0.18 },
                    Margin = new OnIdiom<Thickness> { Phone = new Thickness(0d, 136d, 0d, 0d), Tablet = new Thickness(0d, 172d, 0d, 0d) }
                };
                dateLabel.SetBinding(Label.TextProperty, "Subtitle2");
                dateLabel.SetDynamicResource(VisualElement.StyleProperty, "channelItemDateStyle");
                textLayout.Children.Add(dateLabel);

                var titleLabel = new Label
                {
                    Margin = new OnIdiom<Thickness> { Phone = new Thickness(0d, 8d, 0d, 0d), Tablet = new Thickness(0d, 5d, 0d, 0d) }
                };
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "channelItemTitleStyle");
                textLayout.Children.Add(titleLabel);

                var durationLayout = new FlexLayout
                {
                    IsVisible = new OnIdiom<bool> { Phone = false, Tablet = true },
                    Margin = new Thickness(0d, 10d, 0d, 0d)
                };

                var clockImage = new Image
                {
                    Source = "time-small-2x.png",
                    WidthRequest = 16d,
                    HeightRequest = 16d
                };
                durationLayout.Children.Add(clockImage);

                // This 36x1 white box draws a short horizontal line between the clock icon and the
                // duration text.
                var separatorLine = new BoxView
                {
                    Margin = new Thickness(6d, 7d, 6d, 0d),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BackgroundColor = Color.White,
                    WidthRequest = 36d,
                    HeightRequest = 1d
                };
                durationLayout.Children.Add(separatorLine);

                var durationLabel = new Label();
                durationLabel.SetBinding(Label.TextProperty, "DurationText");
                // The duration reuses the date style so both lines look alike.
                durationLabel.SetDynamicResource(VisualElement.StyleProperty, "channelItemDateStyle");
                durationLayout.Children.Add(durationLabel);

                textLayout.Children.Add(durationLayout);
                // The text layout is added last, so it sits above both the thumbnail and the
                // overlay.
                rootGrid.Children.Add(textLayout);
                return rootGrid;
            }
        }
    }
}
