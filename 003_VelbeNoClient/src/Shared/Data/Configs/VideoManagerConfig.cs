/*
 * Data contract holding a media-service account name and key, its storage connection string, an
 * app id, and a storage account name and key.
 */
using System.Runtime.Serialization;

namespace VelbeNo.Client.Shared.Data.Configs
{
    [DataContract]
    public class VideoManagerConfig
    {
        [DataMember]
        public string AmsAccountName { get; set; }

        [DataMember]
        public string AmsAccountKey { get; set; }

        [DataMember]
        public string AmsStorageAccountConnectionString { get; set; }

        [DataMember]
        public int AppUnid { get; set; }

        [DataMember]
        public string StorageAccountName { get; set; }

        [DataMember]
        public string StorageAccountKey { get; set; }

    }
}
