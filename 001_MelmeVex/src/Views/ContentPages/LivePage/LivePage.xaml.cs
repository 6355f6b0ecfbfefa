/*
 * Plays a live stream through the shared CrossMediaManager player and restores device state when
 * the page is left. Playback starts only after the bound LivePageViewModel reports a LiveEvent
 * change, which calls PrepareVideoPlayer. OnDisappearing closes the stream, stops, clears and
 * disposes the player, and releases the screen wake lock. Orientation limits and Android immersive
 * mode are requested through MessagingCenter messages, and allowedOrientation holds the last
 * orientation message this page sent.
 */
using MelmeVex.Interfaces;
using MelmeVex.ViewModels;
using MelmeVex.Views.BaseContent;
using VelbeNo.Client.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MediaManager;
using MediaManager.Library;
using System.Collections.Generic;

using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;

namespace MelmeVex.Views.ContentPages.LivePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LivePage : BaseContentPage
    {
		#region properties
		public ModelMenu SideMenu { get; private set; }

		/// <summary>
		/// Last orientation seen, so the video height is recomputed only when the orientation
		/// really changes.
		/// </summary>
		OrientationValue orientation;
		public string allowedOrientation = "preventPortrait";

		private LivePageViewModel ViewModel => BindingContext as LivePageViewModel;

		#endregion

		#region constructors
		public LivePage()
		{
			NavigationPage.SetHasNavigationBar(this, false);

			InitializeComponent();

			CrossMediaManager.Current.Notification.Enabled = false;
			CrossMediaManager.Current.Notification.ShowPlayPauseControls = false;
			CrossMediaManager.Current.Notification.ShowNavigationControls = false;
		}
		#endregion

		#region events
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Set on every appearance, as OnDisappearing releases it.
			DependencyService.Get<IScreenManager>().KeepScreenOn(true);

			// Tablets are kept out of portrait while the stream shows; phones may rotate freely.
			if (Device.Idiom == TargetIdiom.Tablet)
			{
				allowedOrientation = "preventPortrait";
				MessagingCenter.Send<LivePage>(this, "preventPortrait");
			} else
			{
				allowedOrientation = "allowLandScapePortrait";
				MessagingCenter.Send<LivePage>(this, "allowLandScapePortrait");
			}

			if (Device.RuntimePlatform == "Android")
			{
				MessagingCenter.Send<LivePage, bool>(this, "immersiveMode", true);
			}
		}

		protected override void OnDisappearing()
		{
			if (Device.RuntimePlatform == "Android")
			{
				MessagingCenter.Send<LivePage, bool>(this, "immersiveMode", false);
			}

			try
			{
				// The stream is closed only once an event was loaded. Any error while closing or
				// releasing the player is reported, and the wake lock and orientation reset below
				// still run.
				if (ViewModel?.LiveEvent != null)
				{
					ViewModel.LiveStreamClose();
				}
				CrossMediaManager.Current.Stop();
				CrossMediaManager.Current.Queue.Clear();
				CrossMediaManager.Current.Dispose();
			}
			catch(Exception e)
			{
				Crashes.TrackError(e);
			}
			DependencyService.Get<IScreenManager>().KeepScreenOn(false);

			if (Device.Idiom == TargetIdiom.Tablet)
			{
				allowedOrientation = "preventLandscape";
				MessagingCenter.Send<LivePage>(this, "preventLandscape");
			}
			base.OnDisappearing();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			if (ViewModel != null)
			{
				// Playback waits for this view model's LiveEvent change rather than starting on
				// binding.
				ViewModel.PropertyChanged += OnViewModelPropertyChanged;
			}
		}

		private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "LiveEvent")
			{
				PrepareVideoPlayer();

			}
		}

		protected override void OnOrientationChanged(OrientationValue newOrientation)
		{
			if (orientation != newOrientation)
			{
				orientation = newOrientation;

				// Width in device-independent units: 1080 px at density 3 gives 360, so the height
				// becomes 360 * 9 / 16 = 202.5 for a 16:9 frame.
				var width = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;

				videoView.HeightRequest = width * 9 / 16;
			}
		}

		private async void PrepareVideoPlayer()
		{
			if (Device.Idiom == TargetIdiom.Phone)
			{
				var width = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;

				videoView.HeightRequest = width * 9 / 16;
			}

			// An empty queue means nothing is loaded, so a repeated LiveEvent change does not
			// start a second play. OnResume clears the queue first so this check passes.
			// LiveStreamShow runs only if Play does not throw.
			if (CrossMediaManager.Current.Queue.Count == 0)
			{
				try
				{
					await CrossMediaManager.Current.Play(ViewModel.LiveEvent.MediaUrl);
					ViewModel.LiveStreamShow();
				}
				catch(Exception e) {
					Crashes.TrackError(e);
			    }
			}
		}

		public void StopVideoPlayer()
		{
			CrossMediaManager.Current.Stop();
			CrossMediaManager.Current.Queue.Clear();
		}

		public void OnResume()
		{
			StopVideoPlayer();
			PrepareVideoPlayer();
		}


		private void PauseVideo_Event(object sender, EventArgs e)
		{
			CrossMediaManager.Current.Pause();
		}

		private void PlayVideo_Event(object sender, EventArgs e)
		{
			CrossMediaManager.Current.Play();
		}

		private async void GoBack(object sender, EventArgs e)
		{

			// iOS tablets send the landscape lock before leaving. OnDisappearing sends it again
			// for every tablet.
			if (Device.Idiom == TargetIdiom.Tablet && Device.RuntimePlatform == "iOS")
			{
				allowedOrientation = "preventLandscape";
				MessagingCenter.Send<LivePage>(this, "preventLandscape");
			}

			// A page opened from a deep link resets the app's home page instead of popping the
			// navigation stack.
			if (ViewModel.FromDeeplink)
			{
				((App)App.Current).SetHomePage();
			}
			else
			{
				await Navigation.PopAsync();
			}
		}
		#endregion
	}
}
