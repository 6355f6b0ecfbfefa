/*
 * Locates one file on an FTP server: server URL, login pair, path and file name.
 */
namespace VelbeNo.Client.Shared.VideoManager.Data
{
    public class ImportFTPCredentials
    {
        public string ServerUrl { get; set; } 

        public string Username { get; set; }

        public string Password { get; set; }

        public string Path { get; set; }

        public string Filename { get; set; }

    }
}
