using VelbeNo.Client.Models.Zones;
using System;
using System.Collections.Generic;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Video content item interface
    /// </summary>
    public interface IVideoContentItem
    {
        /// <summary>
        /// Video Id
        /// </summary>
        string VideoId { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Subtitle 1
        /// </summary>
        string Subtitle { get; set; }

        /// <summary>
        /// Subtitle 2
        /// </summary>
        string Subtitle2 { get; set; }

        /// <summary>
        /// Summary
        /// </summary>
        string Summary { get; set; }

        /// <summary>
        /// Description 1
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Description 2
        /// </summary>
        string Description2 { get; set; }

        /// <summary>
        /// Video kind, like "Recording(Aufzeichnung)" or "Production(Stream)"
        /// </summary>
        string VideoKind { get; set; }

        /// <summary>
        /// Publish date
        /// </summary>
        string PubDate { get; set; }

        /// <summary>
        /// Publish flag
        /// </summary>
        DateTime PubDateTime { get; set; }

        /// <summary>
        /// Media duration
        /// </summary>
        TimeSpan Duration { get; set; }

        /// <summary>
        /// Video duration in seconds
        /// </summary>
        int DurationInSeconds { get; set; }

        /// <summary>
        /// Video rating 0-5
        /// </summary>
        double AverageRating { get; set; }

        /// <summary>
        /// Video Id of Parent video
        /// </summary>
        int ParentVideoId { get; set; }

        /// <summary>
        /// Flag marking if this is Parent video
        /// </summary>
        bool IsParent { get; set; }

        /// <summary>
        /// Video channel id
        /// </summary>
		string ChannelId { get; set; }

        /// <summary>
        /// Video channel unique Id
        /// </summary>
        int ChannelUnid { get; set; }

		/// <summary>
        /// Video external id (third party system mapping)
        /// </summary>
		string ExternalId { get; set; }

		/// <summary>
		/// Link for media file (video/audio)
		/// </summary>
		string MediaUrl { get; set; }

        /// <summary>
        /// Link for thumbnail
        /// </summary>
        string ThumbnailUrl { get; set; }

		/// <summary>
		/// Video encoding type
		/// </summary>
		string EncodingType { get; set; }

		/// <summary>
		/// VoD start bitrate
		/// </summary>
		int? StartBitrate { get; set; }

		/// <summary>
		/// Vod max bitrate
		/// </summary>
		int? MaxBitrate { get; set; }

        /// <summary>
        /// 4K/UHD flag with support of diffrent 4K resolutions
        /// </summary>
        bool UHD { get; set; }

        /// <summary>
        /// Flags set on the video.
        /// </summary>
        List<VideoFlag> Flags { get; set; }

		/// <summary>
		/// Additional media files
		/// </summary>
		List<VideoContentItemRessource> Ressources { get; set; }
	}
}
