/*
 * Removes the existing child DTMs of the DTM being scanned before the scan results are rebuilt,
 * then hands over to BuildTopologyState. Whether removal runs depends on the RemovedSubTopology
 * flag in the shared context. Once any removal in the scan succeeds, later passes over queued
 * gateways skip this step.
 */
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;
namespace Syritia.Internal.Fdt.Container
{
    internal class RemoveSubTopologyState : BaseState
    {
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);

        public RemoveSubTopologyState(TopologyScanManager manager)
            : base(manager, Syritia.Fdt.Container.TopologyScanState.RemoveSubTopology)
        {
        }

        public override void Start()
        {
            base.Start();

            // The flag belongs to the StateContext, not to this state, so it persists across all
            // iterations of one scan.
            if (Manager.CurrentStateContext.RemovedSubTopology == false)
            {
                RemoveSubTopologySync();
            }

            // Removal is synchronous, so an abort that arrived during it is acknowledged only
            // after it returns.
            if (!StartCancelationFlag)
                ChangeState(new BuildTopologyState(this.Manager));
            else
                CancelationFinishedEvent.Set();
        }

        private void RemoveSubTopologySync()
        {
            ReportProgress(0);

            IDtmProxy dtmProxy = Manager.CurrentStateContext.CurrentDtmProxyToScan;

            InitProgress(dtmProxy.DtmChildren);

            foreach (IDtmProxy dtmChild in dtmProxy.DtmChildren)
            {
                if (StartCancelationFlag)
                    return;

                // A failed removal is logged and the loop continues with the next child; only
                // successful removals set the flag.
                if (!this.Manager.SyritiaFdtContainer.DtmManager.RemoveChild(dtmChild))
                    TraceWrapper.WriteMessageToLog(traceSource, "Error during removing of sub topology.", TraceEventType.Error);
                else
                    Manager.CurrentStateContext.RemovedSubTopology = true;

                ReportProgress();
            }

            ReportProgress(100);
        }
    }
}
