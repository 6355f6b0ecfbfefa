/*
 * Groups the promo settings and live-event settings in one object.
 */
namespace SymeNix.AppServices.Models
{
    public class AppStartSettings
    {
        public PromoSettings PromoSettings { get; set; }
        public LiveEventSettings LiveEventSettings { get; set; }

        public AppStartSettings()
        {
        }
    }
}
