namespace Syritia.UIFramework
{
    using System;

    /// <summary>
    /// Handles the change of a context value.
    /// </summary>
    public delegate void ContextValueChangedEventHandler(object sender, ContextValueChangedEventArgs e);

    /// <summary>
    /// The old and the new value of a context.
    /// </summary>
    public class ContextValueChangedEventArgs : EventArgs
    {
        public ContextValueChangedEventArgs(object oldValue, object newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>Gets the value before the change.</summary>
        public object OldValue { get; private set; }

        /// <summary>Gets the value after the change.</summary>
        public object NewValue { get; private set; }
    }
}
