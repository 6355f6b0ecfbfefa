/*
 * Builds the row template for a Telerik list view, each row being a black stack around a two-row
 * grid: a 1-unit border strip above a 56-unit row holding an icon bound to ThumbnailUrl and a
 * label bound to Title. FindStaticStyle resolves the border, icon and label styles by key,
 * checking this grid's own resources before the application's.
 */
using System.Timers;

using Xamarin.Forms;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.DataControls.ListView.Commands;

namespace MelmeVex.Views.ContentPages.Menu
{
	public partial class Menu : Grid
	{
		private DataTemplate CreateSettingsMenuItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var outerLayout = new StackLayout
				{
					BackgroundColor = Color.Black
				};

				var itemGrid = new Grid
				{
					ColumnSpacing = 0,
					RowSpacing = 0
				};
				// Marking the grid headless lets the framework skip a native view for it, so it
				// only positions its children.
				CompressedLayout.SetIsHeadless(itemGrid, true);
				itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(56) });

				var borderBottom = new BoxView();
				Grid.SetRow(borderBottom, 0);
				borderBottom.Style = FindStaticStyle("borderBottomStyle");
				itemGrid.Children.Add(borderBottom);

				var contentLayout = new StackLayout();
				Grid.SetRow(contentLayout, 1);

				var contentGrid = new Grid
				{
					HorizontalOptions = LayoutOptions.StartAndExpand,
					ColumnSpacing = 0,
					RowSpacing = 0,
					HeightRequest = 56
				};
				// The fixed 56-unit column matches the 56-unit row, so the icon cell is square and
				// the label takes the remaining width.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(56) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var iconSideMenu = new Image { StyleId = "_iconSideMenu" };
				Grid.SetColumn(iconSideMenu, 0);
				Grid.SetRow(iconSideMenu, 0);
				iconSideMenu.SetBinding(Image.SourceProperty, "ThumbnailUrl");
				iconSideMenu.Aspect = Aspect.AspectFit;
				iconSideMenu.Style = FindStaticStyle("sideMenuIconStyle");
				contentGrid.Children.Add(iconSideMenu);

				var labelSideMenu = new Label { StyleId = "_labelSideMenu" };
				Grid.SetColumn(labelSideMenu, 1);
				labelSideMenu.SetBinding(Label.TextProperty, "Title");
				labelSideMenu.Style = FindStaticStyle("sideMenuLabelStyle");
				labelSideMenu.VerticalOptions = LayoutOptions.CenterAndExpand;
				contentGrid.Children.Add(labelSideMenu);

				contentLayout.Children.Add(contentGrid);
				itemGrid.Children.Add(contentLayout);
				outerLayout.Children.Add(itemGrid);

				return new ListViewTemplateCell
				{
					View = outerLayout
				};
			});
		}

		private Style FindStaticStyle(string key)
		{
			// Resources is null-checked before TryGetValue, so a missing local key falls through
			// to the application lookup.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return (Style)value;
			}

			// A key missing here too throws, since the indexer is used.
			return (Style)Application.Current.Resources[key];
		}
	}
}
