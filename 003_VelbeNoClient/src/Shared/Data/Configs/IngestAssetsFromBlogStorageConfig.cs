/*
 * Settings for ingesting from a storage container: source container name, allowed video and image
 * extensions, a delete-source flag and a default encoding set id.
 */
namespace VelbeNo.Client.Shared.Data.Configs
{
    public class IngestAssetsFromBlogStorageConfig
    {
        public string SourceConatinerName { get; set; }

        public string[] AllowedVideoExtensions { get; set; }

        public string[] AllowedImageExtensions { get; set; }

        public bool DeleteIngestedSourceFiles { get; set; }

        public int DefaultEncodingSetUnid { get; set; }
    }
}
