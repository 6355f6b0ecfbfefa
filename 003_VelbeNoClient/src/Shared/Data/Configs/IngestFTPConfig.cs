/*
 * Settings bag for an FTP ingest run: FTP, SMTP and CDN server names with their login pairs, email
 * sender and recipients, folder and link values, image size, an item id and three behaviour flags.
 * Every property is a plain auto-property with no checks.
 */
using System.Runtime.Serialization;

namespace VelbeNo.Client.Shared.Data.Configs
{
    /// <summary>
    /// Under DataContract, DataContractSerializer writes only members marked DataMember; every
    /// property here carries the mark, so a new property must be marked too to be included.
    /// </summary>
    [DataContract]
    public class IngestFTPConfig
    {
        [DataMember]
        public int AppUnid { get; set; }

        [DataMember]
        public string FtpServer { get; set; }

        [DataMember]
        public string FtpUsername { get; set; }

        [DataMember]
        public string FtpPassword { get; set; }

        [DataMember]
        public string FtpListName { get; set; }

        [DataMember]
        public string ChannelSetName { get; set; }

        [DataMember]
        public string SmtpServer { get; set; }

        [DataMember]
        public string EmailUsername { get; set; }

        [DataMember]
        public string EmailPassword { get; set; }

        [DataMember]
        public string EmailFrom { get; set; }

        [DataMember]
        public string EmailTo { get; set; }

        [DataMember]
        public string CdnServer { get; set; }

        [DataMember]
        public string CdnUsername { get; set; }

        [DataMember]
        public string CdnPassword { get; set; }

        [DataMember]
        public string FileLink { get; set; }

        [DataMember]
        public string RootFolder { get; set; }

        /// <summary>
        /// Width and height are kept as strings, not numbers, so any parsing is up to the reader.
        /// </summary>
        [DataMember]
        public string ImageWidth { get; set; }

        [DataMember]
        public string ImageHeight { get; set; }

        [DataMember]
        public string ItemId { get; set; }

        [DataMember]
        public bool ValidationMode { get; set; }

        [DataMember]
        public bool RollbackEnabled { get; set; }

        [DataMember]
        public bool DeleteSourceFiles { get; set; }

        [DataMember]
        public string ValidationEmails { get; set; }

    }
}
