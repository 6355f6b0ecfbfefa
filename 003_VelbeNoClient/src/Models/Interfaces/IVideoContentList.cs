using System.Collections.Generic;

namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Holder class for list of VIdeoContentItems
    /// </summary>
    public interface IVideoContentList
    {
		/// <summary>
		/// List title
		/// </summary>
		string Title { get; set; } 

        /// <summary>
        /// List Subtitle
        /// </summary>
		string Subtitle { get; set; }

        /// <summary>
        /// List summary
        /// </summary>
		string Summary { get; set; }

		/// <summary>
		/// Channel id for list contents
		/// </summary>
		string ChannelCode { get; set; }

		/// <summary>
		/// Channel unid for list contents
		/// </summary>
		int ChannelUnid { get; set; }
	}
}
