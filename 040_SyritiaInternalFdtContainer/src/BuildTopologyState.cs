/*
 * Turns the match results of a finished scan into topology changes. For each scanned channel and
 * each result node, it takes the user-selected match, or else the automatic match. It adds a clone
 * of that DTM proxy as a child of the channel and passes the child's bus address to the channel
 * through a one-device DeviceList. Progress is split over channels and their nodes. Afterwards the
 * state moves to PrepareIterationState, or on cancellation only signals that it has stopped.
 */
using System;
using System.Diagnostics;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;
using Syritia.Internal.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container
{
    internal class BuildTopologyState : BaseState
    {        
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);

        public BuildTopologyState(TopologyScanManager manager)
            : base(manager, Syritia.Fdt.Container.TopologyScanState.BuildTopology)
        {

        }

        public override void Start()
        {
            base.Start();

            BuildTopologySync();
            
            // The cancellation check comes after the whole synchronous build, so an abort that
            // arrived during the build is acknowledged here.
            if (!StartCancelationFlag)
                ChangeState(new PrepareIterationState(this.Manager));
            else
                CancelationFinishedEvent.Set();
        }

        private void BuildTopologySync()
        {
            ReportProgress(0);

            InitProgress(Manager.CurrentStateContext.ScanDtm.ScanFdtChannels);

            foreach (var scanFdtChannel in Manager.CurrentStateContext.ScanDtm.ScanFdtChannels)
            {
                InitSubProgress(scanFdtChannel.ScanResultNodes);

                foreach (var scanResultNode in scanFdtChannel.ScanResultNodes)
                {
                    // Cancellation is checked once per node; returning here skips the final 100
                    // report.
                    if (StartCancelationFlag)
                        return;

                    // A user selection takes precedence over the automatic match; nodes with
                    // neither are skipped but still count for progress.
                    var matchResult = scanResultNode.SelectedMatchResult ?? scanResultNode.AutoMatchResult;

                    if (matchResult != null)
                    {
                        //information about added child needed
                        var deviceList = new DeviceList(this.Manager.SyritiaFdtContainer.ResourceManager, Syritia.Fdt.Container.ShowUserInterface.Internal);

                        // Returns null when the proxy could not be added, in which case no address
                        // is sent for this node.
                        IDtmProxy dtmProxy = AddDtm(scanFdtChannel.ScannedFdtChannelProxy, matchResult.CompatibleDtmProxy);

                        if (dtmProxy != null)
                        {
                            Device device = new Device(this.Manager.SyritiaFdtContainer.ResourceManager, dtmProxy.SystemTag);
                            device.BusAddressList.BusAddresses.Add(new BusAddress(this.Manager.SyritiaFdtContainer.ResourceManager, scanResultNode.ScanIdentification.IdAddress.Value));
                            deviceList.Devices.Add(device);

                            try
                            {
                                SetDtmParameters(scanFdtChannel.ScannedFdtChannelProxy, deviceList);
                            }
                            catch (Exception)
                            {
                                // Exceptions from SetChildrenAddresses are logged and swallowed,
                                // so one failing node does not stop the remaining nodes.
                                TraceWrapper.WriteMessageToLog(traceSource, "Invalid document delivered by IFdtChannelSubTopology2:SetChildrenAddresses.", TraceEventType.Error);
                            }
                        }
                    }

                    ReportSubProgress();
                }

                ReportProgress();
            }

            // Forces the report to exactly 100 even if the rounded per-item sums ended slightly
            // below it.
            ReportProgress(100);

        }

        private IDtmProxy AddDtm(IFdtChannelProxy fdtChannelProxy, IDtmProxy dtmProxy)
        {
            IDtmProxy newDtmProxy = null;
            if (dtmProxy != null)
            {
                // A clone of the proxy, not the instance taken from the match result, is added to
                // the channel.
                newDtmProxy = dtmProxy.Clone() as IDtmProxy;
                if (!this.Manager.SyritiaFdtContainer.DtmManager.AddChild(fdtChannelProxy, newDtmProxy))
                {
                    TraceWrapper.WriteMessageToLog(traceSource, "The DTM " + dtmProxy.Name + "can not be added to FDTChannel " + fdtChannelProxy.Name + ".", TraceEventType.Error);
                    // Failure of AddChild is reported as a null result and logged; it does not
                    // throw.
                    return null;
                }
            }
            return newDtmProxy;
        }

        private void SetDtmParameters(IFdtChannelProxy fdtChannelProxy, DeviceList deviceList)
        {
            fdtChannelProxy.SetChildrenAddresses(deviceList);
        }
    }
}
