namespace VelbeNo.Client.Models.Interfaces
{
	/// <summary>
	/// Interface for service response object
	/// </summary>
	public interface IServiceResult
	{
		/// <summary>
		/// Response front header
		/// </summary>
		ServiceResultHeader Header { get; set; }

		/// <summary>
		/// Get Data body
		/// </summary>
		/// <returns></returns>
		AbstractData GetAbstractData();
	}
}
