/*
 * Locates one file in a storage container: account name and key, container and file name.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportAzureStorageCredentials
    {
        public string AccountName { get; set; }

        public string AccountKey { get; set; }

        public string Container { get; set; }

        public string Filename { get; set; }
    }
}
