/*
 * Data contract of YouTube import settings: application name and developer key, login pair,
 * playlist and video URI strings, single video and playlist ids and names, activation and
 * test-mode flags, a publish-after cutoff, a video count cap and a target encoding set id.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeNo.Client.Shared.Data.Configs
{
    [DataContract]
    public class YoutubeConfig
    {
        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public string DeveloperKey { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string PlayListsUri { get; set; }

        [DataMember]
        public string SinglePlayListUri { get; set; }

        [DataMember]
        public string VideoUri { get; set; }

        [DataMember]
        public bool SetActive { get; set; }

        [DataMember]
        public bool SetTestMode { get; set; }

        /// <summary>
        /// A DateTime, not nullable, so an unset value is DateTime.MinValue rather than absent.
        /// </summary>
        [DataMember]
        public DateTime PublishAfterDate { get; set; }

        [DataMember]
        public int MaxVideoCount { get; set; }

        [DataMember]
        public string VideoId { get; set; }

        [DataMember]
        public string VideoName { get; set; }

        [DataMember]
        public string PlaylistId { get; set; }

        [DataMember]
        public string PlaylistName { get; set; }

        [DataMember]
        public int TargetEncodingSetUnid { get; set; }

    }
}
