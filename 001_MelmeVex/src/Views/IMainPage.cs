/*
 * Contract for the main page to switch to a named section.
 */
namespace MelmeVex.Views
{
    public interface IMainPage
    {
        void GoToSection(string section);
    }
}
