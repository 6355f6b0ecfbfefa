/*
 * Wraps an enum of eight names, each two parts joined by an underscore, such as App_Settings and
 * VideoManager_Channels.
 */
namespace VelbeNo.Client.Shared
{
    public class NameSpaceName
    {

        public enum Values
        {
            VideoManager_Channels,
            VideoManager_Tags,
            VideoManager_SearchTags,
            App_Settings,
            App_Legal,
            AppMenu_CovControl,
            AppMenu_TargetCovControl,
            AppMenu_Ressources
        }

    }
}
