using System;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// This class defines an argument for solely commamds that subscribe
    /// to the ICommand.CanExecuteChanged event.
    /// Such commands based on the parameter.
    /// </summary>
    /// <remarks>
    /// A more appropriate architecture would be to pass
    /// a Func{object, bool} but Avalon dos not support it in bindings.
    /// </remarks>
    public class CommandCanExecuteParameter
    {
        /// <summary>
        /// Initializes a new instance of the CommandCanExecuteParameter class.
        /// </summary>
        /// <param name="parameter"></param>
        public CommandCanExecuteParameter(object parameter)
        {
            this.Parameter = parameter;
        }

        /// <summary>
        /// Returns the value of the parameter.
        /// </summary>
        public object Parameter { get; private set; }

        /// <summary>
        /// Requests are sent for the same Parameter repeatedly. This way,
        /// you can track repeated requests for a parameter. E.g.
        /// checking a menu could result in requesting command states, whereas
        /// just (de)selecting an item does nothing when it is already selected.
        /// </summary>
        public object CurrentValue { get; set; }
    }
}
