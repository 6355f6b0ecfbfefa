namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// A data model object; the element type of content and menu lists.
    /// </summary>
    public interface IAbstractData
    {
    }
}
