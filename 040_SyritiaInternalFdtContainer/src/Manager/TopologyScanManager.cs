using System;
using System.Diagnostics;
using System.Threading;
using System.Resources;
using System.Windows.Forms;

using Syritia.Fdt.Container;

using Syritia.Fdt.Container.TopologyScan.States;

namespace Syritia.Internal.Fdt.Container.Manager
{
    /// <summary>
    /// Turns the public scan requests into internal events that the active scan state subscribes
    /// to. It also raises the public scan notifications, mostly asynchronously, with partial
    /// results delivered strictly in order.
    /// </summary>
    internal class TopologyScanManager : ITopologyScanManager
    {
        static TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);


        #region ITopologyScanManager Members

        private IScanState currentState = null;
        /// <summary>
        /// Gets or sets the current state of the scan process.
        /// </summary>
        /// <value>The current state.</value>
        public IScanState CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }
        
        private StateContext currentStateContext;
        internal StateContext CurrentStateContext
        {
            get { return currentStateContext; }
            set { currentStateContext = value; }
        }

        /// <summary>
        /// Occurs when a topology scan task is beginning.
        /// </summary>
        public event EventHandler<BeforeTopologyScanEventArgs> BeforeTopologyScan;
        internal virtual void OnBeforeTopologyScan(BeforeTopologyScanEventArgs args)
        {
            if (BeforeTopologyScan != null)
            {
                foreach (EventHandler<BeforeTopologyScanEventArgs> evt in BeforeTopologyScan.GetInvocationList())
                {
                    evt.BeginInvoke(this, args, null, null);
                }
                // The caller is held for 100 ms after dispatch. Handlers are not awaited and may
                // still be running when this returns. Because EndInvoke is never called,
                // exceptions thrown by handlers do not reach the caller.
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Occurs when a topology scan task has ended.
        /// </summary>
        public event EventHandler<AfterTopologyScanEventArgs> AfterTopologyScan;

        private bool isErrorOccured = false;
        /// <summary>
        /// Raises the <see cref="E:AfterTopologyScan"/> event.
        /// </summary>
        /// <param name="args">The instance containing the event data.</param>
        protected virtual void OnAfterTopologyScan(AfterTopologyScanEventArgs args)
        {
            // Any error reported since the last scan request turns the outcome into Failure.
            // Canceled is kept as it is, so an aborted scan is never reported as failed.
            if (isErrorOccured == true && args.AfterTopologyScanState != AfterTopologyScanState.Canceled)
            {
                args.AfterTopologyScanState = AfterTopologyScanState.Failure;
            }
            if (AfterTopologyScan != null)
            {
                foreach (EventHandler<AfterTopologyScanEventArgs> evt in AfterTopologyScan.GetInvocationList())
                {
                    evt.BeginInvoke(this, args, null, null);
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Occurs when the scan process got partial scan result.
        /// </summary>
        public event EventHandler<PartialTopologyScanResultEventArgs> PartialTopologyScanResult;

        /// <summary>
        /// Raises the <see cref="E:PartialTopologyScanResult"/> event.
        /// </summary>
        /// <param name="args">The instance containing the event data.</param>
        internal virtual void OnPartialTopologyScanResult(PartialTopologyScanResultEventArgs args)
        {
            /* 
             * For this event the synchronous call should be used
             * to maintain the order in which the message are generated.
             */
            if (PartialTopologyScanResult != null)
            {
                // Each handler runs on the thread pool, but the next one starts only after the
                // previous one has completed, so partial results reach subscribers in the order
                // they were produced.
                foreach (EventHandler<PartialTopologyScanResultEventArgs> evt in PartialTopologyScanResult.GetInvocationList()) 
                {
                    IAsyncResult result = evt.BeginInvoke(this, args, null, null);
                    while (result.IsCompleted == false)
                    {
                        // Pending window messages are pumped once before the wait. WaitOne(-1)
                        // then blocks with no timeout until the handler finishes, so the loop body
                        // normally runs only once.
                        Application.DoEvents();
                        result.AsyncWaitHandle.WaitOne(-1, false);
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when an exception occurs.
        /// </summary>
        public event EventHandler<TopologyScanErrorOccuredEventArgs> ErrorOccured;

        /// <summary>
        /// Raises the <see cref="E:ErrorOccured"/> event.
        /// </summary>
        /// <param name="args">The instance containing the event data.</param>
        internal virtual void OnErrorOccured(TopologyScanErrorOccuredEventArgs args)
        {
            // The flag is set before the handlers run and is cleared only by BeginScanRequest. It
            // therefore covers every error from the start of the current scan.
            isErrorOccured = true;
            if (ErrorOccured != null)
            {
                // Unlike the other public events, this one is raised synchronously on the calling
                // thread. An exception thrown by a handler propagates to whoever reported the
                // error.
                ErrorOccured(this, args);
            }
        }

        /// <summary>
        /// Occurs when topology scan progress change.
        /// </summary>
        public event EventHandler<TopologyScanProgressChangedEventArgs> ProgressChanged;
        /// <summary>
        /// Raises the <see cref="E:ProgressChanged"/> event.
        /// </summary>
        /// <param name="percent">The percent.</param>
        /// <param name="state">The state.</param>
        internal virtual void OnProgressChanged(short percent, TopologyScanState state)
        {
            if (ProgressChanged != null)
            {
                foreach (EventHandler<TopologyScanProgressChangedEventArgs> evt in ProgressChanged.GetInvocationList())
                {
                    // Each handler receives its own args instance.
                    evt.BeginInvoke(this, new TopologyScanProgressChangedEventArgs(percent, state), null, null);
                }
                System.Threading.Thread.Sleep(100);
            }
        }
        #endregion

        #region Internal events

        /// <summary>
        /// These internal events are raised with delegate BeginInvoke, which needs a delegate with
        /// exactly one target. The replacing add accessors keep each delegate at one target or
        /// null.
        /// </summary>
        private event EventHandler<ScanRequestEventArgs> scanRequestOccured;
        private event EventHandler continueScanOccured;
        private event EventHandler abortScanOccured;
        private event EventHandler<ScanResponseEventArgs> scanResponseOccured;
        private event EventHandler<PartialTopologyScanResultEventArgs> finalScanResultOccured;


        /// <summary>
        /// Occurs when a request for scan is occurred.
        /// </summary>
        internal event EventHandler<ScanRequestEventArgs> ScanRequestOccured
        {
            add
            {
                // Adding a handler replaces whatever was stored instead of combining with it, so
                // only the most recently added handler is ever called. The same holds for the
                // other four internal events. Removal still subtracts.
                scanRequestOccured = value;
            }
            remove
            {
                scanRequestOccured -= value;
            }
        }

        /// <summary>
        /// Occurs when a request for continuation of the scan is occured.
        /// </summary>
        internal event EventHandler ContinueScanOccured
        {
            add
            {
                continueScanOccured =  value;
            }
            remove
            {
                continueScanOccured -= value;
            }
        }

        /// <summary>
        /// Occurs when a request for abbort of the scan is occured.
        /// </summary>
        internal event EventHandler AbortScanOccured
        {
            add
            {
                abortScanOccured = value;
            }
            remove
            {
                abortScanOccured -= value;
            }
        }

        /// <summary>
        /// Occurs when a response is recieved.
        /// </summary>
        internal event EventHandler<ScanResponseEventArgs> ScanResponseOccured
        {
            add
            {
                scanResponseOccured =  value;
            }
            remove
            {
                scanResponseOccured -= value;
            }
        }

        /// <summary>
        /// Occurs when a final scan result is occurred.
        /// </summary>
        internal event EventHandler<PartialTopologyScanResultEventArgs> FinalScanResultOccured
        {
            add
            {
                finalScanResultOccured = value;
            }
            remove
            {
                finalScanResultOccured -= value;
            }
        }
        /// <summary>
        /// Raises the <see cref="E:ScanRequestOccured"/> event.
        /// </summary>
        protected virtual void OnScanRequestOccured(IDtmProxy dtmProxy)
        {
            if (scanRequestOccured != null)
            {
                // Returns at once. The scan request is handled on a thread-pool thread, and
                // nothing is raised when no state has subscribed.
                scanRequestOccured.BeginInvoke(this, new ScanRequestEventArgs(dtmProxy), null, null);
            }
        }
        /// <summary>
        /// Raises the <see cref="E:ScanRequestOccured"/> event.
        /// </summary>
        protected virtual void OnScanRequestOccured(IDtmProxy dtmProxy, IFdtChannelProxy fdtChannelProxy)
        {
            if (scanRequestOccured != null)
            {
                scanRequestOccured.BeginInvoke(this, new ScanRequestEventArgs(dtmProxy, fdtChannelProxy), null, null);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ContinueScanOccured"/> event.
        /// </summary>
        private void OnContinueScanOccured()
        {
            // Milliseconds.
            int totalTimeout = 1000;
            // Waits for a continue handler to be attached, polling every 100 ms up to
            // totalTimeout. With 1000 the waits happen at i = 0, 100 … 900, so at most ten sleeps,
            // about 1 s. If no handler shows up by then, the continue request is dropped without
            // any signal.
            for (int i = 0; continueScanOccured == null && i < totalTimeout; i += 100)
            {
                Thread.Sleep(100);
            }
            if (continueScanOccured != null)
            {
                continueScanOccured.BeginInvoke(this, EventArgs.Empty, null, null);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:AbortScanOccured"/> event.
        /// </summary>
        private void OnAbortScanOccured()
        {
            if (abortScanOccured != null)
            {
                abortScanOccured.BeginInvoke(this, EventArgs.Empty, null, null);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ScanResponseOccured"/> event.
        /// </summary>
        /// <param name="scannedNode">The node being scanned.</param>
        /// <param name="response">The response string.</param>
        protected virtual void OnScanResponseOccured(IProjectNode scannedNode, string response)
        {
            if (scanResponseOccured != null)
            {
                scanResponseOccured.BeginInvoke(this, new ScanResponseEventArgs(scannedNode, response), null, null);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:FinalScanResultOccured"/> event.
        /// </summary>
        /// <param name="scanResult">The scan result.</param>
        protected virtual void OnFinalScanResultOccured(IScanDtm scanResult)
        {
            if (finalScanResultOccured != null)
            {
                // Final results use the same args type as partial results but go only to the
                // single subscribed state, not to the public PartialTopologyScanResult event.
                finalScanResultOccured.BeginInvoke(this, new PartialTopologyScanResultEventArgs(scanResult), null, null);
            }
        }
        #endregion


        #region Properties
        internal SyritiaFdtContainer SyritiaFdtContainer
        {
            get
            {
                return syritiaFdtContainer;
            }
        }

        internal bool IsErrorOccured
        {
            get
            {
                return isErrorOccured;
            }
        }
        #endregion

        #region Constructor
        private readonly SyritiaFdtContainer syritiaFdtContainer = null;
        /// <summary>
        /// One manager is shared per process and created on the first GetInstance call.
        /// </summary>
        static ITopologyScanManager topologyScanManager = null;
        private TopologyScanManager(SyritiaFdtContainer container)
        {
            Debug.Assert(container != null);
            this.syritiaFdtContainer = container;
            // The manager always starts in IdleState. That state is started inside the
            // constructor, before the instance is stored in the static field.
            this.CurrentState = new IdleState(this);
            ((BaseState)this.CurrentState).Start();
        } 
        #endregion

        #region ITopologyScanManager Members


        /// <summary>
        /// Requests a scan on the specified dtm proxy.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        public void BeginScanRequest(IDtmProxy dtmProxy)
        {
            // Resets the error flag so an earlier scan's errors do not mark this scan as failed.
            // The reset happens before the request is dispatched.
            this.isErrorOccured = false;
            TraceWrapper.WriteMessageToLogDebug(traceSource, null, "TopologyScanManager.BeginScanRequest called", TraceEventType.Verbose);
            OnScanRequestOccured(dtmProxy);
        }

        /// <summary>
        /// Requests a scan on the specified dtm proxy and fdt channel.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelProxy">The FDT channel proxy.</param>
        public void BeginScanRequest(IDtmProxy dtmProxy, IFdtChannelProxy fdtChannelProxy)
        {
            this.isErrorOccured = false;
            TraceWrapper.WriteMessageToLogDebug(traceSource, null, "TopologyScanManager.BeginScanRequest called", TraceEventType.Verbose);
            OnScanRequestOccured(dtmProxy, fdtChannelProxy);
        }

        /// <summary>
        /// Requests a continuation of the scan.
        /// </summary>
        public void BeginContinueScan()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, null, "TopologyScanManager.BeginContinueScan called", TraceEventType.Verbose);
            OnContinueScanOccured();
        }

        /// <summary>
        /// Requests an abbort of the scan.
        /// </summary>
        public void BeginAbortScan()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, null, "TopologyScanManager.BeginAbortScan called", TraceEventType.Verbose);
            OnAbortScanOccured();
        }

        /// <summary>
        /// Passes a scan response for a particular node.
        /// </summary>
        /// <param name="scannedNode">The node being scanned.</param>
        /// <param name="response">The response string.</param>
        public void BeginProcessScanResponse(IProjectNode scannedNode, string response)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, null, "TopologyScanManager.BeginProcessScanResponse called", TraceEventType.Verbose);
            OnScanResponseOccured(scannedNode, response);
        }

        /// <summary>
        /// Process scan result for a scanned Dtm.
        /// </summary>
        /// <param name="scanDtm">The scan DTM.</param>
        public virtual void BeginProcessFinalScanResult(IScanDtm scanDtm)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, null, "TopologyScanManager.BeginProcessFinalScanResult called", TraceEventType.Verbose);
            OnFinalScanResultOccured(scanDtm);
        }
        #endregion

        internal void EndTopologyScan(AfterTopologyScanState state)
        {
            // CurrentStateContext must have been assigned before the scan ends, or this
            // dereference throws. The last scanned DTM's progress is forced to 100 before
            // completion is announced.
            if (this.currentStateContext.CurrentDtmProxyToScan != null)
            {
                syritiaFdtContainer.OnProgress(this.currentStateContext.CurrentDtmProxyToScan.SystemTag, string.Empty, 100, false);
            }

            // OnAfterTopologyScan may still rewrite the state to Failure if an error was recorded.
            this.OnAfterTopologyScan(new AfterTopologyScanEventArgs(state));
        }

        public static ITopologyScanManager GetInstance(SyritiaFdtContainer syritiaFdtContainer)
        {
            // The container passed on the first call is the one kept. Later calls return the
            // existing instance and ignore their argument.
            if (topologyScanManager == null)
            {
                topologyScanManager = new TopologyScanManager(syritiaFdtContainer);
            }
            return topologyScanManager;
        }
    }
}
