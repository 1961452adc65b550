namespace Syritia.MPOnline
{
    /// <summary>
    /// Signature that subscribers must match to be told a program download failed.
    /// </summary>
    public delegate void DownloadFailedEventHandler(object sender, DownloadFailedEventArgs args);

    /// <summary>
    /// Tells which file could not be downloaded, and why.
    /// </summary>
    public class DownloadFailedEventArgs : System.EventArgs
    {
        public DownloadFailedEventArgs(string fileName, System.Exception error)
        {
            FileName = fileName;
            Error = error;
        }

        public string FileName { get; private set; }

        public System.Exception Error { get; private set; }
    }
}
