/*
 * Refers to a parent content item by id and external id.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportParentContentItem
    {
        public int ContentItemUnid { get; set; }

        public string ExternalId { get; set; }

    }
}
