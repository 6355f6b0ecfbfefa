// Stand-in for Telerik UI for Xamarin (RadListView): a StackLayout whose Children are the item views,
// one per item of ItemsSource, made from ItemTemplate (a ListViewTemplateCell gives up its View) with
// BindingContext = item. LayoutDefinition sets the stacking direction and spacing. TapItem does what a
// user's tap on an item does; a headless host calls it for taps inside an item view.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView), null,
                propertyChanged: (b, o, n) => ((RadListView)b).realized.SetSource((IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RadListView), null,
                propertyChanged: (b, o, n) => ((RadListView)b).realized.Reset());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadListView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((RadListView)b).OnSelectedItemChanged(o, n));

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(RadListView), SelectionMode.Single);

        public static readonly BindableProperty LayoutDefinitionProperty =
            BindableProperty.Create(nameof(LayoutDefinition), typeof(ListViewLayoutBase), typeof(RadListView), null,
                propertyChanged: (b, o, n) => ((RadListView)b).OnLayoutDefinitionChanged((ListViewLayoutBase)o, (ListViewLayoutBase)n));

        /// <summary>
        /// ItemStyle, SelectedItemStyle and PressedItemStyle are only stored here, while the
        /// library colors the item views with them.
        /// </summary>
        public static readonly BindableProperty ItemStyleProperty =
            BindableProperty.Create(nameof(ItemStyle), typeof(ListViewItemStyle), typeof(RadListView), null);

        public static readonly BindableProperty SelectedItemStyleProperty =
            BindableProperty.Create(nameof(SelectedItemStyle), typeof(ListViewItemStyle), typeof(RadListView), null);

        public static readonly BindableProperty PressedItemStyleProperty =
            BindableProperty.Create(nameof(PressedItemStyle), typeof(ListViewItemStyle), typeof(RadListView), null);

        /// <summary>
        /// This is stored only, and this stub never asks for more items, while the library loads
        /// further items on demand when it is enabled.
        /// </summary>
        public static readonly BindableProperty IsLoadOnDemandEnabledProperty =
            BindableProperty.Create(nameof(IsLoadOnDemandEnabled), typeof(bool), typeof(RadListView), false);

        public static readonly BindableProperty LoadOnDemandModeProperty =
            BindableProperty.Create(nameof(LoadOnDemandMode), typeof(LoadOnDemandMode), typeof(RadListView), LoadOnDemandMode.Automatic);

        /// <summary>
        /// This is stored only. A StackLayout does not scroll, so there is no scroll bar to show or
        /// hide.
        /// </summary>
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty =
            BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(RadListView), ScrollBarVisibility.Default);

        private readonly RealizedItems realized;

        public RadListView()
        {
            Spacing = 0;
            // Every item gets its view at once, with no virtualization, unlike the library's list,
            // which realizes only the items in view.
            realized = new RealizedItems(this, item => RealizedItems.CreateItemView(ItemTemplate, item, this));
            Commands = new ObservableCollection<ListViewUserCommand>();
            Commands.CollectionChanged += (s, e) =>
            {
                foreach (var command in Commands)
                {
                    SetInheritedBindingContext(command, BindingContext);
                }
            };
        }

        public event EventHandler<ItemTapEventArgs> ItemTapped;

        public event EventHandler<NotifyCollectionChangedEventArgs> SelectionChanged;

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

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public ListViewLayoutBase LayoutDefinition
        {
            get => (ListViewLayoutBase)GetValue(LayoutDefinitionProperty);
            set => SetValue(LayoutDefinitionProperty, value);
        }

        public ListViewItemStyle ItemStyle
        {
            get => (ListViewItemStyle)GetValue(ItemStyleProperty);
            set => SetValue(ItemStyleProperty, value);
        }

        public ListViewItemStyle SelectedItemStyle
        {
            get => (ListViewItemStyle)GetValue(SelectedItemStyleProperty);
            set => SetValue(SelectedItemStyleProperty, value);
        }

        public ListViewItemStyle PressedItemStyle
        {
            get => (ListViewItemStyle)GetValue(PressedItemStyleProperty);
            set => SetValue(PressedItemStyleProperty, value);
        }

        public bool IsLoadOnDemandEnabled
        {
            get => (bool)GetValue(IsLoadOnDemandEnabledProperty);
            set => SetValue(IsLoadOnDemandEnabledProperty, value);
        }

        public LoadOnDemandMode LoadOnDemandMode
        {
            get => (LoadOnDemandMode)GetValue(LoadOnDemandModeProperty);
            set => SetValue(LoadOnDemandModeProperty, value);
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }

        /// <summary>User commands; their bindings resolve against the list's BindingContext.</summary>
        public ObservableCollection<ListViewUserCommand> Commands { get; }

        /// <summary>
        /// A user's tap on an item (the data item, or its item view or any element inside that):
        /// ItemTapped, then, unless SelectionMode is None, the item becomes SelectedItem
        /// (SelectionChanged). Nothing happens while the list is disabled.
        /// </summary>
        public void TapItem(object item)
        {
            item = realized.Resolve(item);
            if (!IsEnabled)
            {
                return;
            }

            ItemTapped?.Invoke(this, new ItemTapEventArgs(item));
            // Any mode but None, Multiple included, replaces SelectedItem, so at most one item is
            // selected; in the library, Multiple adds each tapped item to a selection of several.
            if (SelectionMode != SelectionMode.None)
            {
                SelectedItem = item;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var command in Commands)
            {
                SetInheritedBindingContext(command, BindingContext);
            }
        }

        private void OnSelectedItemChanged(object oldItem, object newItem)
        {
            NotifyCollectionChangedEventArgs args;
            if (oldItem != null && newItem != null)
            {
                args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, 0);
            }
            else if (newItem != null)
            {
                args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, 0);
            }
            else
            {
                args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItem, 0);
            }

            SelectionChanged?.Invoke(this, args);
        }

        private void OnLayoutDefinitionChanged(ListViewLayoutBase oldLayout, ListViewLayoutBase newLayout)
        {
            if (oldLayout != null)
            {
                oldLayout.PropertyChanged -= OnLayoutPropertyChanged;
            }

            if (newLayout != null)
            {
                newLayout.PropertyChanged += OnLayoutPropertyChanged;
            }

            ApplyLayout();
        }

        private void OnLayoutPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => ApplyLayout();

        private void ApplyLayout()
        {
            var layout = LayoutDefinition;
            var horizontal = layout != null && layout.Orientation == Common.Orientation.Horizontal;
            Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            Spacing = horizontal ? layout.HorizontalItemSpacing : 0;
        }
    }
}
