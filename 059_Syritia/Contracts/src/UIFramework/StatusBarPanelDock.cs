namespace Syritia.UIFramework
{
    /// <summary>
    /// The side of the status bar that a panel sits on.
    /// </summary>
    public enum StatusBarPanelDock
    {
        Left,
        Right
    }
}
