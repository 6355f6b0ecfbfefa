/*
 * Platform contract for opening the app's settings.
 */
namespace MelmeVex.Interfaces
{
    public interface ISettingsHelper
    {
        void OpenAppSettings();
    }
}
