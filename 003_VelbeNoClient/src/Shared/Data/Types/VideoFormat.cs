namespace VelbeNo.Client.Shared.Data.Types
{
    /// <summary>
    /// Uhd is zero, so an unset format reads as Ultra HD.
    /// </summary>
    public enum VideoFormat
    {
        /// <summary>
        /// Ultra HD
        /// </summary>
        Uhd = 0
    }
}
