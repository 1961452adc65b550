/*
 * Wraps an action and an optional condition as an ICommand. CanExecuteChanged forwards handlers to
 * WPF's CommandManager.RequerySuggested, so bound controls re-check CanExecute when WPF requeries,
 * not when this class raises anything.
 */
using System;
using System.Windows.Input;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// Runs an action; without a canExecute function it can always execute.
    /// </summary>
    public sealed class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute?.Invoke() ?? true;
        }

        public void Execute(object parameter)
        {
            // Runs unconditionally: Execute never checks canExecute, so callers that invoke it
            // directly bypass a false condition.
            execute();
        }
    }
}
