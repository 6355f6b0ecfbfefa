/*
 * Read-only contract for zone items: Id, Duration as int, and LifetimeType as string.
 */
namespace VelbeNo.Client.Models.Interfaces
{
	public interface IZoneItemData
	{
		string Id { get; }
		int Duration { get; }
		string LifetimeType { get; }
	}
}
