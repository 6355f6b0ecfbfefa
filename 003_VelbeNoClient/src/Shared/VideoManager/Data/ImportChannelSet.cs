/*
 * A channel set to import: its id, name, title and country code.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportChannelSet
    {
        public int ChannelSetUnid { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public string CountryCode { get; set; }
    }
}
