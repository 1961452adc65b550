/*
 * Returns the IViewModel that belongs to a given IView instance.
 */
namespace BootstrapperApplication.UI
{
    public interface IViewModelLocator
    {
        IViewModel GetViewModel(IView view);
    }
}
