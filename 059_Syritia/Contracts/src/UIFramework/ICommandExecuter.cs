namespace Syritia.UIFramework
{
    /// <summary>
    /// The object of a framework window that commands run on, when it is not the window's control; a window
    /// offers it as a service.
    /// </summary>
    public interface ICommandExecuter
    {
    }
}
