namespace Syritia.UIFramework
{
    /// <summary>
    /// The control of a control bar.
    /// </summary>
    public interface IControlBar
    {
    }
}
