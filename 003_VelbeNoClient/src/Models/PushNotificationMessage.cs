/*
 * Pairs a push-notification command with the video id it refers to.
 */
namespace VelbeNo.Client.Models
{
    public class PushNotificationMessage
    {
        public PushNotificationCommand Command { get; set; }

        public string VideoId { get; set; }
    }
}
