namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// Application page view base interface containing native view position name
    /// </summary>
    public interface IModelView
    {
        /// <summary>
        /// Native view position identifier, like "NavigationHome"
        /// </summary>
        string Name { get; }
    }
}
