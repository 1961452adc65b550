namespace Syritia.Components
{
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Represents an Syritia command.
    /// </summary>
    public abstract class Command
    {
        /// <summary>
        /// Storage for the 'OriginalName' property.
        /// </summary>
        private string originalName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="Command"/> class.
        /// </summary>
        protected Command()
        {
        }

        /// <summary>
        /// Gets or sets the original name of the command.
        /// </summary>
        /// <value>An untranslated name.</value>
        public string OriginalName
        {
            get
            {
                return this.originalName;
            }

            set
            {
                this.originalName = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of the command.
        /// </summary>
        /// <value>The state of the command.</value>
        public CommandStates CommandState { get; set; }

        /// <summary>
        /// Gets the state of the command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The command's current state.</returns>
        public virtual CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Ignores context and parameters, so every command is enabled unless a derived class
            // overrides this.
            return CommandStates.Enabled;
        }

        /// <summary>
        /// Executes the specified context.
        /// </summary>
        /// <param name="context">The context in which the command is executed. Generally
        /// this is an object stating who the sender of the command is.</param>
        /// <param name="parameters">The parameters.</param>
        public void Execute(object context, params object[] parameters)
        {
            string executingText;
            if (context == null)
            {
                // A null context marks a global command, so the trace text names no sender.
                executingText = string.Format(CultureInfo.CurrentCulture, Resources.ExecutingAsGlobalCommand, this.ToString());
            }
            else
            {
                executingText = string.Format(CultureInfo.CurrentCulture, Resources.ExecutingCommand, this.ToString(), context.ToString());
            }

            using (Tracing.Indent(Tracing.SyritiaCommands, executingText))
            {
                // Started inside the indent scope and stopped in finally, so the logical operation
                // stack stays balanced even when OnExecute throws, and the two scopes close in
                // reverse order.
                Trace.CorrelationManager.StartLogicalOperation();
                try
                {
                    this.OnExecute(context, parameters);
                }
                finally
                {
                    Trace.CorrelationManager.StopLogicalOperation();
                }
            }
        }

        /// <summary>
        /// Gets a string that represents the command.
        /// </summary>
        /// <returns>The name of the command.</returns>
        public override string ToString()
        {
            // Returns OriginalName, which starts empty, so an unnamed command appears as an empty
            // name in the trace text.
            return this.originalName;
        }

        /// <summary>
        /// Called when the command is activated.
        /// </summary>
        /// <param name="context">The context in which the command is executed. Generally
        /// this is an object stating who the sender of the command is.</param>
        /// <param name="parameters">The parameters.</param>
        protected abstract void OnExecute(object context, params object[] parameters);
    }
}
