/*
 * One resource of a video content item, with its id, name, type, order, encoding details and URL.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Models
{
    [Serializable]
    public class VideoContentItemRessource
    {
        [DataMember]
        public int RessourceUnid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string RessourceType { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public string EncodingName { get; set; }

        [DataMember]
        public string EncodingResultType { get; set; }

        /// <summary>
        /// The bitrates are nullable, so a missing value stays null instead of becoming 0.
        /// </summary>
        [DataMember]
        public int? StartBitrate { get; set; }

        [DataMember]
        public int? MaxBitrate { get; set; }

        [DataMember]
        public string Url { get; set; }
    }
}
