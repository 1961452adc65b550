namespace Syritia.Components
{
    /// <summary>
    /// A decorator for commands.
    /// </summary>
    public abstract class CommandDecorator : Command, ICommandDecorator
    {
        /// <summary>
        /// Storage for the `SystemName` variable.
        /// </summary>
        private string systemName;

        /// <summary>
        /// Storage for the `Command` variable.
        /// </summary>
        private Command command;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandDecorator"/> class.
        /// </summary>
        protected CommandDecorator()
        {
        }

        /// <summary>
        /// Gets or sets the system name of the command.
        /// </summary>
        /// <value>The system name of the command.</value>
        public string SystemName
        {
            get
            {
                return this.systemName;
            }

            set
            {
                this.systemName = value;
            }
        }

        /// <summary>
        /// Gets or sets the command that this object is decorating.
        /// </summary>
        /// <value>A `Command` object.</value>
        public Command Command
        {
            get
            {
                return this.command;
            }

            set
            {
                // Copies the wrapped command's name so the decorator's ToString and trace text
                // match it. Later renames of the wrapped command are not followed, and assigning
                // null keeps the previous name.
                this.command = value;
                if (value != null)
                {
                    this.OriginalName = this.command.OriginalName;
                }
            }
        }

        /// <summary>
        /// Gets the state of the command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The decorated command's current state.</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Command must be set before this is called. The state always comes from the wrapped
            // command.
            return this.command.GetCommandState(context, parameters);
        }

        /// <summary>
        /// Creates a clone of the current `ICommandDecorator` instance.
        /// </summary>
        /// <returns>A clone of the `ICommandDecorator` object.</returns>
        public abstract ICommandDecorator Clone();

        /// <summary>
        /// Executes the specified context.
        /// </summary>
        /// <param name="context">The context in which the command is executed. Generally
        /// this is an object stating who the sender of the command is.</param>
        /// <param name="parameters">The parameters.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // Calls the wrapped command's own Execute, so its trace scope and logical operation
            // nest inside the decorator's.
            this.command.Execute(context, parameters);
        }
    }
}
