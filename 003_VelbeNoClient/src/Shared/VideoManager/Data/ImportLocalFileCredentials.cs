/*
 * Locates one local file by a path and a file name.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportLocalFileCredentials
    {
        public string Path { get; set; }

        public string Filename { get; set; }

    }
}
