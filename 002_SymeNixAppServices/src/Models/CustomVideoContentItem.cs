using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VelbeNo.Client.Models;
using VelbeNo.Client.Models.Interfaces;
using Newtonsoft.Json;

namespace SymeNix.AppServices.Models
{
	/// <summary>
	/// Video item that doubles as a content list, so it can carry child items alongside its own
	/// playback, favourite and watch-progress data. Raises PropertyChanged only for IsFavorite, so
	/// UI bindings on other properties see just the value at bind time.
	/// </summary>
	[Serializable]
	public class CustomVideoContentItem : AbstractData, IContentItem, IContentList, IDataViewCommand, IContentItemAnalytics, IDataProvider, IVideoContentItem, IPersonalVideo, IUiElements, IFavorite, INotifyPropertyChanged
	{
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Code { get; set; }

		/// <summary>
		/// Gets or sets the red button text and link.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public RedButton RedButton { get; set; }

		/// <summary>
		/// Gets or sets the title or null.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the DataProvider flag.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool UseDataprovider { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the complete content is loaded.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool IsCompleteLoaded { get; set; }

		/// <summary>
		/// Gets or sets the source URI for loading more items to this list.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Link DataProviderLink { get; set; }

		/// <summary>
		/// Gets or sets AnalyticsItem Show </summary>
		/// <value>AnalyticsItemShow Link URI</value>
		[System.Runtime.Serialization.DataMember]
		public Link AnalyticsItemShow { get; set; }

		/// <summary>
		/// Gets or sets AnalyticsItem Close </summary>
		/// <value>AnalyticsItemClose Link URI</value>
		[System.Runtime.Serialization.DataMember]
		public virtual Link AnalyticsItemClose { get; set; }

		/// <summary>
		/// Gets or sets the optional view.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public ModelView View { get; set; }

		/// <summary>
		/// Gets or sets the command.
		/// </summary>
		[JsonConverter(typeof(VelbeNo.Client.Converters.CommandConverter))]
		public IModelCommand Command { get; set; }

		/// <summary>
		/// The item's key: FavoriteId returns this value, so favourite add and remove requests are
		/// matched by it.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string VideoId { get; set; }

		/// <summary>
		/// Gets or sets the channel id.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string ChannelId { get; set; }

		/// <summary>
		/// Gets or sets the channel unid.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int ChannelUnid { get; set; }

		/// <summary>
		/// Gets or sets the ChannelName of the video.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string ChannelName { get; set; }

		/// <summary>
		/// Gets or sets the VideoId of the parent video.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int ParentVideoId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the video is a parent.
		/// A parent video can have multiple playlists with childvideos.
		/// </summary>
		public bool IsParent { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the video is active.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool Active { get; set; }

		/// <summary>
		/// Gets or sets the subtitle.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Subtitle { get; set; }

		/// <summary>
		/// Gets or sets the subtitle2.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Subtitle2 { get; set; }

		/// <summary>
		/// Gets or sets the startbitrate.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int? StartBitrate { get; set; }

		/// <summary>
		/// Gets or sets the maxbitrate.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int? MaxBitrate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the video is an UHDvideo.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool UHD { get; set; }

		/// <summary>
		/// Gets or sets the vsc representing an xml struct with SmartShow classification data.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public SmartViewsClassification Classification { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the item shows a teaser video.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool Advertising { get; set; }

		/// <summary>
		/// Gets or sets the summary.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Summary { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the description2.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Description2 { get; set; }

		/// <summary>
		/// Gets or sets the thumbnailUrl. May also contain full qualififed URI.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string ThumbnailUrl { get; set; }

		/// <summary>
		/// Gets or sets the pubDateTime.
		/// </summary>
		public DateTime PubDateTime { get; set; }

		/// <summary>
		/// Gets or sets the formatted pubdate.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string PubDate { get; set; }

		/// <summary>
		/// Gets or sets the formatted pubtime.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string PubTime { get; set; }

		/// <summary>
		/// Gets or sets the video resources.
		/// </summary>
		public List<VideoContentItemRessource> Ressources { get; set; }

		/// <summary>
		/// Gets or sets the HTTP streaming URL. If null the default HTTP or HTTPS url is used.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string MediaUrl { get; set; }

		/// <summary>
		/// Gets or sets the encoding type: VideoAdaptiveStreaming or VideoHTTPstreaming.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string EncodingType { get; set; }

		/// <summary>
		/// Gets or sets the duration of the video.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public TimeSpan Duration { get; set; }

		/// <summary>
		/// Gets or sets the duration.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int DurationInSeconds { get; set; }

		/// <summary>
		/// Gets or sets the formated duration text.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string DurationText { get; set; }

		/// <summary>
		/// Gets or sets the external identifier. For live event it could be eventId.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string ExternalId { get; set; }

		/// <summary>
		/// Gets or sets the average vote stars rating.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public double AverageRating { get; set; }

		/// <summary>
		/// Gets or sets the flags of the video.
		/// </summary>
		public List<VideoFlag> Flags { get; set; }

		/// <summary>
		/// Gets or sets the content items.
		/// </summary>
		[JsonProperty(ItemConverterType = typeof(VelbeNo.Client.Converters.ClassNameConverter))]
		public List<IAbstractData> ContentItems { get; set; }

		/// <summary>
		/// Returns an empty list rather than null when ContentItems is unset, so callers can
		/// enumerate without a null check. Cast throws InvalidCastException if any element is not a
		/// TContentItem, and the list is a new copy, so adding to it does not change ContentItems.
		/// </summary>
		public List<TContentItem> ContentItemsCast<TContentItem>()
		{
			if (ContentItems != null)
			{
				return ContentItems.Cast<TContentItem>().ToList();
			}

			return new List<TContentItem>();
		}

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
		/// Gets or sets RemoveFavorite Link </summary>
		/// <value>RemoveFavoriteLink Link URI</value>
		[System.Runtime.Serialization.DataMember]
		public Link RemoveFavoriteLink { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the video is completly played.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public bool CompleteWatched { get; set; }

		/// <summary>
		/// Gets or sets last Watchlist DateTime </summary>
		/// <value>LastWatchDateTime</value>
		[System.Runtime.Serialization.DataMember]
		public DateTime? LastWatchDateTime { get; set; }

		/// <summary>
		/// Gets or sets the last duration the video was played in milliseconds.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int LastWatchDuration { get; set; }

		/// <summary>
		/// Gets or sets the last duration the video was played in percent.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int LastWatchPercent { get; set; }

		/// <summary>
		/// Gets or sets the video kind: mobile, tablet or desktop.
		/// </summary>
		public string VideoKind { get; set; }

		/// <summary>
		/// Compares EncodingType to the enum names as text, so the stored string must match the
		/// enum member name exactly, including case; a null EncodingType yields false.
		/// </summary>
		private bool IsLivestream()
		{
			return EncodingType == VelbeNo.Client.Shared.Data.Types.EncodingType.VideoLivestreaming.ToString() || EncodingType == VelbeNo.Client.Shared.Data.Types.EncodingType.VideoDashLivestreaming.ToString();
		}

		/// <summary>
		/// Always mirrors VideoId; the setter discards its value so a deserializer or interface
		/// caller cannot make the two differ.
		/// </summary>
		public string FavoriteId { get => VideoId; set { } }

		public event PropertyChangedEventHandler PropertyChanged;

		private bool _isFavorite;



		/// <summary>
		/// Raises PropertyChanged only on a real change, so setting the same value twice does not
		/// refresh bound views.
		/// </summary>
		public bool IsFavorite
		{
			get
			{
				return _isFavorite;
			}
			set
			{
				if (value != _isFavorite)
				{
					_isFavorite = value;
					NotifyPropertyChanged();
				}
			}
		}

		/// <summary>
		/// CallerMemberName supplies the calling property's name; the default applies only if a
		/// caller passes null explicitly or none is supplied by the compiler.
		/// </summary>
		private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "IsFavorite")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
