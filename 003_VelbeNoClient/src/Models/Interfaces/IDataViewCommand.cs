namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Tuple holder for ViewModel and it's next command
    /// </summary>
    public interface IDataViewCommand
    {
        /// <summary>
        /// View
        /// </summary>
        ModelView View { get; set; }

        /// <summary>
        /// Next command
        /// </summary>
        IModelCommand Command { get; set; }
    }
}
