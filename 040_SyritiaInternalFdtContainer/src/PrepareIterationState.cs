/*
 * Runs after topology building to decide whether the scan continues. It walks the channels under
 * the DTM just scanned and queues every gateway DTM that supports IDtm2 in the shared
 * StateContext. If the queue now holds more than the current DTM, another ScanState pass starts.
 * Otherwise the scan is ended as Completed and the machine returns to IdleState.
 */
using System.Diagnostics;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;

namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// State of state machine for topology scans which queues the gateways found 
    /// below the scanned dtm for further scan iterations. 
    /// </summary>
    internal class PrepareIterationState : BaseState
    {        
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);

        public PrepareIterationState(TopologyScanManager manager)
            : base(manager, Syritia.Fdt.Container.TopologyScanState.PrepareIteration)
        {

        }

        public override void Start()
        {
            base.Start();

            AddGatewaysToScanQueue();

            // Gateways are queued even when an abort has arrived; only the choice of next state is
            // skipped, and the finished event is set instead.
            if (!StartCancelationFlag)
            {
                // The queue head is still the DTM just scanned; an iteration is needed only when
                // something is queued behind it.
                if (IsIterationRequired())
                {
                    ChangeState(new ScanState(this.Manager));
                }
                else//no iteration -> no unscanned gateways
                {
                    // The scan is ended before the idle state starts, so a new request can only be
                    // accepted after completion has been reported.
                    this.Manager.EndTopologyScan(Syritia.Fdt.Container.AfterTopologyScanState.Completed);

                    ChangeState(new IdleState(this.Manager));
                }
            }
            else
            {
                CancelationFinishedEvent.Set();
            }
        }

        /// <summary>
        /// Determines whether an iteration is required. 
        /// </summary>
        /// <returns>
        /// <c>true</c> if an iteration is required; otherwise, <c>false</c>.
        /// </returns>
        private bool IsIterationRequired()
        {
            // Example: the queue holds the root and two gateways, so its count of 3 is greater
            // than 1 and another pass follows.
            return Manager.CurrentStateContext.UnscannedDtmProxyExists;
        }

        /// <summary>
        /// Adds Gateways to scan queue.
        /// </summary>
        private void AddGatewaysToScanQueue()
        {
            IDtmProxy currentRootGateway = Manager.CurrentStateContext.CurrentDtmProxyToScan;
            if (currentRootGateway != null)
            {
                // All channels of the current DTM are walked, so a gateway that was already under
                // a channel is queued as well as a newly added one.
                foreach (var dtmChild in currentRootGateway.Children)
                {
                    IFdtChannelProxy fdtChannelProxy = dtmChild as IFdtChannelProxy;
                    if (fdtChannelProxy != null)
                    {
                        foreach (var childNode in fdtChannelProxy.Children)
                        {
                            IDtmProxy dtmProxy = childNode as IDtmProxy;

                            if (dtmProxy != null)
                            {
                                // Both conditions are required: non-gateway devices and gateways
                                // without IDtm2 support are not scanned further.
                                if (dtmProxy.DtmType == Syritia.Fdt.Container.DtmType.Gateway && dtmProxy.SupportsIDtm2 == true)
                                {
                                    Manager.CurrentStateContext.AddDtmToScan(dtmProxy);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
