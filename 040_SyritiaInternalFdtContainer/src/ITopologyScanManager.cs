/*
 * Declares the contract of a topology scan manager: methods named Begin start, continue or abort a
 * scan or hand it responses and final results, while five events report the scan to subscribers
 * and CurrentState exposes its current state object.
 */
using System;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.TopologyScan.States;

namespace Syritia.Internal.Fdt.Container
{
    internal interface ITopologyScanManager
    {
        event EventHandler<AfterTopologyScanEventArgs> AfterTopologyScan;
        event EventHandler<BeforeTopologyScanEventArgs> BeforeTopologyScan;
        event EventHandler<TopologyScanErrorOccuredEventArgs> ErrorOccured;
        event EventHandler<PartialTopologyScanResultEventArgs> PartialTopologyScanResult;
        event EventHandler<TopologyScanProgressChangedEventArgs> ProgressChanged;
        IScanState CurrentState { get; }
        void BeginAbortScan();
        void BeginContinueScan();
        void BeginProcessFinalScanResult(IScanDtm scanDtm);
        void BeginProcessScanResponse(IProjectNode scannedNode, string response);
        void BeginScanRequest(IDtmProxy dtmProxy);
        /// <summary>
        /// Overload that passes a channel proxy along with the DTM proxy.
        /// </summary>
        void BeginScanRequest(IDtmProxy dtmProxy, IFdtChannelProxy fdtChannelProxy);
    }
}
