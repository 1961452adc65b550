/*
 * Button view-model contract with an Enabled flag, a RequestInvoke method taking an object
 * parameter, and an InvokeRequested event carrying InvokeRequestEventArgs.
 */
using System.ComponentModel;

namespace BootstrapperApplication.UI
{
    public interface IButtonViewModel : IViewModel, INotifyPropertyChanged
    {
        bool Enabled { get; set; }

        void RequestInvoke(object parameter);

        event System.EventHandler<InvokeRequestEventArgs> InvokeRequested;
    }
}
