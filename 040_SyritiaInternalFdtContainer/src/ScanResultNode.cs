using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container.XmlWrapper;
using IBusCategory = Syritia.Fdt.Container.XmlWrapper.IBusCategory;

// ReSharper disable once CheckNamespace
namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Class MatchResult.
    /// </summary>
    internal class MatchResult : IMatchResult
    {
        /// <summary>
        /// Gets the compatible DTM proxy.
        /// </summary>
        /// <value>The compatible DTM proxy.</value>
        public IDtmProxy CompatibleDtmProxy { get { return compatibleDtmProxy; } }

        /// <summary>
        /// Gets the DTM support level.
        /// </summary>
        /// <value>The DTM support level.</value>
        public IdDtmSupportLevel? DtmSupportLevel { get { return dtmSupportLevel; } }

        /// <summary>
        /// The compatible DTM proxy
        /// </summary>
        private readonly IDtmProxy compatibleDtmProxy;
        /// <summary>
        /// The DTM support level
        /// </summary>
        private readonly IdDtmSupportLevel? dtmSupportLevel;

        /// <summary>
        /// Initisalisiert eine neue Instanz der <see cref="MatchResult" />-Klasse.
        /// </summary>
        /// <param name="compatibleDtmProxy">The compatible DTM proxy.</param>
        /// <param name="dtmSupportLevel">The DTM support level.</param>
        public MatchResult(IDtmProxy compatibleDtmProxy, IdDtmSupportLevel? dtmSupportLevel)
        {
            this.compatibleDtmProxy = compatibleDtmProxy;
            this.dtmSupportLevel = dtmSupportLevel;
        }
    }

    /// <summary>
    /// Class ScanDtm.
    /// </summary>
    internal class ScanDtm : IScanDtm
    {
        /// <summary>
        /// Gets the scan FDT channels.
        /// </summary>
        /// <value>The scan FDT channels.</value>
        public IList<IScanFdtChannel> ScanFdtChannels { get { return scanFdtChannels; } }

        /// <summary>
        /// Gets the scanned DTM proxy.
        /// </summary>
        /// <value>The scanned DTM proxy.</value>
        public IDtmProxy ScannedDtmProxy { get { return scannedDtmProxy; } }

        /// <summary>
        /// The scanned FDT channels
        /// </summary>
        private readonly IList<IScanFdtChannel> scanFdtChannels;
        /// <summary>
        /// The scanned DTM proxy
        /// </summary>
        private readonly IDtmProxy scannedDtmProxy;

        /// <summary>
        /// Initisalisiert eine neue Instanz der <see cref="ScanDtm" />-Klasse.
        /// </summary>
        /// <param name="scannedDtmProxy">The scanned DTM proxy.</param>
        public ScanDtm(IDtmProxy scannedDtmProxy)
        {
            scanFdtChannels = new List<IScanFdtChannel>();

            this.scannedDtmProxy = scannedDtmProxy;
        }

        /// <summary>
        /// Gets the scan FDT channel.
        /// </summary>
        /// <param name="fdtChannelProxy">The FDT channel proxy.</param>
        /// <returns>IScanFdtChannel.</returns>
        private IScanFdtChannel GetScanFdtChannel(IFdtChannelProxy fdtChannelProxy)
        {
            foreach (IScanFdtChannel scanFdtChannel in scanFdtChannels)
            {
                // Matches by identity, not by value equality, so only the very same proxy instance
                // is found.
                if (ReferenceEquals(scanFdtChannel.ScannedFdtChannelProxy, fdtChannelProxy))
                    return scanFdtChannel;
            }
            // Null means no entry exists for that channel yet.
            return null;
        }
    }

    /// <summary>
    /// Class ScanFdtChannel.
    /// </summary>
    internal class ScanFdtChannel : IScanFdtChannel
    {
        /// <summary>
        /// Gets the scan result nodes.
        /// </summary>
        /// <value>The scan result nodes.</value>
        public IList<IScanResultNode> ScanResultNodes { get { return scanResultNodes; } }
        /// <summary>
        /// Gets the scanned fdt channel proxy.
        /// </summary>
        /// <value>The scanned fdt channel proxy.</value>
        public IFdtChannelProxy ScannedFdtChannelProxy { get { return scannedFdtChannelProxy; } }

        /// <summary>
        /// The scanned device proxies
        /// </summary>
        private readonly IList<IScanResultNode> scanResultNodes;
        /// <summary>
        /// The scanned fdt channel proxy
        /// </summary>
        private readonly IFdtChannelProxy scannedFdtChannelProxy;

        /// <summary>
        /// Initisalisiert eine neue Instanz der <see cref="ScanFdtChannel" />-Klasse.
        /// </summary>
        /// <param name="scannedFdtChannelProxy">The scanned fdt channel proxy.</param>
        public ScanFdtChannel(IFdtChannelProxy scannedFdtChannelProxy)
        {
            scanResultNodes = new List<IScanResultNode>();
            this.scannedFdtChannelProxy = scannedFdtChannelProxy;
        }
    }

    /// <summary>
    /// Class ScanRequestEventArgs.
    /// </summary>
    internal class ScanRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the DTM proxy.
        /// </summary>
        /// <value>The DTM proxy.</value>
        public IDtmProxy DtmProxy { get { return dtmProxy; } }

        /// <summary>
        /// The DTM proxy
        /// </summary>
        private readonly IDtmProxy dtmProxy;

        /// <summary>
        /// Gets the FDT channel proxy.
        /// </summary>
        /// <value>The FDT channel proxy.</value>
        public IFdtChannelProxy FdtChannelProxy { get; }

        /// <summary>
        /// Initisalisiert eine neue Instanz der <see cref="ScanRequestEventArgs" />-Klasse.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        public ScanRequestEventArgs(IDtmProxy dtmProxy)
        {
            this.dtmProxy = dtmProxy;
            // Null marks a scan request for the whole DTM rather than for one channel.
            FdtChannelProxy = null;
        }

        /// <summary>
        /// Initisalisiert eine neue Instanz der <see cref="ScanRequestEventArgs" />-Klasse.
        /// </summary>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelProxy">The FDT channel proxy.</param>
        public ScanRequestEventArgs(IDtmProxy dtmProxy, IFdtChannelProxy fdtChannelProxy)
        {
            this.dtmProxy = dtmProxy;
            FdtChannelProxy = fdtChannelProxy;
        }
    }

    /// <summary>
    /// Class ScanResponseEventArgs.
    /// </summary>
    internal class ScanResponseEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the scanned node.
        /// </summary>
        /// <value>The scanned node.</value>
        public IProjectNode ScannedNode { get { return scannedNode; } }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <value>The response.</value>
        public string Response { get { return response; } }

        /// <summary>
        /// The response
        /// </summary>
        private readonly string response;
        /// <summary>
        /// The project node
        /// </summary>
        private readonly IProjectNode scannedNode;

        /// <summary>
        /// Initisalisiert eine neue Instanz der <see cref="ScanResponseEventArgs" />-Klasse.
        /// </summary>
        /// <param name="scannedNode">The scanned node.</param>
        /// <param name="response">The response.</param>
        public ScanResponseEventArgs(IProjectNode scannedNode, string response)
        {
            this.scannedNode = scannedNode;
            this.response = response;
        }
    }

    /// <summary>
    /// Class ScanResultNode.
    /// </summary>
    internal class ScanResultNode : IScanResultNode
    {
        /// <summary>
        /// Gets the scan identification.
        /// </summary>
        /// <value>The scan identification.</value>
        public IScanIdentification ScanIdentification { get { return scanIdentification; } }

        /// <summary>
        /// Gets the match results.
        /// </summary>
        /// <value>The match results.</value>
        public IList<IMatchResult> MatchResults { get { return matchResults; } }

        /// <summary>
        /// Gets or sets the selected match result.
        /// </summary>
        /// <value>The selected match result.</value>
        public IMatchResult SelectedMatchResult 
        {
            // A manual choice wins; with no manual choice the automatic match is used, which may
            // itself be null.
            get { return selectedMatchResult == null ? AutoMatchResult : selectedMatchResult; }
            set { selectedMatchResult = value; } 
        }

        /// <summary>
        /// Gets the automatic match result.
        /// </summary>
        /// <value>The automatic match result.</value>
        public IMatchResult AutoMatchResult { get; private set; }

        /// <summary>
        /// The match results
        /// </summary>
        private readonly IList<IMatchResult> matchResults;
        /// <summary>
        /// The selected match result
        /// </summary>
        private IMatchResult selectedMatchResult;
        /// <summary>
        /// The FDT scan result data
        /// </summary>
        private readonly IScanIdentification scanIdentification;

        /// <summary>
        /// Initisalisiert eine neue Instanz der <see cref="ScanResultNode" />-Klasse.
        /// </summary>
        /// <param name="scanIdentification">The scan identification.</param>
        public ScanResultNode(IScanIdentification scanIdentification)
        {
            matchResults = new List<IMatchResult>();
            this.scanIdentification = scanIdentification;
        }

        /// <summary>
        /// Selects the match.
        /// </summary>
        /// <param name="index">The index.</param>
        public void SelectMatchResult(int index)
        {
            // A negative index passes this check and makes the list indexer throw
            // ArgumentOutOfRangeException; an index at or past Count is ignored silently and
            // leaves the selection unchanged.
            if ((matchResults != null) && (matchResults.Count > index))
            {
                selectedMatchResult = matchResults[index];
            }
        }

        /// <summary>
        /// Sets the automatic match result.
        /// </summary>
        /// <param name="autoMatchResult">The automatic match result.</param>
        public void SetAutoMatchResult(IMatchResult autoMatchResult)
        {
            AutoMatchResult = autoMatchResult;
            // Setting a new automatic match always drops any earlier manual choice, so
            // SelectedMatchResult then returns the new automatic match.
            ResetManualSelectedResult();
        }

        /// <summary>
        /// Resets the manual selected result.
        /// </summary>
        public void ResetManualSelectedResult()
        {
            selectedMatchResult = null;
        }
    }
}
