namespace BATDesktopServiceFramework
{
    /// <summary>
    /// Subject sent in the "subject" query parameter of a download link; the download page reads it
    /// as a DownloadSubject.
    /// </summary>
    public enum ServiceSubject
    {
        /// <summary>
        /// The Business Analysis Tool installer (DownloadSubject.dsInstall)
        /// </summary>
        Bat = 1
    }
}
