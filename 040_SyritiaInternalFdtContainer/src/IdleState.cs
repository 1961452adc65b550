/*
 * Waits between scans for a scan request from the manager. A valid request creates a new
 * StateContext, either for a whole DTM or for one of its channels. It then raises
 * BeforeTopologyScan and hands over to BeforeScanState. Like BeforeScanState, it signals
 * cancellation as finished on start, because it has no work to stop.
 */
using System;
using System.Diagnostics;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;

namespace Syritia.Internal.Fdt.Container
{
    internal class IdleState : BaseState
    {
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);

        public IdleState(TopologyScanManager manager)
            : base(manager, Syritia.Fdt.Container.TopologyScanState.None)
        {

        }

        protected override void AttachManagerEvents()
        {
            base.AttachManagerEvents();
            this.Manager.ScanRequestOccured += new EventHandler<ScanRequestEventArgs>(Manager_ScanRequestOccured);
        }

        protected override void DetachManagerEvents()
        {
            base.DetachManagerEvents();
            this.Manager.ScanRequestOccured -= new EventHandler<ScanRequestEventArgs>(Manager_ScanRequestOccured);
        }

        private void Manager_ScanRequestOccured(object sender, ScanRequestEventArgs e)
        {
            // A request without a DTM proxy is only logged, and the state remains idle and
            // subscribed.
            if (e.DtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, "A scan request for dtm proxy [" + e.DtmProxy.Name + "] occured.", TraceEventType.Information);

                // Without a channel the whole DTM is scanned; with one, the context also records
                // that channel as the root of a sub-topology scan.
                if (e.FdtChannelProxy == null)
                {
                    this.Manager.CurrentStateContext = new StateContext(e.DtmProxy);
                }
                else//sub topology
                {
                    this.Manager.CurrentStateContext = new StateContext(e.DtmProxy, e.FdtChannelProxy);
                }

                // The context is replaced before the event is raised, so handlers of
                // BeforeTopologyScan already see the new scan's context.
                this.Manager.OnBeforeTopologyScan(new BeforeTopologyScanEventArgs());

                ChangeState(new BeforeScanState(this.Manager));
            }
            else
            {
                TraceWrapper.WriteMessageToLog(traceSource, "A scan request occured, but no dtm proxy has been specified.", TraceEventType.Error);
            }
        }

        public override void Start()
        {
            base.Start();
            // The event is set in advance, so an abort received while idle ends without the
            // 20-second wait.
            CancelationFinishedEvent.Set();
        }
    }
}
