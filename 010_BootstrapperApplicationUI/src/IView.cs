/*
 * Minimal view contract: each view holds a settable IViewModel reference.
 */
namespace BootstrapperApplication.UI
{
    public interface IView
    {
        IViewModel ViewModel { get; set; }
    }
}
