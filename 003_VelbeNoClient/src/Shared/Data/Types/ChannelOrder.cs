using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace VelbeNo.Client.Shared.Data.Types
{
	/// <summary>
	/// Sortig types for video lists
	/// </summary>
	public enum ChannelOrder
	{
		/// <summary>
		/// 0
		/// </summary>
		Title,
		/// <summary>
		/// 1
		/// </summary>
		PubDate,
		/// <summary>
		/// 2
		/// </summary>
		Order,
		/// <summary>
		/// 3
		/// </summary>
		CreateDate,
        /// <summary>
        /// 4
        /// </summary>
		ActiveTo
	}
}
