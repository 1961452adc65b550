/*
 * Page view-model contract with six button view models: print, previous, next, apply, finish and
 * cancel. Each is get-only, so callers cannot replace a button through this interface.
 */
using System.ComponentModel;

namespace BootstrapperApplication.UI
{
    public interface IPageViewModel : IViewModel, INotifyPropertyChanged
    {
        IButtonViewModel PrintButton { get; }

        IButtonViewModel PreviousButton { get; }

        IButtonViewModel NextButton { get; }

        IButtonViewModel ApplyButton { get; }

        IButtonViewModel FinishButton { get; }

        IButtonViewModel CancelButton { get; }
    }
}
