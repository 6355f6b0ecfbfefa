using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Commands;
using VelbeNo.Client.Models.Interfaces;

namespace SymeNix.AppServices.Models
{
	/// <summary>
	/// Menu entry carrying watch progress and favourite state for a video or live event, resolved
	/// from its View name and Command.
	/// </summary>
	public class CustomVideoMenuItem : ModelMenuItem, IPersonalVideo, IUiElements
	{
		/// <summary>
		/// Explicit mapping so IUiElements reads and writes the inherited Subtitle2.
		/// </summary>
		string IUiElements.Subtitle2 { get => Subtitle2; set => Subtitle2 = value; }

		/// <summary>
		/// Gets or sets the channel Id.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string ChannelUnid { get; set; }

		/// <summary>
		/// Gets or sets the source URI for pinging the video.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Link VideoPingLink { get; set; }

		/// <summary>
		/// Gets or sets AddFavorite Link </summary>
		/// <value>AddFavoriteLink Link URI</value>
		[System.Runtime.Serialization.DataMember]
		public Link AddFavoriteLink { get; set; }

		/// <summary>
		/// Gets or sets RemoveFavorite from VideoList </summary>
		/// <value>RemoveFavoriteLink Link URI</value>
		[System.Runtime.Serialization.DataMember]
		public Link RemoveFavoriteLink { get; set; }

		/// <summary>
		/// Gets or sets value wheter the media is fully played or not
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool CompleteWatched { get; set; }

		/// <summary>
		/// Gets or sets whether the video is playlist favorite or not.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool IsFavorite { get; set; }

		/// <summary>
		/// Gets or sets last watchlist date time
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public System.DateTime? LastWatchDateTime { get; set; }

		/// <summary>
		/// The last watching duration as milliseconds
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int LastWatchDuration { get; set; }

		/// <summary>
		/// The last watching duration as percentage
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int LastWatchPercent { get; set; }

		/// <summary>
		/// Gets or sets the item's duration text.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string DurationText { get; set; }

		private bool isSelected;

		/// <summary>
		/// Raises PropertyChanged on every set, even when the value has not changed.
		/// </summary>
		public bool IsSelected
		{
			get => isSelected;
			set
			{
				isSelected = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Returns an id only for a view whose name contains VIDEOITEM in any case, opened by an
		/// OpenPage command to VideoPage with a data provider link; otherwise null. View.Name must
		/// not be null here, or ToUpper throws.
		/// </summary>
		public string GetVideoId()
		{
			if (View != null && View.Name.ToUpper().Contains("VIDEOITEM") && Command != null && Command.Name == "OpenPage")
			{
				var openPageCommand = (OpenPageCommand)Command;
				if (openPageCommand.Screen == "VideoPage" && openPageCommand.DataProviderLink != null)
					return openPageCommand.DataProviderLink.Id;
			}

			return null;
		}
		/// <summary>
		/// True only for an EVENTITEM view whose Code parses as an int, e.g. "42"; "4a" or an empty
		/// Code gives false. Also caches the parsed value in liveEventCode.
		/// </summary>
		public bool IsLiveEventItem()
		{
			if (View != null && View.Name.ToUpper() == "EVENTITEM" && !string.IsNullOrEmpty(Code) && int.TryParse(Code, out int res))
			{
				liveEventCode = res;
				return true;
			}

			return false;
		}

		private int liveEventCode;
		/// <summary>
		/// Re-parses Code rather than trusting the cached field; returns 0 when the item is not a
		/// live event, so 0 cannot be told apart from a real code of 0.
		/// </summary>
		public int GetLiveEventCode()
		{


			if (View != null && View.Name.ToUpper() == "EVENTITEM" && !string.IsNullOrEmpty(Code) && int.TryParse(Code, out liveEventCode))
			{
				return liveEventCode;
			}

			return 0;
		}

	}
}
