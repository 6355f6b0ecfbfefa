// Stand-in for Telerik UI for Xamarin (RadDataGrid): a vertical StackLayout with one row view per item
// of ItemsSource, BindingContext = item. A row is the CellContentTemplate content of the single
// template column, or a horizontal StackLayout of the cells when there are several columns; with no
// columns, the item's text. No headers, sorting, grouping or filtering UI.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataGrid
{
    public enum DataGridUserGroupMode
    {
        Enabled,
        Disabled
    }

    public enum DataGridUserFilterMode
    {
        Enabled,
        Disabled
    }

    public enum DataGridUserSortMode
    {
        None,
        Single
    }

    public class RadDataGrid : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadDataGrid), null,
                propertyChanged: (b, o, n) => ((RadDataGrid)b).realized.SetSource((IEnumerable)n));

        /// <summary>
        /// This stub never reads AutoGenerateColumns, so true adds no columns. Telerik's grid
        /// generates one column per item property when it is true; here an empty Columns collection
        /// shows each row as the item's text.
        /// </summary>
        public static readonly BindableProperty AutoGenerateColumnsProperty =
            BindableProperty.Create(nameof(AutoGenerateColumns), typeof(bool), typeof(RadDataGrid), true);

        public static readonly BindableProperty UserGroupModeProperty =
            BindableProperty.Create(nameof(UserGroupMode), typeof(DataGridUserGroupMode), typeof(RadDataGrid), DataGridUserGroupMode.Enabled);

        public static readonly BindableProperty UserFilterModeProperty =
            BindableProperty.Create(nameof(UserFilterMode), typeof(DataGridUserFilterMode), typeof(RadDataGrid), DataGridUserFilterMode.Enabled);

        public static readonly BindableProperty UserSortModeProperty =
            BindableProperty.Create(nameof(UserSortMode), typeof(DataGridUserSortMode), typeof(RadDataGrid), DataGridUserSortMode.Single);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(RadDataGrid), SelectionMode.Single);

        private readonly RealizedItems realized;

        public RadDataGrid()
        {
            Spacing = 0;
            realized = new RealizedItems(this, CreateRow);
            Columns = new ObservableCollection<DataGridColumn>();
            Columns.CollectionChanged += (s, e) => realized.Reset();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public bool AutoGenerateColumns
        {
            get => (bool)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public DataGridUserGroupMode UserGroupMode
        {
            get => (DataGridUserGroupMode)GetValue(UserGroupModeProperty);
            set => SetValue(UserGroupModeProperty, value);
        }

        public DataGridUserFilterMode UserFilterMode
        {
            get => (DataGridUserFilterMode)GetValue(UserFilterModeProperty);
            set => SetValue(UserFilterModeProperty, value);
        }

        public DataGridUserSortMode UserSortMode
        {
            get => (DataGridUserSortMode)GetValue(UserSortModeProperty);
            set => SetValue(UserSortModeProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public ObservableCollection<DataGridColumn> Columns { get; }

        /// <summary>
        /// A user's tap on a row (the data item, or its row view or any element inside it). With
        /// SelectionMode None a tap does nothing at grid level; the row's own controls take their taps.
        /// Row selection is not stood in.
        /// </summary>
        public void TapItem(object item)
        {
            realized.Resolve(item);
            // Telerik's grid selects the tapped row in Single or Multiple mode, but this stub
            // throws instead. Because SelectionMode defaults to Single here, a caller that taps
            // rows must first set it to None.
            if (SelectionMode != SelectionMode.None)
            {
                throw new NotSupportedException("RadDataGrid stand-in: row selection is not stood in.");
            }
        }

        private View CreateRow(object item)
        {
            if (Columns.Count == 1)
            {
                return Columns[0].CreateCellView(item);
            }

            if (Columns.Count == 0)
            {
                return new Label { Text = item?.ToString(), BindingContext = item };
            }

            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0, BindingContext = item };
            foreach (var column in Columns)
            {
                row.Children.Add(column.CreateCellView(item));
            }

            return row;
        }
    }

    public abstract class DataGridColumn : BindableObject
    {
        public static readonly BindableProperty HeaderStyleProperty =
            BindableProperty.Create(nameof(HeaderStyle), typeof(DataGridColumnHeaderStyle), typeof(DataGridColumn), null);

        public DataGridColumnHeaderStyle HeaderStyle
        {
            get => (DataGridColumnHeaderStyle)GetValue(HeaderStyleProperty);
            set => SetValue(HeaderStyleProperty, value);
        }

        internal abstract View CreateCellView(object item);
    }

    public class DataGridTemplateColumn : DataGridColumn
    {
        public static readonly BindableProperty CellContentTemplateProperty =
            BindableProperty.Create(nameof(CellContentTemplate), typeof(DataTemplate), typeof(DataGridTemplateColumn), null);

        public DataTemplate CellContentTemplate
        {
            get => (DataTemplate)GetValue(CellContentTemplateProperty);
            set => SetValue(CellContentTemplateProperty, value);
        }

        internal override View CreateCellView(object item) => RealizedItems.CreateItemView(CellContentTemplate, item, this);
    }

    /// <summary>
    /// None of these values is applied anywhere, because the stub draws no column headers;
    /// Telerik's grid styles each header from them.
    /// </summary>
    public class DataGridColumnHeaderStyle : BindableObject
    {
        public static readonly BindableProperty OptionsButtonTextColorProperty =
            BindableProperty.Create(nameof(OptionsButtonTextColor), typeof(Color), typeof(DataGridColumnHeaderStyle), Color.Default);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(DataGridColumnHeaderStyle), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DataGridColumnHeaderStyle), Color.Default);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(DataGridColumnHeaderStyle), default(Thickness));

        public Color OptionsButtonTextColor
        {
            get => (Color)GetValue(OptionsButtonTextColorProperty);
            set => SetValue(OptionsButtonTextColorProperty, value);
        }

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Thickness BorderThickness
        {
            get => (Thickness)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }
    }
}
