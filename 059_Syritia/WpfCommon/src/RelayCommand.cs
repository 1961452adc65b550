namespace Syritia.WpfCommon
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that calls the given methods; WPF asks it again whenever it requeries its commands.
    /// </summary>
    public sealed class RelayCommand : ICommand, IDisposable
    {
        private Action<object> execute;
        private Predicate<object> canExecute;

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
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
            return this.execute != null && (this.canExecute == null || this.canExecute(parameter));
        }

        public void Execute(object parameter)
        {
            if (this.execute != null)
            {
                this.execute(parameter);
            }
        }

        /// <summary>Drops the methods, so the command can no longer run.</summary>
        public void Dispose()
        {
            this.execute = null;
            this.canExecute = null;
        }
    }
}
