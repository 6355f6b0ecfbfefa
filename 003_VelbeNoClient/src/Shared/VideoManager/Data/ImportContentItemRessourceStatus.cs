/*
 * Four progress flags for a resource: asset, locator, temp download and database record.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportContentItemRessourceStatus
    {
        public bool IsAssetCreated { get; set; }

        public bool IsLocatorCreated { get; set; }

        public bool IsDowloadedToTemp { get; set;}

        public bool IsCreatedInDB { get; set; }

    }
}
