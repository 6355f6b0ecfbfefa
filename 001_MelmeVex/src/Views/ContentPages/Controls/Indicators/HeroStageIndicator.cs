/*
 * Draws a row of thin bars, one per item in ItemsSource, sized to the screen width minus
 * SizePadding. The bar at Position is fully white and the others are white at 40% opacity. Setting
 * ItemsSource reads the main display's size, calls SetLayout to size the grid and attach the
 * strip, then clears and rebuilds the bars; ResetLayout does the same for a width and position the
 * caller supplies. Changing Position swaps only the bars whose state must flip, found by the state
 * name in each container's ClassId. Every build or restyle is queued onto the main thread rather
 * than run inline.
 */
using System;
using System.Collections;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MelmeVex.Views.ContentPages.Controls.Indicators
{
    public class HeroStageIndicator : Grid
    {
        /// <summary>
        /// Two-way by default; nothing else in this class writes Position, so changes come from the
        /// binding or a caller. The handler runs on propertyChanging, before the new value is
        /// stored.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(propertyName: "Position",
                returnType: typeof(int),
                declaringType: typeof(HeroStageIndicator),
                defaultValue: default(int),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanging: PositionChanging);

        /// <summary>
        /// Defaults to an empty sequence, so Init and BuildIndicator can enumerate it before a
        /// source is bound.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(propertyName: "ItemsSource",
                returnType: typeof(IEnumerable),
                declaringType: typeof(HeroStageIndicator),
                defaultValue: Enumerable.Empty<object>(),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: ItemsChanged);

        /// <summary>
        /// BuildIndicator overwrites this with WidthRequest divided by the item count each time an
        /// indicator is built.
        /// </summary>
        public static readonly BindableProperty IndicatorWidthProperty =
            BindableProperty.Create(propertyName: "IndicatorWidth", returnType: typeof(double),
                declaringType: typeof(HeroStageIndicator),
                defaultValue: 0.0d,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: null);

        /// <summary>
        /// Sets each container's height; the bar inside is always 4 units tall.
        /// </summary>
        public static readonly BindableProperty IndicatorHeightProperty =
            BindableProperty.Create(propertyName: "IndicatorHeight", returnType: typeof(double),
                declaringType: typeof(HeroStageIndicator),
                defaultValue: 0.0d,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: null);

        private readonly StackLayout indicators;
        /// <summary>
        /// Subtracted from the screen width only when SetLayout runs, so it must be set before
        /// ItemsSource is assigned or ResetLayout is called to take effect.
        /// </summary>
        public double SizePadding { get; set; }

        /// <summary>
        /// The strip is only created here; it joins the grid on the first SetLayout call, so the
        /// control shows nothing until ItemsSource is set or ResetLayout runs.
        /// </summary>
        public HeroStageIndicator()
        {
            indicators = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
            };
        }

        public double IndicatorWidth
        {
            get => (double)GetValue(IndicatorWidthProperty);
            set => SetValue(IndicatorWidthProperty, value);
        }

        public double IndicatorHeight
        {
            get => (double)GetValue(IndicatorHeightProperty);
            set => SetValue(IndicatorHeightProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        private static void PositionChanging(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as HeroStageIndicator;
            // Passes newValue because, inside a propertyChanging callback, Position still returns
            // the old index.
            control.Init(Convert.ToInt32(newValue));
        }

        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as HeroStageIndicator;
            // Converts the main display's width from pixels to device-independent units; for
            // example, 1080 pixels at density 2.75 gives about 392.7.
            var widthRequest = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
            // Sizing comes before Clear and Init because BuildIndicator divides the WidthRequest
            // set here among the items.
            control.SetLayout(widthRequest);
            control.Clear();
            control.Init(control.Position);
        }

        public void SetLayout(double screenWidth)
        {
            // For example, a 392.7-wide screen with SizePadding 32 gives a request of 360.7 for
            // both the grid and the strip.
            WidthRequest = screenWidth - SizePadding;
            indicators.WidthRequest = WidthRequest;

            HorizontalOptions = LayoutOptions.Center;

            // The strip and its row are added once; later layouts only resize them.
            if (!Children.Contains(indicators))
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Children.Add(indicators);
            }
        }

        /// <summary>
        /// Lets a caller resize and rebuild using a width it measured itself and an explicit
        /// position, which need not match Position.
        /// </summary>
        public void ResetLayout(double screenWidth, int position)
        {
            SetLayout(screenWidth);
            Clear();
            Init(position);
        }

        private void Clear()
        {
            indicators.Children.Clear();
        }


        /// <summary>
        /// Runs its work on the main thread through BeginInvokeOnMainThread, so the bars change
        /// after this call returns. With bars present, each one is rebuilt only when its ClassId
        /// disagrees with position; with none, one container per item is created, with the one at
        /// position selected. A position outside the item range leaves every bar Unselected.
        /// </summary>
        private void Init(int position)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (indicators.Children.Count > 0)
                {
                    for (var i = 0; i < indicators.Children.Count; i++)
                    {
                        // Each child is a container from BuildIndicator; one built for an empty
                        // source has no ClassId and matches neither branch.
                        if (((StackLayout)indicators.Children[i]).ClassId == State.Selected.ToString() &&
                            i != position)
                        {
                            indicators.Children[i] = BuildIndicator(State.Unselected, i);
                        }
                        else if (((StackLayout)indicators.Children[i]).ClassId == State.Unselected.ToString() &&
                                 i == position)
                        {
                            indicators.Children[i] = BuildIndicator(State.Selected, i);
                        }
                    }
                }
                else
                {
                    // Reached after Clear, as from ItemsChanged or ResetLayout; an empty source
                    // adds nothing.
                    var enumerator = ItemsSource.GetEnumerator();
                    var count = 0;

                    while (enumerator.MoveNext())
                    {
                        StackLayout box;

                        if (position == count)
                        {
                            box = BuildIndicator(State.Selected, count);
                        }
                        else
                        {
                            box = BuildIndicator(State.Unselected, count);
                        }

                        indicators.Children.Add(box);

                        count++;
                    }
                }
            });
        }

        /// <summary>
        /// Counts the items again on each call, then splits WidthRequest evenly: 360 across 4 items
        /// gives 90 per container. The container carries the state in ClassId for Init and holds a
        /// 4-unit bar as its only child.
        /// </summary>
        private StackLayout BuildIndicator(State state, int position)
        {
            // Calculate the number of indicators needed

            var enumerator = ItemsSource.GetEnumerator();
            var itemCount = 0;

            while (enumerator.MoveNext()) // Loop through the source.
            {
                itemCount++;
            }

            // Guards the division; with no items, an empty StackLayout comes back without a
            // ClassId.
            if (itemCount > 0)
            {
                IndicatorWidth = WidthRequest / itemCount;

                var container = new StackLayout
                {
                    WidthRequest = IndicatorWidth,
                    HeightRequest = IndicatorHeight,
                    ClassId = state.ToString(),
                    Spacing = 0
                };

                // The starting margin of 11 on top is replaced in both cases below by 5 on the
                // left and right.
                var contentIndicator = new BoxView { WidthRequest = IndicatorWidth, HeightRequest = 4, Margin = new Thickness(0, 11, 0, 0), ClassId = state.ToString() };

                switch (state)
                {
                    case State.Selected:
                        contentIndicator.BackgroundColor = Color.White;
                        contentIndicator.Margin = new Thickness(5, 0, 5, 0);
                        break;
                    case State.Unselected:
                        // Unselected bars keep the same white color and are dimmed only through
                        // opacity.
                        contentIndicator.BackgroundColor = Color.White;
                        contentIndicator.Opacity = 0.4;
                        contentIndicator.Margin = new Thickness(5, 0, 5, 0);
                        break;
                    default:
                        // Only reached for a State value outside the two named ones, such as one
                        // cast from an integer.
                        throw new Exception("Invalid state selected");
                }

                contentIndicator.HorizontalOptions = LayoutOptions.Start;
                container.Children.Add(contentIndicator);

                return container;
            }

            return new StackLayout();
        }

        public enum State
        {
            Selected,
            Unselected
        }
    }
}
