/*
 * Pairs a ContentItemRessourceUnid with a duration counted in whole days.
 */
namespace VelbeNo.Client.Shared.Data.Configs
{
    public class CreateLocatorConfig
    {
        public int ContentItemRessourceUnid { get; set; }

        public int DurationInDays { get; set; }
    }
}
