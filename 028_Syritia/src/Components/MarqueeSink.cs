namespace Syritia.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// An `IMarquee` object that represents an sink without notification.
    /// </summary>
    public sealed class MarqueeSink : IMarquee
    {
        /// <summary>
        /// The sink only stores state and raises events. Nothing is displayed unless a handler does
        /// it.
        /// </summary>
        private bool cancelPossible;
        private bool cancelRequested;
        private string currentMessage = string.Empty;

        /// <summary>
        /// Occurs when the operation beings.
        /// </summary>
        public event EventHandler Beginning;

        /// <summary>
        /// Occurs when the operation ends.
        /// </summary>
        public event EventHandler Ending;

        /// <summary>
        /// Occurs when the text to be displayed is changed.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Occurs when the cancel possibility is changed.
        /// </summary>
        public event EventHandler CancelPossibleChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the operation should be cancelled. By default, this value is false.
        /// </summary>
        /// <value><c>true</c> if cancel is requested; otherwise <c>false</c>.</value>
        public bool Cancel
        {
            get
            {
                // Cancel and CancelRequested read the same field, so a request set through Cancel
                // is seen by CancelRequested.
                return this.cancelRequested;
            }

            set
            {
                this.cancelRequested = value;
            }
        }

        /// <summary>
        /// Begins the operation and signals the entity listening for this call that an operation has started.
        /// </summary>
        public void Begin()
        {
            // Both flags are cleared without raising CancelPossibleChanged, so listeners must read
            // Cancelable again after Beginning.
            this.cancelPossible = false;
            this.cancelRequested = false;
            if (this.Beginning != null)
            {
                this.Beginning(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ends the operation and signals the entity listening for this call that the operation has terminated
        /// with or without cancellation.
        /// </summary>
        public void End()
        {
            // Clearing the text first means TextChanged is raised before Ending.
            this.Text = string.Empty;

            if (this.Ending != null)
            {
                this.Ending(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value>The message text.</value>
        public string Text
        {
            get
            {
                return this.currentMessage;
            }

            set
            {
                // TextChanged is raised on every assignment, even when the text is unchanged.
                this.currentMessage = value;

                if (this.TextChanged != null)
                {
                    this.TextChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether cancellation of the operation is requested.
        /// </summary>
        /// <value><c>true</c> if the operation should be cancelled; otherwise; <c>false</c>.</value>
        public bool CancelRequested
        {
            get
            {
                return this.cancelRequested;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether cancellation of the operation is possible.
        /// </summary>
        /// <value><c>true</c> if cancelling the operation is possible; otherwise; <c>false</c>.</value>
        public bool Cancelable
        {
            get
            {
                return this.cancelPossible;
            }

            set
            {
                // CancelPossibleChanged is raised on every assignment, whether or not the value
                // changed.
                this.cancelPossible = value;

                if (this.CancelPossibleChanged != null)
                {
                    this.CancelPossibleChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
