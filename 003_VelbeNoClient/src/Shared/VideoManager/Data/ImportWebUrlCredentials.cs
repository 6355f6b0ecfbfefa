/*
 * Locates one file by a web URL and a file name.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportWebUrlCredentials
    {
        public string WebUrl { get; set; }

        public string Filename { get; set; }

    }
}
