namespace Syritia.Components
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// The component framework as its components see it: it creates the components that the
    /// configuration lists, finds them and their services, and drives start-up and termination.
    /// </summary>
    public interface ISyritiaComponentFramework : IServiceProvider
    {
        /// <summary>Raised when the components complete their start-up, in a first pass.</summary>
        event EventHandler StartupCompleting;

        /// <summary>Raised when the start-up of all components is complete.</summary>
        event EventHandler StartupCompleted;

        /// <summary>Raised before termination; a handler may cancel it.</summary>
        event CancelEventHandler Terminating;

        /// <summary>Raised after termination.</summary>
        event EventHandler Terminated;

        /// <summary>Gets or sets whether the program works with a user (dialogs may be shown).</summary>
        bool UserInteractive { get; set; }

        /// <summary>Gets a component by its configured name.</summary>
        IComponent GetComponent(string name);

        /// <summary>Tells whether the configuration lists a component of that name.</summary>
        bool IsComponentAvailable(string name);

        /// <summary>Asks all components whether the program may end.</summary>
        bool CanTerminate();

        /// <summary>Disposes all components and saves the user configuration.</summary>
        void Terminate();

        /// <summary>Reports an exception that no caller can handle.</summary>
        void ReportUnexpectedException(Exception exception, string message);
    }

    /// <summary>
    /// A component that offers commands to the user interface.
    /// </summary>
    public interface ISyritiaCommandProvider : IComponent
    {
        /// <summary>Gets the <see cref="Command"/> objects of the component.</summary>
        IEnumerable Commands { get; }
    }
}
