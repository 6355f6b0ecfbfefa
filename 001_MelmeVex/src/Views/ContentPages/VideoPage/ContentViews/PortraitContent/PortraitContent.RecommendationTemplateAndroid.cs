/*
 * Builds a fixed-size list cell for a recommended item: a thumbnail, a translucent dark shade and
 * a column of text, all placed in grid row 0 so they overlap. Every size, margin and letter
 * spacing that differs by device comes from ForIdiom. Some colors come from AppResource, while the
 * label styles are read with the resource indexer directly. Each view binds to the item's
 * ThumbnailUrl, Subtitle, Subtitle2, Title and DurationText properties.
 */
using System;
using Xamarin.Forms;
using VelbeNo.Client.CustomControls;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;

namespace MelmeVex.Views.ContentPages.VideoPage.ContentViews.PortraitContent {
	public partial class PortraitContent : ContentView {
		/// <summary>
		/// Each call builds a new set of views, so no view is shared between cells.
		/// </summary>
		private object LoadDataTemplate(){
			var thumbnail = new ImageControllerImage
			{ImageHeight =
				ForIdiom(
				phone: 240,
				tablet: 330),
				ImageWidth =
				ForIdiom(
				phone: 160,
				tablet: 220),
				BackgroundColor = (Color)AppResource(
				"PlaceholderColor"),
				IsVisible = true};
			Grid.SetRow(thumbnail, 0);
			// AspectFill scales the image to cover the whole 160x240 (phone) or 220x330 (tablet)
			// box, cropping whatever overflows.
			thumbnail.SetValue(Image.AspectProperty, Aspect.AspectFill);
			thumbnail.SetBinding(ImageControllerImage.UrlProperty, "ThumbnailUrl");

			// Sized the same as the thumbnail, the black layer at 0.3 opacity darkens the image
			// under the text.
			var shade = new StackLayout
			{HeightRequest = ForIdiom(
				phone: 240,
				tablet: 330),
				WidthRequest = ForIdiom(
				phone: 160,
				tablet: 220),
				BackgroundColor = (Color)AppResource(
				"BlackColor"),
				Opacity = 0.3};
			Grid.SetRow(shade, 0);

			var subtitleLabel = new Label
			{Style = (Style)Application.Current.Resources[
				"channelItemSubtitleStyle"],
				CharacterSpacing = ForIdiom(
				phone: 0,
				tablet: 0.12)};
			subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");

			// With the stack's spacing at 0, this top margin places the date label 136 (phone) or
			// 172 (tablet) units below the subtitle.
			var subtitle2Label = new Label
			{Style = (Style)Application.Current.Resources[
				"channelItemDateStyle"],
				CharacterSpacing = ForIdiom(
				phone: 0,
				tablet: 0.18),
				Margin = ForIdiom(
				phone: new Thickness(0, 136, 0, 0),
				tablet: new Thickness(0, 172, 0, 0))};
			subtitle2Label.SetBinding(Label.TextProperty, "Subtitle2");

			var titleLabel = new Label
			{Style = (Style)Application.Current.Resources[
				"channelItemTitleStyle"],
				Margin = ForIdiom(
				phone: new Thickness(0, 8, 0, 0),
				tablet: new Thickness(0, 5, 0, 0))};
			titleLabel.SetBinding(Label.TextProperty, "Title");

			var durationLabel = new Label
			{Style = (Style)Application.Current.Resources[
				"channelItemDateStyle"]};
			durationLabel.SetBinding(Label.TextProperty, "DurationText");

			// The clock icon, divider line and duration are shown only on tablets.
			var durationRow = new FlexLayout
			{IsVisible = ForIdiom(
				phone: false,
				tablet: true),
				Margin = new Thickness(0, 10, 0, 0),
				Children = {new Image
				{Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString(
					"time-small-2x.png"),
					WidthRequest = 16,
					HeightRequest = 16}, new BoxView
				{Margin = new Thickness(6, 7, 6, 0),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					BackgroundColor = Color.White,
					WidthRequest = 36,
					HeightRequest = 1}, durationLabel}};

			var textStack = new StackLayout
			{Margin = ForIdiom(
				phone: new Thickness(8, 8, 8, 8),
				tablet: new Thickness(14, 12, 23, 0)),
				WidthRequest = ForIdiom(
				phone: 160,
				tablet: 220),
				HeightRequest = ForIdiom(
				phone: 240,
				tablet: 330),
				Spacing = 0,
				Children = {subtitleLabel, subtitle2Label, titleLabel, durationRow}};
			Grid.SetRow(textStack, 0);

			// Grid children are added in order, so the text draws over the shade, which draws over
			// the thumbnail.
			var cell = new ListViewTemplateCell
			{View = new Grid
			{WidthRequest = ForIdiom(
				phone: 160,
				tablet: 220),
				HeightRequest = ForIdiom(
				phone: 240,
				tablet: 330),
				BackgroundColor = (Color)AppResource(
				"PlaceholderColor"),
				Children = {thumbnail, shade, textStack}}};
			return cell;
		}

		/// <summary>
		/// An application resource, also one from a merged dictionary, which the indexer does not
		/// search; throws if the key is missing.
		/// </summary>
		private static object AppResource(string key)
		{
			// A missing key surfaces as a KeyNotFoundException carrying that key.
			return Application.Current.Resources.TryGetValue(key, out var value) ? value : throw new System.Collections.Generic.KeyNotFoundException(key);
		}

		/// <summary>
		/// The tablet value on tablets, the phone value on every other idiom.
		/// </summary>
		private static T ForIdiom<T>(T phone, T tablet)
		{
			// Phone, Desktop or any idiom other than Tablet gets the phone value.
			return Device.Idiom == TargetIdiom.Tablet ? tablet : phone;
		}
	}
}
