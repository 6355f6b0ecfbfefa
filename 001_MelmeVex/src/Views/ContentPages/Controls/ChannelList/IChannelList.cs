namespace MelmeVex.Views.ContentPages.Controls.ChannelList
{
    /// <summary>
    /// Marks a page whose content is made of ChannelList rows that load their tiles through
    /// the page's ChannelList_LoadData.
    /// </summary>
    public interface IChannelList
    {
    }
}
