/*
 * Root view-model contract with a nullable DialogResult and Init, Apply and CanCancel methods.
 */
using System.ComponentModel;

namespace BootstrapperApplication.UI
{
    public interface IRootViewModel : IViewModel, INotifyPropertyChanged
    {
        bool? DialogResult { get; }

        void Init();

        void Apply();

        bool CanCancel();
    }
}
