/*
 * Default data for a zone item: an id plus media details such as duration, title, description,
 * media URL, encoding type and thumbnail.
 */
using VelbeNo.Client.Models.Interfaces;
using System;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models.Zones
{
    public class DefaultZoneItemData : IZoneItemData
    {
        public DefaultZoneItemData()
        {
            // Each instance built this way gets a fresh GUID string, so ids do not repeat across
            // instances.
            this.Id = Guid.NewGuid().ToString();
        }

        public DefaultZoneItemData(string id)
        {
            // Takes the id as given, null included, without generating one.
            this.Id = id;
        }

        public string Id { get; set; }

        /// <summary>
        /// Länge des Videos 
        /// </summary>
        [DataMember]
        public int Duration { get; set; }

        [DataMember]
        public string LifetimeType { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string MediaUrl { get; set; }

        [DataMember]
        public string EncodingType { get; set; }

        [DataMember]
        public string ThumbnailUrl { get; set; }
    }
}
