using VelbeNo.Client.Models;

namespace SymeNix.AppServices.Models
{
    /// <summary>
    /// Settings for polling livestream availability and for the hero stage service.
    /// </summary>
    public class LiveEventSettings
	{
        /// <summary>
        /// The service URL to check if the livestream available
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Link LiveStreamServiceUrl { get; set; }


        /// <summary>
        /// The timer counter for check livestream available
        /// </summary>
        [System.Runtime.Serialization.DataMember]
		public int LiveStreamCounter { get; set; }

		/// <summary>
		/// The cdn service endpoint URI.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string LiveStreamCdnServiceUrl { get; set; }

		/// <summary>
		/// The live stream placeholder image.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string LiveStreamImageUrl { get; set; }

        /// <summary>
        /// The service URL of the hero stage.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Link HeroStageServiceUrl { get; set; }
    }
}
