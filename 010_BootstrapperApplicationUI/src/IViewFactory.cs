/*
 * Factory contract that builds an IView for a given string id.
 */
namespace BootstrapperApplication.UI
{
    public interface IViewFactory
    {
        IView CreateView(string id);
    }
}
