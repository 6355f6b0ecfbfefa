/*
 * Builds in code the visual tree for one item of a hero stage list: a grid with a full-size image,
 * a dimming overlay and a stack of text, duration, play icon and countdown rows, all in one cell.
 * Item content binds to the item's binding context. Countdown values and countdown visibility bind
 * to HeroStageListView. Triggers on the bound "View.Name" value show the video-only and event-only
 * parts; code creates those parts hidden. Small helpers build Android-only line heights, the
 * triggers and the countdown labels, and FindResource resolves colours and styles.
 */
using MelmeVex.Views;
using MelmeVex.Views.BaseContent;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VelbeNo.Client.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using DeviceInfo = MelmeVex.Views.BaseContent.DeviceInfo;

namespace MelmeVex.Views.ContentPages.Controls
{
	public partial class HeroStageList : StackLayout
	{
		/// <summary>
		/// Returns a new Grid on each call, so every item gets its own controls. Its own name scope
		/// lets "heroStageImage" be registered once per item without clashing with other items.
		/// </summary>
		private object CreateHeroStageItem()
		{
			var itemGrid = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			INameScope nameScope = new NameScope();
			NameScope.SetNameScope(itemGrid, nameScope);

			var tapGesture = new TapGestureRecognizer();
			tapGesture.Tapped += HeroItemSelected;
			// Binding CommandParameter to "." passes the item's own binding context with the tap,
			// which lets HeroItemSelected know which item was tapped.
			tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			itemGrid.GestureRecognizers.Add(tapGesture);

			var heroStageImage = new ImageControllerImage
			{
				Aspect = Aspect.AspectFill,
				StyleId = "heroStageImage"
			};
			nameScope.RegisterName("heroStageImage", heroStageImage);
			// Path "." with DeviceInfo.Width as source binds the source object itself, so the
			// image size follows those DeviceInfo values rather than the item.
			heroStageImage.SetBinding(VisualElement.WidthRequestProperty, new Binding(".", source: DeviceInfo.Width));
			heroStageImage.SetBinding(VisualElement.HeightRequestProperty, new Binding(".", source: DeviceInfo.Height));
			heroStageImage.SetBinding(ImageControllerImage.UrlProperty, "ThumbnailUrl");
			itemGrid.Children.Add(heroStageImage);

			// Added after the image in the same grid cell, so it draws on top; at opacity 0.3 the
			// black colour dims the image beneath the text.
			var overlay = new StackLayout
			{
				BackgroundColor = (Color)FindResource("BlackColor"),
				Opacity = 0.3
			};
			overlay.SetBinding(VisualElement.WidthRequestProperty, new Binding(".", source: DeviceInfo.Width));
			overlay.SetBinding(VisualElement.HeightRequestProperty, new Binding(".", source: DeviceInfo.Height));
			itemGrid.Children.Add(overlay);

			var textStack = new StackLayout
			{
				Spacing = 0,
				Margin = new OnIdiom<Thickness> { Tablet = new Thickness(42), Phone = new Thickness(16) }
			};

			var subtitleLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.End,
				FontFamily = "ValviviaTypeWideBold",
				WidthRequest = 300,
				FontSize = new OnIdiom<double> { Tablet = 16, Phone = 14 },
				Margin = new OnIdiom<Thickness> { Tablet = new Thickness(0, 181, 0, 0), Phone = new Thickness(0, 167, 0, 0) },
				LineHeight = AndroidLineHeight(new OnIdiom<double> { Phone = 0.28, Tablet = 0.32 })
			};
			subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");
			subtitleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
			textStack.Children.Add(subtitleLabel);

			var titleLabel = new Label
			{
				FontFamily = "ValviviaTypeExtendedNormal",
				LineBreakMode = LineBreakMode.TailTruncation,
				WidthRequest = 300,
				MaxLines = new OnIdiom<int> { Tablet = 2, Phone = 3 },
				FontSize = new OnIdiom<double> { Tablet = 50, Phone = 38 },
				Margin = new OnIdiom<Thickness> { Tablet = new Thickness(0, 6, 0, 0), Phone = new Thickness(0, 8, 0, 0) },
				LineHeight = AndroidLineHeight(new OnIdiom<double> { Phone = 1.263, Tablet = 1.2 })
			};
			titleLabel.SetBinding(Label.TextProperty, "Title");
			titleLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
			textStack.Children.Add(titleLabel);

			var descriptionLabel = new Label
			{
				Padding = new Thickness(0, 10, 0, 0),
				FontFamily = "ValviviaTypeExtendedNormal",
				MaxLines = 2,
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = 20,
				WidthRequest = 300,
				Margin = new Thickness(0, 10, 0, 0),
				IsVisible = new OnIdiom<bool> { Tablet = true, Phone = false },
				LineHeight = AndroidLineHeight(1.3)
			};
			descriptionLabel.SetBinding(Label.TextProperty, "Description");
			descriptionLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
			textStack.Children.Add(descriptionLabel);

			// Hidden by default; the attached trigger makes it visible only for items whose
			// View.Name is "HeroVideoItem".
			var durationLayout = new FlexLayout
			{
				IsVisible = false,
				Margin = new OnIdiom<Thickness> { Phone = new Thickness(0, 12, 0, 0), Tablet = new Thickness(0, 16, 0, 0) }
			};
			durationLayout.Triggers.Add(CreateVideoItemTrigger(typeof(FlexLayout)));
			durationLayout.Children.Add(new Image
			{
				Source = "time-small-2x.png",
				WidthRequest = 16,
				HeightRequest = 16
			});
			durationLayout.Children.Add(new BoxView
			{
				Margin = new Thickness(6, 7, 6, 0),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.White,
				WidthRequest = 36,
				HeightRequest = 1
			});
			var durationLabel = new Label
			{
				Style = (Style)FindResource("channelItemDateStyle")
			};
			durationLabel.SetBinding(Label.TextProperty, "DurationText");
			durationLayout.Children.Add(durationLabel);
			textStack.Children.Add(durationLayout);

			var playImage = new Image
			{
				IsVisible = false,
				Source = "video-play-large-2x.png",
				Aspect = Aspect.AspectFill,
				HeightRequest = 47,
				WidthRequest = 47,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new OnIdiom<Thickness> { Phone = new Thickness(0, 24, 0, 0), Tablet = new Thickness(0, 32, 0, 0) }
			};
			playImage.Triggers.Add(CreateVideoItemTrigger(typeof(Image)));
			textStack.Children.Add(playImage);

			// Values and captions are two separate four-column grids; the same column index in
			// each places every caption under its value.
			var countdownValues = CreateCountdownGrid();
			countdownValues.Children.Add(CreateCountdownValueLabel(0, "CounterDays"));
			countdownValues.Children.Add(CreateCountdownValueLabel(1, "CounterHours"));
			countdownValues.Children.Add(CreateCountdownValueLabel(2, "CounterMinutes"));
			countdownValues.Children.Add(CreateCountdownValueLabel(3, "CounterSeconds"));
			textStack.Children.Add(countdownValues);

			var countdownCaptions = CreateCountdownGrid();
			countdownCaptions.Children.Add(CreateCountdownCaptionLabel(0, "Tage"));
			countdownCaptions.Children.Add(CreateCountdownCaptionLabel(1, "Stunden"));
			countdownCaptions.Children.Add(CreateCountdownCaptionLabel(2, "Minuten"));
			countdownCaptions.Children.Add(CreateCountdownCaptionLabel(3, "Sekunden"));
			textStack.Children.Add(countdownCaptions);

			itemGrid.Children.Add(textStack);
			return itemGrid;
		}

		/// <summary>
		/// Value is typed as object so callers can pass either a plain number or an
		/// OnIdiom&lt;double&gt;. The OnPlatform holds only an Android entry and is returned
		/// through its implicit conversion to double.
		/// </summary>
		private static double AndroidLineHeight(object value)
		{
			var lineHeight = new OnPlatform<double>();
			lineHeight.Platforms.Add(new On
			{
				Platform = new List<string> { Device.Android },
				Value = value
			});
			return lineHeight;
		}

		/// <summary>
		/// The target type is passed in because a trigger's type must match the element it is
		/// attached to, here a FlexLayout or an Image.
		/// </summary>
		private static DataTrigger CreateVideoItemTrigger(Type targetType)
		{
			var trigger = new DataTrigger(targetType)
			{
				Binding = new Binding("View.Name"),
				Value = "HeroVideoItem"
			};
			trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
			return trigger;
		}

		private Grid CreateCountdownGrid()
		{
			var grid = new Grid
			{
				IsVisible = false
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = 30 });
			// Four star columns at 0.25 each split the width equally.
			for (int column = 0; column < 4; column++)
			{
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.25, GridUnitType.Star) });
			}

			// Every condition must hold at once. The item's View.Name must be "EventItem", the
			// list's ShowCountdown must be true and its Position must be 0, so the countdown shows
			// only while the first position is displayed. Values are written as strings to match
			// the bound values.
			var trigger = new MultiTrigger(typeof(Grid));
			trigger.Conditions.Add(new BindingCondition { Binding = new Binding("View.Name"), Value = "EventItem" });
			trigger.Conditions.Add(new BindingCondition { Binding = new Binding("ShowCountdown", source: HeroStageListView), Value = "True" });
			trigger.Conditions.Add(new BindingCondition { Binding = new Binding("Position", source: HeroStageListView), Value = "0" });
			trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
			grid.Triggers.Add(trigger);

			return grid;
		}

		private Label CreateCountdownValueLabel(int column, string path)
		{
			var label = CreateCountdownLabel(column, 18);
			// The source is HeroStageListView, not the item, so every item reads the same counter
			// properties from the list.
			label.SetBinding(Label.TextProperty, new Binding(path, source: HeroStageListView));
			return label;
		}

		private static Label CreateCountdownCaptionLabel(int column, string text)
		{
			var label = CreateCountdownLabel(column, 16);
			label.Text = text;
			return label;
		}

		/// <summary>
		/// Only the column is set; the row stays at the default 0, the single 30-unit row that
		/// CreateCountdownGrid defines.
		/// </summary>
		private static Label CreateCountdownLabel(int column, double fontSize)
		{
			var label = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = fontSize,
				FontFamily = "ValviviaTypeNormal",
				TextColor = Color.White
			};
			Grid.SetColumn(label, column);
			return label;
		}

		/// <summary>
		/// Looks up the control's own resources first, then falls back to application resources,
		/// their merged dictionaries included; throws if the key is missing in both.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources.TryGetValue(key, out var value))
				return value;
			// Application.Current must be set by the time this runs, since the fallback reads its
			// resources directly.
			return Application.Current.Resources.TryGetValue(key, out value) ? value : throw new KeyNotFoundException(key);
		}
    }
}
