/*
 * Platform contract to initialize, create and unsubscribe from notifications.
 */
namespace MelmeVex.Interfaces
{
    public interface INotificationManager
    {
        void Init();

        void CreateNotification(string title, string message, string command, string videoId);

        void Unsubcribe();
    }
}
