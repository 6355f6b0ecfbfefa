namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// App commands base interface
    /// </summary>
    public interface IModelCommand
    {
        /// <summary>
        /// Deserialization matches on this value with "Command" added back, so it must stay without
        /// the suffix.
        /// </summary>
        string Name { get; }
    }
}
