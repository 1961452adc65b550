namespace Syritia.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A command that's not connected to a specific sender but rather a 'core' command that has no sender at all, for
    /// example 'Open' or 'Add New'.
    /// </summary>
    public class GlobalSyritiaCommand : Command
    {
        /// <summary>
        /// Each instance uses either the parameterless pair or the with-params pair. Every
        /// constructor sets exactly one execute delegate, and a state delegate is optional.
        /// </summary>
        private ExecuteCommandMethod executeMethod;
        private CommandStateMethod stateMethod;

        private ExecuteCommandMethodWithParams executeMethodParams;
        private CommandStateMethodWithParams stateMethodParams;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSyritiaCommand"/> class.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="executeMethod">The delegate method that's executed when the command is executed.</param>
        /// <param name="stateMethod">The delegate method that determines the current state of the command.</param>
        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethod executeMethod, CommandStateMethod stateMethod)
        {
            // This overload requires both delegates. The execute check comes first, so when both
            // are null the exception names executeMethod.
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }
            else if (stateMethod == null)
            {
                throw new ArgumentNullException("stateMethod");
            }

            // The name is not checked and may be null or empty.
            this.OriginalName = originalName;
            this.executeMethod = executeMethod;
            this.stateMethod = stateMethod;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSyritiaCommand"/> class. This overload is meant to be used with
        /// parameters passed to the <see cref="Command.Execute" /> and <see cref="Command.GetCommandState" /> methods.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="executeMethodWithParams">The delegate method that's executed when the command is executed.</param>
        /// <param name="stateMethodWithParams">The delegate method that determines the current state of the command.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params")]
        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams, CommandStateMethodWithParams stateMethodWithParams)
        {
            // The same rules as the parameterless three-argument overload apply, for delegates
            // that receive the context and parameters.
            if (executeMethodWithParams == null)
            {
                throw new ArgumentNullException("executeMethodWithParams");
            }

            if (stateMethodWithParams == null)
            {
                throw new ArgumentNullException("stateMethodWithParams");
            }

            this.OriginalName = originalName;
            this.executeMethodParams = executeMethodWithParams;
            this.stateMethodParams = stateMethodWithParams;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSyritiaCommand"/> class.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="executeMethod">The delegate method that's executed when the command is executed.</param>
        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethod executeMethod)
        {
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            // Without a state delegate, GetCommandState falls back to the base and reports
            // Enabled.
            this.OriginalName = originalName;
            this.executeMethod = executeMethod;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSyritiaCommand" /> class. This overload is meant to be used with
        /// parameters passed to the <see cref="Syritia.Components.Command.Execute" /> and
        ///  <see cref="Syritia.Components.Command.GetCommandState" /> methods.
        /// </summary>
        /// <param name="originalName">The original name.</param>
        /// <param name="executeMethodWithParams">The execute method with parameters.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params")]
        public GlobalSyritiaCommand(string originalName, ExecuteCommandMethodWithParams executeMethodWithParams)
        {
            if (executeMethodWithParams == null)
            {
                throw new ArgumentNullException("executeMethodWithParams");
            }

            // Only the execute delegate is required here. The state falls back to Enabled.
            this.OriginalName = originalName;
            this.executeMethodParams = executeMethodWithParams;
        }

        /// <summary>
        /// A method for determining the state of a command.
        /// </summary>
        /// <returns>A value that describes the state of the command.</returns>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate CommandStates CommandStateMethod();

        /// <summary>
        /// A method for determining the state of a command from a context and parameters.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>A value that describes the state of the command.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate CommandStates CommandStateMethodWithParams(object context, params object[] parameters);

        /// <summary>
        /// The executed command method.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void ExecuteCommandMethod();

        /// <summary>
        /// The executed command method that receives a context and parameters.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Params")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void ExecuteCommandMethodWithParams(object context, params object[] parameters);

        /// <summary>
        /// Gets the state of the command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        /// The command's current state.
        /// </returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The parameterless delegate is checked first and never sees the context or
            // parameters. With no state delegate at all, the base reports Enabled.
            if (this.stateMethod != null)
            {
                return this.stateMethod();
            }
            else if (this.stateMethodParams != null)
            {
                return this.stateMethodParams(context, parameters);
            }

            return base.GetCommandState(context, parameters);
        }

        /// <summary>
        /// Called when the command is activated.
        /// </summary>
        /// <param name="context">The context in which the command is executed. Generally
        /// this is an object stating who the sender of the command is.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // A constructor always sets exactly one execute delegate, so executeMethodParams is
            // set whenever executeMethod is null. The parameterless delegate does not receive the
            // context or parameters.
            if (this.executeMethod != null)
            {
                this.executeMethod();
            }
            else
            {
                this.executeMethodParams(context, parameters);
            }
        }
    }
}
