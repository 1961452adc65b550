/*
 * Runs the shared lifecycle and progress arithmetic for every topology-scan state. The manager
 * holds one current state; ChangeState detaches the old state's event handlers, installs the new
 * state and calls its Start. Start logs and subscribes to abort requests. An abort marks the state
 * as cancelling, runs CancelOperations asynchronously and waits for CancelationFinishedEvent,
 * which each subclass sets when its work stops. Progress helpers split 0–100 evenly across an
 * outer collection and, within each outer item, across an inner collection.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.TopologyScan.States;
using Syritia.Internal.Fdt.Container.Manager;
using System.Collections.Generic;

namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Base class for all states used by topology scanning.
    /// </summary>
    internal abstract class BaseState : IScanState
    {
        /// <summary>
        /// Delegate type used only so that CancelOperations can be started asynchronously with
        /// BeginInvoke from the abort handler.
        /// </summary>
        private delegate void CancelOperationsDelegate();

        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);

        private readonly TopologyScanManager manager;
        private Syritia.Fdt.Container.TopologyScanState topologyScanStateValue;
        /// <summary>
        /// Set only by the abort handler; subclasses poll it inside their loops and stop early when
        /// it becomes true.
        /// </summary>
        private bool startCancelationFlag;
        /// <summary>
        /// Subclasses set this when their work has stopped or when they have no work, and the abort
        /// handler waits on it.
        /// </summary>
        private readonly AutoResetEvent cancelationFinishedEvent;
        /// <summary>
        /// Absolute progress of the outer collection, advanced by percentagePerItem for each
        /// finished outer item.
        /// </summary>
        private double currentProgressPercentage;       
        /// <summary>
        /// Progress within the current outer item; it is reset to zero each time an outer item
        /// completes.
        /// </summary>
        private double currentSubProgressPercentage;
        /// <summary>
        /// Share of the 100 percent given to each outer item; it starts at 100 so that an empty or
        /// null collection counts as a single step.
        /// </summary>
        private double percentagePerItem = 100.0;
        /// <summary>
        /// Share given to each inner item, as a part of percentagePerItem and not of the whole 100.
        /// </summary>
        private double percentagePerSubItem = 100.0;

        protected TopologyScanManager Manager
        {
            get { return manager; }
        }

        public Syritia.Fdt.Container.TopologyScanState TopologyScanStateValue
        {
            get { return topologyScanStateValue; }
        }

        protected bool StartCancelationFlag
        {
            get { return startCancelationFlag; }
        }

        protected AutoResetEvent CancelationFinishedEvent
        {
            get { return cancelationFinishedEvent; }
        }

        public BaseState(TopologyScanManager manager, Syritia.Fdt.Container.TopologyScanState topologyScanStateValue)
        {
            this.manager = manager;
            this.topologyScanStateValue = topologyScanStateValue;
            startCancelationFlag = false;
            // The event starts unsignalled, so an abort waits until the running state sets it or
            // until the timeout expires.
            cancelationFinishedEvent = new AutoResetEvent(false);
        }

        protected virtual void AttachManagerEvents()
        {
            // Every state listens for aborts; subclasses add their own events by overriding this
            // method and calling the base.
            this.Manager.AbortScanOccured += new EventHandler(Manager_AbortScanOccured);
        }

        protected virtual void DetachManagerEvents()
        {
            this.Manager.AbortScanOccured -= new EventHandler(Manager_AbortScanOccured);
        }

        public virtual void Start()
        {
            TraceWrapper.WriteMessageToLog(traceSource, "State " + topologyScanStateValue.ToString() + " started.", TraceEventType.Information);
            AttachManagerEvents();
        }

        /// <summary>
        /// The handler switches the reported state to Cancelation first, so the ReportProgress
        /// overloads stop sending normal progress while cancellation progress is reported
        /// separately.
        /// </summary>
        private void Manager_AbortScanOccured(object sender, EventArgs e)
        {
            startCancelationFlag = true;
            topologyScanStateValue = Syritia.Fdt.Container.TopologyScanState.Cancelation;

            //nicht synchron arbeiten!
            CancelOperationsDelegate cancelOperations = new CancelOperationsDelegate(CancelOperations);
            // Because cancellation runs on a pool thread, this handler can go straight on to
            // waiting instead of blocking on CancelOperations.
            cancelOperations.BeginInvoke(null, null);//begins async execution of CancelOperations in method thread pool

            ReportCancelationProgress(0);

            // Waits at most 20 seconds; an AutoResetEvent that was already set by an idle or
            // waiting state makes this return true at once.
            var result = WaitHandle.WaitAll(new WaitHandle[] { CancelationFinishedEvent }, TimeSpan.FromSeconds(20), true);

           ReportCancelationProgress(100);

            // The scan is ended as Aborted in both outcomes; the result only decides which message
            // is logged.
            if (result)
            {
                TraceWrapper.WriteMessageToLog(traceSource, "All operations could be canceled in time!", TraceEventType.Information);

                this.Manager.EndTopologyScan(Syritia.Fdt.Container.AfterTopologyScanState.Aborted);
            }
            else
            {
                TraceWrapper.WriteMessageToLog(traceSource, "Not all operations could be canceled in time!", TraceEventType.Warning);

                this.Manager.EndTopologyScan(Syritia.Fdt.Container.AfterTopologyScanState.Aborted);
            }

            // The handler belongs to the current state, so this call also detaches its own
            // handlers before the idle state starts listening.
            ChangeState(new IdleState(this.Manager));
        }

        /// <summary>
        /// Empty hook; a state that starts asynchronous work overrides it to stop that work.
        /// </summary>
        protected virtual void CancelOperations()
        {
        }

        /// <summary>
        /// Start runs synchronously inside this call, so a chain of states that hand off directly
        /// nests on one call stack. The chain returns only when a state that waits for a manager
        /// event has started.
        /// </summary>
        protected void ChangeState(BaseState newState)
        {
            DetachManagerEvents();
            this.Manager.CurrentState = newState;
            newState.Start();
        }

        private void ReportCancelationProgress(short percentage)
        {
            Manager.OnProgressChanged(percentage, Syritia.Fdt.Container.TopologyScanState.Cancelation);
        }

        /// <summary>
        /// Reports the absolute percentage.
        /// </summary>
        /// <param name="percentage">The percentage to report (Value range 0 to 100).</param>
        public void ReportProgress(short percentage)
        {
            // While cancelling, regular progress is dropped so that it cannot interleave with the
            // 0 and 100 reports of the cancellation.
            if (TopologyScanStateValue != Syritia.Fdt.Container.TopologyScanState.Cancelation)
            {
                Manager.OnProgressChanged(percentage, TopologyScanStateValue);
            }
        }

        /// <summary>
        /// Inits the progress. After a collecton was iterated through you need to call the 
        /// ReportProgress() and InitSubProgress() Method.
        /// </summary>
        /// <typeparam name="T">Item type of collection.</typeparam>
        /// <param name="collection">The collection.</param>
        protected void InitProgress<T>(ICollection<T> collection)
        {
            currentProgressPercentage = 0;
            percentagePerItem = 100;

            if (collection != null && collection.Count > 0)
            {
                // Example: 4 channels give 25 per channel; 3 give 33.33…, and the reported values
                // after rounding are 33, 67 and 100.
                percentagePerItem = 100.0 / collection.Count;
            }
        }

        /// <summary>
        /// Sets the progress to the current position. Inits sub progress calculation.
        /// </summary>
        protected void ReportProgress()
        {
            currentSubProgressPercentage = 0;
            currentProgressPercentage += percentagePerItem;
            // Convert.ToInt16 rounds to the nearest integer rather than truncating, so fractional
            // shares accumulate in the double and only the reported value is rounded.
            ReportProgress(Convert.ToInt16(currentProgressPercentage));
        }

        /// <summary>
        /// Inits the sub progress. After a sub collecton was iterated through you need to  
        /// call the ReportSubProgress()
        /// </summary>
        /// <typeparam name="T">Item type of collection.</typeparam>
        /// <param name="collection">The collection.</param>
        protected void InitSubProgress<T>(ICollection<T> collection)
        {
            currentSubProgressPercentage = 0;
            percentagePerSubItem = percentagePerItem;

            if (collection != null && collection.Count > 0)
            {
                // Example: with 25 per outer item and 5 inner items, each inner item adds 5.
                percentagePerSubItem = percentagePerItem / collection.Count;
            }
        }

        /// <summary>
        /// Reports sub progress in an absolute way.
        /// </summary>
        protected void ReportSubProgress()
        {
            currentSubProgressPercentage += percentagePerSubItem;
            // Example: after 2 of 4 outer items (50) and 3 of 5 inner items (15), the reported
            // value is 65.
            ReportProgress(Convert.ToInt16(currentProgressPercentage + currentSubProgressPercentage));
        }

        /// <summary>
        /// Reports a sub progress sub percentage.
        /// </summary>
        /// <param name="subPercentage">The percentage (range 0 - 100)</param>
        protected void ReportSubProgress(short subPercentage)
        {
            // Maps a 0–100 value onto the current outer item's share: with 25 per item, a current
            // value of 50 and subPercentage 40, the report is 50 + 10 = 60.
            ReportProgress(Convert.ToInt16(currentProgressPercentage + (subPercentage * percentagePerItem) / 100));
        }
    }
}
