/*
 * Encoding request settings: target encoding and set ids, a channel id, a resource id, a thumbnail
 * timestamp string, and an encode-all flag defaulting to false.
 */
namespace VelbeNo.Client.Shared.Data.Configs
{
    public class VideoEncodingConfig
    {
        public int TargetEncodingUnid { get; set; }

        public int TargetEncodingSetUnid { get; set; }

        public int ChannelUnid { get; set; }

        public bool EncodeAllVideos { get; set; } = false;

        public int ContentItemRessourceUnid { get; set; }

        public string ThumbnailTimestamp { get; set; }

    }
}
