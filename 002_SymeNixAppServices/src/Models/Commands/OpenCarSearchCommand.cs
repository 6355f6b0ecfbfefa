using VelbeNo.Client.Models.Commands;
using Newtonsoft.Json;

namespace SymeNix.AppServices.Models.Commands
{
	/// <summary>
	/// Command that opens the car search, passing the filter text through unchanged.
	/// </summary>
	public class OpenCarSearchCommand : AbstractCommand
	{
		/// <summary>
		/// Gets or sets the filter of the sought car.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public string Filters { get; set; }
	}
}
