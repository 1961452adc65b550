/*
 * Base view-model contract: a settable Visible flag, with property-change notification through
 * INotifyPropertyChanged.
 */
using System.ComponentModel;

namespace BootstrapperApplication.UI
{
    public interface IViewModel : INotifyPropertyChanged
    {
        bool Visible { get; set; }
    }
}
