using System;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// One wizard button of a page. RequestInvoke lets the page press the button itself; the root
    /// window's ButtonCommand runs its command when this is the current page's button.
    /// </summary>
    public sealed class ButtonViewModel : ViewModelBase, IButtonViewModel
    {
        private bool enabled;

        public event EventHandler<InvokeRequestEventArgs> InvokeRequested;

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }

        public void RequestInvoke(object parameter)
        {
            InvokeRequested?.Invoke(this, new InvokeRequestEventArgs(parameter));
        }
    }
}
