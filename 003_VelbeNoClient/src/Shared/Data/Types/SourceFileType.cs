namespace VelbeNo.Client.Shared.Data.Types
{
    /// <summary>
    /// FTP is zero, so an unset source reads as FTP.
    /// </summary>
    public enum SourceFileType
    {
        FTP = 0,

        /// <summary>
        /// Physische Datei kopieren
        /// </summary>
        LocalFile =1,
        Youtube=2,
        AzureBlobStorage=3,

        /// <summary>
        /// EntryUrl ist für SourceUrl, URL ist für die HbbTV Ausgabe
        /// </summary>
        WebUrl=4
    }
}
