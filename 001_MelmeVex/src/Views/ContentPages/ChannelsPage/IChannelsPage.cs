/*
 * Contract for a channels page that can switch to a named section.
 */
namespace MelmeVex.Views.ContentPages.ChannelsPage
{
    public interface IChannelsPage
    {
        void GoToSection(string section);
    }
}
