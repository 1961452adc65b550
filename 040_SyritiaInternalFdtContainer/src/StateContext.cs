/*
 * Holds the shared data of one topology scan across all state changes and iterations. A queue of
 * DTM proxies drives the iteration: its head is always the DTM currently being scanned, and queued
 * gateways follow it. It also holds the per-channel scan responses read by MatchState, the built
 * ScanDtm tree, the root DTM and optional root channel of the request, and the sub-topology
 * removal flag. InitializeBeforeScan advances to the next DTM and clears the old responses.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Class for topology scans. It saves the various states of one topology scan. 
    /// Topology scans performed within a topology scan are working on the same StateContext. This happens if sub topologies are scanned. 
    /// </summary>
    internal class StateContext
    {
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);

        private IDictionary<IFdtChannelProxy, Syritia.Fdt.Container.XmlWrapper.IScanIdentifications> scanResponseDictionary;
        private IScanDtm scanDtm;
        private Queue<IDtmProxy> dtmProxyToScanQueue;
        private IDtmProxy rootDtmToScan;
        private IFdtChannelProxy rootFdtChannelToScan;
        private bool removedSubTopology;

        public IDtmProxy CurrentDtmProxyToScan
        {
            // Peek cannot fail on an empty queue, because the constructor enqueues the root and
            // InitializeBeforeScan dequeues only while more than one entry remains.
            get { return dtmProxyToScanQueue.Peek(); }
        }

        public IDictionary<IFdtChannelProxy, Syritia.Fdt.Container.XmlWrapper.IScanIdentifications> ScanResponseDictionary
        {
            get { return scanResponseDictionary; }
        }

        public IScanDtm ScanDtm
        {
            get { return scanDtm; }
            set { scanDtm = value; }
        }

        public bool UnscannedDtmProxyExists
        {
            // The head is the current DTM, so a count of 1 means nothing is left to scan.
            get { return dtmProxyToScanQueue.Count > 1; }
        }

        public bool RemovedSubTopology
        {
            get { return removedSubTopology; }
            set { removedSubTopology = value; }
        }

        public IDtmProxy RootDtmToScan
        {
            get { return rootDtmToScan; }
        }

        public IFdtChannelProxy RootFdtChannelToScan
        {
            get { return rootFdtChannelToScan; }
        }

        public StateContext(IDtmProxy rootDtmToScan)
        {
            scanResponseDictionary = new Dictionary<IFdtChannelProxy, Syritia.Fdt.Container.XmlWrapper.IScanIdentifications>();
            dtmProxyToScanQueue = new Queue<IDtmProxy>();
            this.rootDtmToScan = rootDtmToScan;

            // The root is queued immediately, so it is the current DTM for the first pass; a null
            // root would fail at the log line in AddDtmToScan.
            AddDtmToScan(rootDtmToScan);
        }

        public StateContext(IDtmProxy rootDtmToScan, IFdtChannelProxy rootChannelToScan)
        {
            scanResponseDictionary = new Dictionary<IFdtChannelProxy, Syritia.Fdt.Container.XmlWrapper.IScanIdentifications>();
            dtmProxyToScanQueue = new Queue<IDtmProxy>();
            this.rootDtmToScan = rootDtmToScan;
            this.rootFdtChannelToScan = rootChannelToScan;

            AddDtmToScan(rootDtmToScan);
        }

        public void AddDtmToScan(IDtmProxy dtmProxy)
        {
            // Duplicates are not filtered, so a proxy added twice is scanned twice.
            TraceWrapper.WriteMessageToLog(traceSource, "Added dtm proxy [" + dtmProxy.Name + "] to scan queue.", TraceEventType.Information);
            dtmProxyToScanQueue.Enqueue(dtmProxy);
        }

        public void InitializeBeforeScan()
        {
            TraceWrapper.WriteMessageToLog(traceSource, "Initializing context for next scan.", TraceEventType.Information);
            // Responses are cleared on every call, even when the queue cannot advance.
            scanResponseDictionary.Clear();

            if (UnscannedDtmProxyExists)
            {
                // Removes the DTM just scanned, so the next queued gateway becomes the current
                // DTM: [root, g1, g2] becomes [g1, g2].
                dtmProxyToScanQueue.Dequeue();
                TraceWrapper.WriteMessageToLog(traceSource, "Set dtm proxy [" + CurrentDtmProxyToScan.Name + "] as next dtm to scan.", TraceEventType.Information);
            }
            else
            {
                TraceWrapper.WriteMessageToLog(traceSource, "InitializeBeforeScan called although no dtms to scan in queue.", TraceEventType.Warning);
            }
        }
    }
}
