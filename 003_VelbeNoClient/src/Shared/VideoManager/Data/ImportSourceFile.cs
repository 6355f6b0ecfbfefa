/*
 * One source file with a type string, a Primary flag and four location-detail objects; nothing
 * here enforces that exactly one location is set.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportSourceFile
    {
        public string SourceFileType { get; set; }

        public bool Primary { get; set; }

        public ImportFTPCredentials ImportFTPCredentials { get; set; }

        public ImportLocalFileCredentials ImportLocalFileCredentials { get; set; }

        public ImportAzureStorageCredentials ImportAzureStorageCredentials { get; set; }

        public ImportWebUrlCredentials ImportWebUrlCredentials { get; set; }

    }
}
