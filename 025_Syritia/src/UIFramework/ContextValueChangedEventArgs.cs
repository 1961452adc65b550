namespace Syritia.UIFramework
{
    /// <summary>Event args for context value changed notification.</summary>
    public class ContextValueChangedEventArgs : System.EventArgs
    {
        private IContext context;

        /// <summary>
        /// Keeps the context itself, not its value at construction time.
        /// </summary>
        public ContextValueChangedEventArgs(IContext context)
        {
            this.context = context;
        }

        /// <summary>Gets the new value.</summary>
        public object NewValue
        {
            // Reads the context on every access, so a later change is visible. A null context
            // throws here.
            get { return context.Value; }
        }
    }
}
