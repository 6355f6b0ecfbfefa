/*
 * Platform contract for keeping the screen on and closing or restarting the app.
 */
namespace MelmeVex.Interfaces
{
    public interface IScreenManager
    {
        void KeepScreenOn(bool on);

        void CloseApp();

		void RestartApp();
    }
}
