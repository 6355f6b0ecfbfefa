using System;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Interface for holding personlalized user marks (favortes) and pings (history tracking)
    /// </summary>
    public interface IPersonalVideo
    {
        /// <summary>
        /// Ping link for history tracking
        /// </summary>
        Link VideoPingLink { get; set; }

        /// <summary>
        /// Add favorite link for favorite flag marking
        /// </summary>
        Link AddFavoriteLink { get; set; }

        /// <summary>
        /// Remove favorite link for favorite flag demark
        /// </summary>
        Link RemoveFavoriteLink { get; set; }

        /// <summary>
        /// Was the video completly played
        /// </summary>
        bool CompleteWatched { get; set; }

        /// <summary>
        /// Is video marked as favorite
        /// </summary>
        bool IsFavorite { get; set; }

        /// <summary>
        /// Date of last watch ping
        /// </summary>
        DateTime? LastWatchDateTime { get; set; }

        /// <summary>
        /// Last played duration
        /// </summary>
        int LastWatchDuration { get; set; }

        /// <summary>
        /// Last played duration percentage in relative to video duration
        /// </summary>
        int LastWatchPercent { get; set; }
    }
}
