namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Response front header 
    /// </summary>
    public interface IServiceResultHeader
    {
        /// <summary>
        /// Error flag and Code
        /// </summary>
        ServiceResultHeaderError Error { get; set; }
        
        /// <summary>
        /// Clientside data type, like "Channel", "Layer", "Subtitle", "Video", "Settings", etc.
        /// </summary>
        string DataType { get; set; }
    }
}
