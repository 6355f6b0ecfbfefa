/*
 * One content item to import with metadata, schedule and licence dates, flags, series details,
 * channels, an optional parent, its resources and a status record.
 */
using System;
using System.Collections.Generic;

namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportContentItem
    {
        public ImportContentItem()
        {
            // Status and channel list start filled, so they are usable at once;
            // ImportContentItemRessources and ImportParentContentItem stay null until assigned.
            ImportContentItemStatus = new ImportContentItemStatus();
            ImportChannels = new List<ImportChannel>();
        }

        public int AppUnid { get; set; }

        public int Unid{ get; set; }

        public string ExternalId{ get; set; }

        public string CountryCode { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string Summary { get; set; }

        public string Description { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// All tags share one string; the class applies no separator rule.
        /// </summary>
        public string Tags { get; set; }

        /// <summary>
        /// PeriodStart and PubDate are non-nullable and default to DateTime.MinValue when unset,
        /// while PeriodEnd, VideoCreateDate and LicenseEnd use null for no value.
        /// </summary>
        public DateTime PeriodStart { get; set; }

        public DateTime? PeriodEnd { get; set; }

        public DateTime PubDate { get; set; }

        public DateTime? VideoCreateDate { get; set; }

        public DateTime? LicenseEnd { get; set; }

        public bool Active { get; set; }
        
        public bool TestMode { get; set; }

        public bool InternalUse { get; set; }

        public TimeSpan Duration { get; set; }

        public string SeriesId { get; set; }

        public string EpisodelId { get; set; }

        public string Year { get; set; }

        public string CountryOfOrigin { get; set; }

        public string ParentalRating { get; set; }

        public string Author { get; set; }

        public List<ImportChannel> ImportChannels { get; set; }

        public ImportParentContentItem ImportParentContentItem { get; set; }

        public List<ImportContentItemRessource> ImportContentItemRessources { get; set; }

        public ImportContentItemStatus ImportContentItemStatus { get; set; }

        public string ItemType { get; set; }

        public string ImportFileName { get; set; }

    }

}
