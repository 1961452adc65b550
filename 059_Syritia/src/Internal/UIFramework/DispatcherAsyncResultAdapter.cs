namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Threading;
    using System.Windows.Threading;

    /// <summary>
    /// Adapts the dispatcher async result to the standard IAsyncResult.
    /// </summary>
    internal class DispatcherAsyncResultAdapter : IAsyncResult
    {
        /// <summary>
        /// The operation
        /// </summary>
        private DispatcherOperation m_op;
        
        /// <summary>
        /// The AsyncState
        /// </summary>
        private object m_state = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAsyncResultAdapter"/> class.
        /// </summary>
        /// <param name="operation">The operation object</param>
        public DispatcherAsyncResultAdapter(DispatcherOperation operation)
        {
            // The operation is not checked for null; IsCompleted dereferences it.
            m_op = operation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAsyncResultAdapter"/> class.
        /// </summary>
        /// <param name="operation">The operation object</param>
        /// <param name="state">The state object.</param>
        public DispatcherAsyncResultAdapter(DispatcherOperation operation, object state) :
            this(operation)
        {
            m_state = state;
        }

        /// <summary>
        /// Gets the dispatcher operation.
        /// </summary>
        public DispatcherOperation Operation
        {
            get
            {
                return m_op;
            }
        }

        #region IAsyncResult Members

        /// <summary>
        /// Gets a user-defined object that qualifies or contains information about an asynchronous operation.
        /// </summary>
        public object AsyncState
        {
            get
            {
                return m_state;
            }
        }

        /// <summary>
        /// Gets a WaitHandle that is used to wait for an asynchronous operation to complete.
        /// </summary>
        public WaitHandle AsyncWaitHandle
        {
            get
            {
                // No wait handle is provided, so callers must poll IsCompleted or wait on the
                // operation itself.
                return null;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the asynchronous operation completed synchronously.
        /// </summary>
        public bool CompletedSynchronously
        {
            get
            {
                // Dispatcher operations are queued, so completion is always reported as
                // asynchronous.
                return false;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the asynchronous operation has completed.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                // Aborted or pending operations both report false here.
                return m_op.Status == DispatcherOperationStatus.Completed;
            }
        }

        #endregion
    }
}
