namespace Syritia.MPOnline
{
    /// <summary>
    /// Signature that subscribers must match to be told a program download failed.
    /// </summary>
    public delegate void DownloadFailedEventHandler(object sender, DownloadFailedEventArgs args);
}
