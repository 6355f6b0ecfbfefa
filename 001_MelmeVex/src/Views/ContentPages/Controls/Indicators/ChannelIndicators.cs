/*
 * Draws a row of bars inside a single-row grid, one bar per item in ItemsSource. The bar at
 * Position is white and all others are gray. Setting ItemsSource clears the row and builds it
 * again. Changing Position only swaps the bars whose state has to flip, which are found through
 * the state name stored in each bar's ClassId. Tapping a bar writes its index to Position, which
 * goes back to the bound source because that property binds two-way by default.
 */
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace MelmeVex.Views.ContentPages.Controls.Indicators
{
    public class ChannelIndicators : Grid
    {
        /// <summary>
        /// Two-way by default, so a tap on a bar, which sets Position, flows back to the bound
        /// source. The handler runs on propertyChanging, before the new value is stored.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(propertyName: "Position",
                returnType: typeof(int),
                declaringType: typeof(ChannelIndicators),
                defaultValue: default(int),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanging: PositionChanging);

        /// <summary>
        /// Defaults to an empty sequence rather than null, so Init and BuildBox have something to
        /// enumerate before a source is bound.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(propertyName: "ItemsSource",
                returnType: typeof(IEnumerable),
                declaringType: typeof(ChannelIndicators),
                defaultValue: Enumerable.Empty<object>(),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: ItemsChanged);

        /// <summary>
        /// BuildBox recomputes this as WidthRequest divided by the item count whenever a bar is
        /// built, so a value set from outside lasts only until the next build.
        /// </summary>
        public static readonly BindableProperty IndicatorWidthProperty =
            BindableProperty.Create(propertyName: "IndicatorWidth", returnType: typeof(double),
                declaringType: typeof(ChannelIndicators),
                defaultValue: 0.0d,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: null);

        /// <summary>
        /// Copied into each new bar's HeightRequest; changing it later does not resize bars already
        /// built.
        /// </summary>
        public static readonly BindableProperty IndicatorHeightProperty =
            BindableProperty.Create(propertyName: "IndicatorHeight", returnType: typeof(double),
                declaringType: typeof(ChannelIndicators),
                defaultValue: 0.0d,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: null);

        /// <summary>
        /// Horizontal strip holding one BoxView per item; Init reads each child's ClassId to learn
        /// its current state.
        /// </summary>
        private readonly StackLayout indicators;

        public ChannelIndicators()
        {
            indicators = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
            };
            // Reads the grid's WidthRequest as it stands while the constructor runs; later changes
            // to it are not copied to the strip.
            indicators.WidthRequest = WidthRequest;

            HorizontalOptions = LayoutOptions.Center;

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


            Children.Add(indicators);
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

        private void Clear()
        {
            indicators.Children.Clear();
        }

        private static void PositionChanging(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ChannelIndicators;
            // Passes newValue because, inside a propertyChanging callback, Position still returns
            // the old index.
            control.Init(Convert.ToInt32(newValue));
        }

        /// <summary>
        /// Rebuilds every bar and highlights the one at Position, which is left unchanged.
        /// </summary>
        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ChannelIndicators;
            control.Clear();
            control.Init(control.Position);
        }

        /// <summary>
        /// With bars present, walks them and rebuilds only the ones whose state must flip; with
        /// none, creates one bar per item. For example, with three bars and Position moving from 0
        /// to 2, bar 0 (Selected, index not 2) becomes Unselected, bar 2 becomes Selected, and bar
        /// 1 is left alone. A position outside 0 to count-1 leaves every bar Unselected.
        /// </summary>
        private void Init(int position)
        {
            if (indicators.Children.Count > 0)
            {
                for (var i = 0; i < indicators.Children.Count; i++)
                {
                    if (((BoxView)indicators.Children[i]).ClassId == State.Selected.ToString() && i != position)
                    {
                        indicators.Children[i] = BuildBox(State.Unselected, i);
                    }
                    else if (((BoxView)indicators.Children[i]).ClassId == State.Unselected.ToString() && i == position)
                    {
                        indicators.Children[i] = BuildBox(State.Selected, i);
                    }
                }
            }
            else
            {
                // Only reached when the strip is empty, for example right after ItemsChanged
                // called Clear; an empty source adds no bars.
                var enumerator = ItemsSource.GetEnumerator();
                var count = 0;

                while (enumerator.MoveNext())
                {
                    BoxView box;

                    if (position == count)
                    {
                        box = BuildBox(State.Selected, count);
                    }
                    else
                    {
                        box = BuildBox(State.Unselected, count);
                    }

                    indicators.Children.Add(box);

                    count++;
                }
            }
        }

        /// <summary>
        /// Counts the items again on each call, then splits WidthRequest evenly: 300 across 3 items
        /// gives 100 per bar. The state picks the color and is stored in ClassId so Init can tell
        /// the bars apart later.
        /// </summary>
        private BoxView BuildBox(State state, int position)
        {
            // Calculate the number of indicators needed

            var enumerator = ItemsSource.GetEnumerator();
            var itemCount = 0;

            while (enumerator.MoveNext()) // Loop through the source.
            {
                itemCount++;
            }

            IndicatorWidth = WidthRequest / itemCount;

            var indicator = new BoxView { WidthRequest = IndicatorWidth, HeightRequest = IndicatorHeight, ClassId = state.ToString() };
            switch (state)
            {
                case State.Selected:
                    indicator.BackgroundColor = Color.White;
                    break;
                case State.Unselected:
                    indicator.BackgroundColor = Color.Gray;
                    break;
                default:
                    // Only reached for a State value outside the two named ones, such as one cast
                    // from an integer.
                    throw new Exception("Invalid state selected");
            }
            // The lambda captures this bar's index; a tap sets Position, which runs
            // PositionChanging and restyles the row.
            indicator.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => { Position = position; })
            });
            indicator.HorizontalOptions = LayoutOptions.Start;
            return indicator;
        }

        public enum State
        {
            Selected,
            Unselected
        }
    }
}
