/*
 * Language selector view-model contract with a read-only CultureInfo DialogResult and an Init
 * method.
 */
using System.ComponentModel;
using System.Globalization;

namespace BootstrapperApplication.UI
{
    public interface ILanguageSelectorViewModel : IViewModel, INotifyPropertyChanged
    {
        CultureInfo DialogResult { get; }

        void Init();
    }
}
