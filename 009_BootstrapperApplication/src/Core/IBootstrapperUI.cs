namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The setup dialog; true when setup ran to its end, false or null when the user left it.
    /// </summary>
    public interface IBootstrapperUI
    {
        bool? ShowDialog();
    }
}
