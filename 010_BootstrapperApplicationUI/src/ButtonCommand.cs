using System;
using System.Windows.Input;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// The command of one root window button. Button is the current page's button model: when the
    /// page calls its RequestInvoke, the command runs as if the button had been clicked, on the
    /// UI dispatcher.
    /// </summary>
    public sealed class ButtonCommand : ICommand
    {
        private readonly RelayCommand command;
        private IButtonViewModel button;

        public ButtonCommand(RelayCommand command)
        {
            this.command = command;
        }

        public IButtonViewModel Button
        {
            get
            {
                return button;
            }
            set
            {
                if (button != null)
                {
                    button.InvokeRequested -= OnInvokeRequested;
                }

                button = value;

                if (button != null)
                {
                    button.InvokeRequested += OnInvokeRequested;
                }
            }
        }

        public event EventHandler CanExecuteChanged
        {
            add { command.CanExecuteChanged += value; }
            remove { command.CanExecuteChanged -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return command.CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            command.Execute(parameter);
        }

        private void OnInvokeRequested(object sender, InvokeRequestEventArgs e)
        {
            BootstrapperApplicationDispatcher.InvokeIfRequired(() => command.Execute(e.Parameter));
        }
    }
}
