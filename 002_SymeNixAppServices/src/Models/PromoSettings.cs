using VelbeNo.Client.Models;

namespace SymeNix.AppServices.Models
{
	/// <summary>
	/// Promotion and live event timing; the start and the server's current time come both as text
	/// and as seconds, so a countdown can be computed from the two seconds values.
	/// </summary>
	public class PromoSettings
	{
		/// <summary>
		/// Gets or sets the Code of the promotion.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Code { get; set; }

		/// <summary>
		/// Gets or sets the Title of the promotion.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the MediaUrl of the promotion.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string MediaUrl { get; set; }

		/// <summary>
		/// Gets or sets the LiveEventStart of the promotion.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string LiveEventStart { get; set; }

		/// <summary>
		/// Gets or sets the LiveEventUtsSeconds of the promotion.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int LiveEventUtsSeconds { get; set; }

	
		/// <summary>
		/// Gets or sets the DateTimeNow of the promotion.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string DateTimeNow { get; set; }

		/// <summary>
		/// Gets or sets the CurrentUtcSeconds of the promotion.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public int CurrentUtcSeconds { get; set; }
	}
}
