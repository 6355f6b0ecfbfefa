namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// The data of one zone.
    /// </summary>
    public interface IZoneData
    {
    }
}
