/*
 * Groups two string settings, one for Android and one for iOS.
 */
namespace VelbeNo.Client.Services.Settings
{
    public class AppCenterSettings
    {
        public string AndroidAppSecret { get; set; }

        public string iOSAppSecret { get; set; }
    }
}
