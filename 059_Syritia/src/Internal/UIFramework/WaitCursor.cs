namespace Syritia.Internal.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.Windows.Input;

    /// <summary>
    /// Class to temporarily change the cursor that is used.
    /// </summary>
    internal class WaitCursor : IDisposable
    {
        /// <summary>
        /// The sync to come in the right context
        /// </summary>
        private readonly ISynchronizeInvoke synchronizeInvoke;

        /// <summary>
        /// The old cursor
        /// </summary>
        private Cursor oldCursor;

        /// <summary>
        /// Flag whether dispose has been called already or not.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitCursor"/> class.
        /// </summary>
        /// <param name="synchronizeInvoke">The sync to come in the right context.</param>
        internal WaitCursor(ISynchronizeInvoke synchronizeInvoke)
        {
            this.synchronizeInvoke = synchronizeInvoke;
            SetWaitCursor();
        }

        /// <summary>
        /// Dispose the object and reset the default cursor.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the wait cursor.
        /// </summary>
        private void SetWaitCursor()
        {
            if (synchronizeInvoke != null && synchronizeInvoke.InvokeRequired)
            {
                // Not on the UI thread: the change is posted asynchronously, so the cursor may
                // switch only after the constructor returns.
                synchronizeInvoke.BeginInvoke(new Action(SetWaitCursor), null);
            }
            else
            {
                // The previous override is kept so nested wait cursors restore the cursor that was
                // active before this one.
                oldCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
            }
        }

        /// <summary>
        /// Resets the cursor.
        /// </summary>
        private void ResetCursor()
        {
            if (synchronizeInvoke != null && synchronizeInvoke.InvokeRequired)
            {
                // Posted asynchronously like SetWaitCursor; the queued reset runs after the queued
                // set because both go through the same invoker.
                synchronizeInvoke.BeginInvoke(new Action(ResetCursor), null);
            }
            else
            {
                Mouse.OverrideCursor = oldCursor;
                oldCursor = null;
            }
        }

        private void Dispose(bool disposing)
        {
            // Guards against restoring the cursor twice when Dispose is called more than once.
            if (!disposed)
            {
                if (disposing)
                {
                    ResetCursor();
                }

                disposed = true;
            }
        }
    }
}
