/*
 * Carries one arbitrary object as event data; the parameter is fixed after construction.
 */
using System;

namespace BootstrapperApplication.UI
{
    public sealed class InvokeRequestEventArgs : EventArgs
    {
        public InvokeRequestEventArgs(object parameter)
        {
            this.Parameter = parameter;
        }

        public object Parameter { get; private set; }
    }
}
