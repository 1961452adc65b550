/*
 * Builds the scan result tree for the DTM currently at the head of the scan queue. For each
 * channel in the scan response dictionary it creates a channel entry. For each identification
 * reported on that channel it creates a result node listing every catalog DTM type that matches,
 * and it picks the first of those that also auto-matches. The tree is stored in the shared context
 * as ScanDtm, and the state then moves to WaitForExternalSelectionState unless an abort occurred.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container.Manager;

namespace Syritia.Internal.Fdt.Container
{
    internal class MatchState : BaseState
    {
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);

        public MatchState(TopologyScanManager manager)
            : base(manager, Syritia.Fdt.Container.TopologyScanState.Match)
        {

        }

        public override void Start()
        {
            base.Start();

            Match();

            if (!StartCancelationFlag)
                ChangeState(new WaitForExternalSelectionState(this.Manager));
            else
                CancelationFinishedEvent.Set();
        }

        private void Match()
        {
            ReportProgress(0);

            // A new ScanDtm replaces any tree from a previous iteration, so results always refer
            // to the current DTM to scan.
            Manager.CurrentStateContext.ScanDtm = new ScanDtm(Manager.CurrentStateContext.CurrentDtmProxyToScan);

            InitProgress(Manager.CurrentStateContext.ScanResponseDictionary.Keys);

            foreach (var key in Manager.CurrentStateContext.ScanResponseDictionary.Keys)
            {
                // The channel entry is added before the cancellation check, so an aborted match
                // can leave a channel with no result nodes.
                IScanFdtChannel scanFdtChannel = new ScanFdtChannel(key);
                Manager.CurrentStateContext.ScanDtm.ScanFdtChannels.Add(scanFdtChannel);

                IScanIdentifications scanIdentifications;
                if (Manager.CurrentStateContext.ScanResponseDictionary.TryGetValue(key, out scanIdentifications))
                {
                    // Cancellation is checked once per channel, not per identification, so a
                    // channel that has started is always finished.
                    if (StartCancelationFlag)
                        return;

                    InitSubProgress(scanIdentifications.ScanIdentificationList);
                    foreach (var scanIdentification in scanIdentifications.ScanIdentificationList)
                    {
                        IScanResultNode scanResultNode = GetScanResultNode(scanIdentification);
                        scanFdtChannel.ScanResultNodes.Add(scanResultNode);
                        ReportSubProgress();
                    }
                }

                ReportProgress();
            }

            ReportProgress(100);
        }

        private IScanResultNode GetScanResultNode(IScanIdentification scanIdentification)
        {
            IScanResultNode scanResultNode = new ScanResultNode(scanIdentification);

            // Every catalog DTM type is tested, so one identification can carry several match
            // results in catalog order.
            foreach (var dtmProxy in Manager.SyritiaFdtContainer.DtmCatalog.DtmTypes)
            {
                IMatchResult matchResult = GetMatchResult(dtmProxy, scanIdentification);
                if (matchResult != null)
                    scanResultNode.MatchResults.Add(matchResult);
            }

            //select AutoMatch
            IMatchResult autoMatchResult = GetAutoMatchResult(scanResultNode.MatchResults, scanIdentification);
            // The auto-match may be null when no candidate auto-matches; BuildTopologyState then
            // relies on a user selection.
            scanResultNode.SetAutoMatchResult(autoMatchResult);

            return scanResultNode;
        }

        private static IMatchResult GetMatchResult(IDtmProxy dtmProxy, IBaseIdentification baseIdentification)
        {
            IMatchResult matchResult = null;

            // Types with no device identifications, or with an empty list, never produce a match.
            if (dtmProxy.DeviceIdentifications != null && dtmProxy.DeviceIdentifications.DeviceIdentificationList.Count > 0)
            {
                // Only the first device identification of a DTM type is compared; any further
                // entries are ignored.
                IDeviceIdentification deviceIdentification = dtmProxy.DeviceIdentifications.DeviceIdentificationList[0];

                if (deviceIdentification.Match(baseIdentification))
                {
                    TraceWrapper.WriteMessageToLog(traceSource, "Found match for DTM " + dtmProxy.Name, TraceEventType.Information);
                    // The support level of that first identification is stored with the match
                    // result.
                    matchResult = new MatchResult(dtmProxy, deviceIdentification.IdDtmSupportLevel);
                }
            }

            return matchResult;
        }

        private static IMatchResult GetAutoMatchResult(IList<IMatchResult> matchResults, IBaseIdentification baseIdentification)
        {
            foreach (var matchResult in matchResults)
            {
                // Indexing [0] holds here because GetMatchResult creates results only for proxies
                // whose identification list is non-empty.
                if (matchResult.CompatibleDtmProxy.DeviceIdentifications.DeviceIdentificationList[0].AutoMatch(baseIdentification))
                {
                    TraceWrapper.WriteMessageToLog(traceSource, "Found auto-match for DTM " + matchResult.CompatibleDtmProxy.Name, TraceEventType.Information);
                    return matchResult;
                }
            }
            // The order of the match results decides the winner: the first candidate that
            // auto-matches is returned, later ones are not checked.
            return null;
        }
    }
}
