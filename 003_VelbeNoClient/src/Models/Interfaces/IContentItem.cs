namespace VelbeNo.Client.Models.Interfaces
{
    /// <summary>
    /// One item of a content list.
    /// </summary>
    public interface IContentItem
    {
    }
}
