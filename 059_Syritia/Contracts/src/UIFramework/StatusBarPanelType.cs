namespace Syritia.UIFramework
{
    /// <summary>
    /// What a status bar panel shows.
    /// </summary>
    public enum StatusBarPanelType
    {
        Text,
        Image,
        TextImage,
        UIControl,
        Separator,
        Progress,
        CommandMessage,

        /// <summary>The zoom slider, a panel that shows its control.</summary>
        ZoomSlider = UIControl
    }
}
