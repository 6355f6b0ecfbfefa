// Stand-in for Telerik UI for Xamarin (RadSlideView): a Grid holding one slide per item of
// ItemsSource, all in the same cell (a ContentView, BindingContext = item, holding the ItemTemplate's view); only the slide
// at SelectedIndex is visible. Setting SelectedIndex moves to that slide: SlidingToIndex, then the
// slide changes, then SlidedToIndex, both sent by the presenter; RadSlideView.Swipe is the user's swipe. Taps go to the slides' own gesture
// recognizers, so the slide view has no item tap of its own.
using System;
using System.Collections;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Primitives.SlideView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    public class RadSlideViewPresenter : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadSlideViewPresenter), null,
                propertyChanged: (b, o, n) => ((RadSlideViewPresenter)b).realized.SetSource((IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadSlideViewPresenter), null,
                propertyChanged: (b, o, n) => ((RadSlideViewPresenter)b).realized.Reset());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadSlideViewPresenter), -1,
                coerceValue: (b, v) => ((RadSlideViewPresenter)b).CoerceIndex((int)v),
                propertyChanged: (b, o, n) => ((RadSlideViewPresenter)b).ShowSlide((int)n));

        private readonly RealizedItems realized;
        private int lastIndex = -1;

        public RadSlideViewPresenter()
        {
            realized = new RealizedItems(this, item => new ContentView
            {
                BindingContext = item,
                IsVisible = false,
                Content = RealizedItems.CreateItemView(ItemTemplate, item, this)
            });
            realized.Changed += (s, e) =>
            {
                var count = realized.Items.Count;
                var index = count == 0 ? -1 : Math.Min(Math.Max(SelectedIndex, 0), count - 1);
                lastIndex = index;
                SetValue(SelectedIndexProperty, index);
                UpdateVisibility();
            };
        }

        public event EventHandler<SlideViewSlidingToIndexEventArgs> SlidingToIndex;

        public event EventHandler<SlideViewSlidedToIndexEventArgs> SlidedToIndex;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>The shown slide; -1 while there are none. Setting it moves to that slide.</summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        internal virtual bool WrapsAround => false;

        private int CoerceIndex(int index)
        {
            var count = realized?.Items.Count ?? 0;
            if (count == 0)
            {
                return -1;
            }

            if (WrapsAround)
            {
                return ((index % count) + count) % count;
            }

            return Math.Min(Math.Max(index, 0), count - 1);
        }

        private void ShowSlide(int index)
        {
            if (index == lastIndex)
            {
                return;
            }

            lastIndex = index;
            SlidingToIndex?.Invoke(this, new SlideViewSlidingToIndexEventArgs(index));
            UpdateVisibility();
            SlidedToIndex?.Invoke(this, new SlideViewSlidedToIndexEventArgs(index));
        }

        private void UpdateVisibility()
        {
            for (var i = 0; i < realized.Items.Count; i++)
            {
                realized.ViewAt(i).IsVisible = i == SelectedIndex;
            }
        }
    }

    public class RadSlideView : RadSlideViewPresenter
    {
        public static readonly BindableProperty ShowButtonsProperty =
            BindableProperty.Create(nameof(ShowButtons), typeof(bool), typeof(RadSlideView), true);

        public static readonly BindableProperty ShowIndicatorsProperty =
            BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(RadSlideView), true);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Common.Orientation), typeof(RadSlideView), Common.Orientation.Horizontal);

        public static readonly BindableProperty IsInfiniteScrollingEnabledProperty =
            BindableProperty.Create(nameof(IsInfiniteScrollingEnabled), typeof(bool), typeof(RadSlideView), true);

        public static readonly BindableProperty IsSwipingEnabledProperty =
            BindableProperty.Create(nameof(IsSwipingEnabled), typeof(bool), typeof(RadSlideView), true);

        public bool ShowButtons
        {
            get => (bool)GetValue(ShowButtonsProperty);
            set => SetValue(ShowButtonsProperty, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public Common.Orientation Orientation
        {
            get => (Common.Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>When true, swiping past the last slide shows the first again (and back).</summary>
        public bool IsInfiniteScrollingEnabled
        {
            get => (bool)GetValue(IsInfiniteScrollingEnabledProperty);
            set => SetValue(IsInfiniteScrollingEnabledProperty, value);
        }

        public bool IsSwipingEnabled
        {
            get => (bool)GetValue(IsSwipingEnabledProperty);
            set => SetValue(IsSwipingEnabledProperty, value);
        }

        internal override bool WrapsAround => IsInfiniteScrollingEnabled;

        /// <summary>
        /// The user's swipe: to the next slide, or the previous one; past the ends only with infinite
        /// scrolling. False when the slide view doesn't move.
        /// </summary>
        public bool Swipe(bool toNext)
        {
            var before = SelectedIndex;
            if (IsSwipingEnabled)
            {
                SelectedIndex = before + (toNext ? 1 : -1);
            }

            return SelectedIndex != before;
        }
    }
}
