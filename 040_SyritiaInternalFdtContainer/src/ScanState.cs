/*
 * Two states of the topology scan state machine. ScanState scans channels one at a time. Start
 * collects the channels into a list whose front element is the channel being scanned, connects the
 * DTM if needed and starts the first scan. Each answer arrives through the manager's
 * ScanResponseOccured event and is parsed into scan identifications, which are stored on success.
 * The front channel is then dropped and the next one started, and once the list is empty the
 * machine moves to MatchState. On errors the manager's error event decides, through its Cancel
 * flag, whether to skip the channel or end the scan in IdleState. WaitForExternalSelectionState
 * publishes the partial result and waits for the final result before moving to
 * RemoveSubTopologyState.
 */
namespace Syritia.Internal.Fdt.Container
{
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container.Manager;
    using Syritia.Internal.Fdt.Container.XmlWrapper;
    using ProgressChangedEventArgs = Syritia.Fdt.Container.ProgressChangedEventArgs;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;

    internal class ScanState : BaseState
    {
        #region " Members "
        /// <summary>
        /// Index 0 is the channel currently being scanned; it is removed only after its response
        /// has been handled or its scan could not be started. A new list is created on every Start.
        /// </summary>
        private IList<IFdtChannelProxy> scanChannels; // Kanäle die noch gescannt werden müssen

        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.TopologyScanManager", SourceLevels.Error);
        #endregion " Members "

        #region " Properties "
        /// <summary>
        /// Returns null once the list is empty; a null here ends the scan loop and leads to the
        /// change to MatchState.
        /// </summary>
        private IFdtChannelProxy CurrentScanChannel
        {
            get
            {
                if (scanChannels.Count > 0)
                {
                    return this.scanChannels[0];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion " Properties "

        public ScanState(TopologyScanManager manager)
            : base(manager, TopologyScanState.Scan)
        {
        }

        #region " Methods "
        /// <summary>
        /// Both handlers are attached while the state is active; DetachManagerEvents must remove
        /// exactly the same pair.
        /// </summary>
        protected override void AttachManagerEvents()
        {
            base.AttachManagerEvents();
            this.Manager.SyritiaFdtContainer.ProgressChanged += new EventHandler<ProgressChangedEventArgs>(Container_ProgressChanged);
            this.Manager.ScanResponseOccured += new EventHandler<ScanResponseEventArgs>(Manager_ScanResponseOccured);

        }

        protected override void DetachManagerEvents()
        {
            base.DetachManagerEvents();
            // Removing with a new delegate instance works because delegates compare equal by
            // target and method.
            this.Manager.SyritiaFdtContainer.ProgressChanged -= new EventHandler<ProgressChangedEventArgs>(Container_ProgressChanged);
            this.Manager.ScanResponseOccured -= new EventHandler<ScanResponseEventArgs>(Manager_ScanResponseOccured);
        }

        public override void Start()
        {
            base.Start();

            // A fresh list ensures a restarted state does not keep channels left over from an
            // earlier run.
            scanChannels = new List<IFdtChannelProxy>();

            // mit der Initialisierung den aktuellen Channel bestimmen                        
            this.Manager.CurrentStateContext.InitializeBeforeScan();           

            // DTM-Verbindung aufbauen     
            if (!this.Manager.CurrentStateContext.CurrentDtmProxyToScan.StateMachine.CanExecuteMethod(FdtMethod.Scan) && !this.Manager.CurrentStateContext.CurrentDtmProxyToScan.Connect())
            {
                CancelOnCommunicationError();
                return;
            }

            // Wenn die Liste sehr groß wird muss der TopologyScanContext um eine Hierarchie erweitert werden um die Geschwindigkeit heraufzusetzen!
            // Bei einer Ebenen-Hierarchie muss der Context ebenfalls umgestellt werden, so dass dieser nur den aktuell benötigten Teil im Context einspeichert!
            if (this.Manager.CurrentStateContext.RootDtmToScan == this.Manager.CurrentStateContext.CurrentDtmProxyToScan && this.Manager.CurrentStateContext.RootFdtChannelToScan != null)
            {
                // starte Scan nur auf den im Root angegebenen Channel
                scanChannels.Add(this.Manager.CurrentStateContext.RootFdtChannelToScan);
            }
            else
            {
                // starte Scan auf den Childs die DtmProxy implementieren
                foreach (IFdtChannelProxy chl in this.Manager.CurrentStateContext.CurrentDtmProxyToScan.Children)
                {
                    scanChannels.Add(chl);
                }
            }
            // Progress is set to zero before the list-based progress is initialised and before any
            // scan starts.
            this.ReportProgress(0);
            this.InitProgress(this.scanChannels);

            // Initialer Scan-Aufruf, wenn Liste der Channel nicht leer
            if (this.scanChannels.Count > 0)
            {
                // From here on, further channels are started from ProcessScanResponse after each
                // response.
                this.StartScanCurrrentChannel();
            }
            else
            {
                // With no channels the state logs and changes to MatchState, as in the case where
                // the last channel has been handled.
                TraceWrapper.WriteMessageToLog(traceSource, null, "There are no channels to scan.", TraceEventType.Warning);
                ChangeState(new MatchState(this.Manager));
            }
        }

        /// <summary>
        /// Only the front channel can have a scan running, so only that one is aborted. The
        /// finished event is set even when no channel is left.
        /// </summary>
        protected override void CancelOperations()
        {
            // Abbruch des aktuell durchzuführenden Scans
            if (this.CurrentScanChannel != null)
            {
                this.CurrentScanChannel.AbortScanChannelTopology();
            }
            this.CancelationFinishedEvent.Set();
        }

        /// <summary>
        /// Responses are dropped once cancellation has started, and also when they come from a node
        /// other than the front channel (a reference comparison). The schema path combines the
        /// container's schema directory with the first bus category of the scanned node.
        /// </summary>
        private void ProcessScanResponse(IProjectNode scannedNode, string response)
        {
            if (this.StartCancelationFlag)
            {
                return;
            }
            if (scannedNode == this.CurrentScanChannel)
            {
                // Scanergebnisse aus der Response serialisieren
                string scanIdentsPath = Path.Combine(this.Manager.SyritiaFdtContainer.GetXmlSchemaPath(), scannedNode.BusCategories[0].BusCategoryValue.ToString());

                // A parse exception is only logged; the variable stays null and the response is
                // then treated like any other scan error below.
                IScanIdentifications scanIdentifications = null;
                try
                {
                    scanIdentifications = ScanIdentifications.CreateInstance(this.Manager.SyritiaFdtContainer.ResourceManager, response, scanIdentsPath, false);
                }
                catch (Exception e)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, null, String.Concat("An error occured during scanidentification:", e.Message.ToString()), TraceEventType.Error);
                }

                // Wenn das Serialisieren fehlschlägt wird das Event TopologyScanErrorOccured ausgelöst
                if (scanIdentifications == null)
                {
                    // The handler's Cancel flag decides the outcome. If it is true, the scan ends
                    // as Faulted. Otherwise the channel is skipped, progress is advanced and the
                    // next channel is started.
                    TopologyScanErrorOccuredEventArgs args = new TopologyScanErrorOccuredEventArgs();
                    this.Manager.OnErrorOccured(args);
                    if (args.Cancel)
                    {
                        CancelOnError();
                    }
                    else
                    {
                        this.scanChannels.RemoveAt(0);
                        this.ReportProgress();
                        this.StartScanCurrrentChannel();
                    }
                    return;
                }

                // Bewerten des Scan-Response's

                if (scanIdentifications.ResultState != ResultState.Undefined && this.CurrentScanChannel != null)
                {
                    // Checked again because the error handler or other code may have started
                    // cancellation since the first check.
                    if (this.StartCancelationFlag)
                    {
                        return;
                    }
                    if (scanIdentifications.ResultState == ResultState.Success)
                    {
                        // Scanergebnisse im Context einspeichern, wenn im vorherigen Aufruf alles geklappt hat
                        IFdtChannelProxy key = this.CurrentScanChannel;
                        this.Manager.CurrentStateContext.ScanResponseDictionary.Add(key, scanIdentifications);
                    }
                    else if (scanIdentifications.ResultState == ResultState.Failed)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, null, "An error occured during the scan.", TraceEventType.Warning);
                        TopologyScanErrorOccuredEventArgs args = new TopologyScanErrorOccuredEventArgs();
                        this.Manager.OnErrorOccured(args);

                        if (args.Cancel)
                        {
                            CancelOnError();
                            return;
                        }
                    }
                    // Channel aus der Liste entfernen und neuen Channel scannen
                    this.scanChannels.RemoveAt(0);
                    this.ReportProgress();
                    this.StartScanCurrrentChannel();
                }
            }
        }

        // Progress-Handling wurde ausgelagert, um andere Zustände einfacher aufbauen zu können

        // Wird von FdtContainer als Event ausgelöst (ProgressChanged)
        protected virtual void Container_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.CurrentScanChannel != null)
            {
                if (this.CurrentScanChannel.Parent.Name.Equals(e.NodeName) || this.CurrentScanChannel.Name.Equals(e.NodeName))
                {
                    this.ReportSubProgress(e.Percent);
                }
            }
        }

        // Durch den aktuellen Channel oder dessen Punkt herunter gereichtes Event, dass die Scan-Antwort des aktuellen Channels enthält
        private void Manager_ScanResponseOccured(object sender, ScanResponseEventArgs e)
        {
            this.ProcessScanResponse(e.ScannedNode, e.Response);
        }

        /// <summary>
        /// Tries to start the front channel. On success it returns at once and the response event
        /// drives the next step. On failure it drops the channel, raises the error event and,
        /// unless Cancel was set, tries the next channel. Example: with three channels, if the
        /// first fails without cancel and the second starts, one channel has been removed and the
        /// method returns. If every start fails without cancel, the list ends empty and the state
        /// changes to MatchState.
        /// </summary>
        private void StartScanCurrrentChannel()
        {
            bool cancelRequested = false;
            while (this.CurrentScanChannel != null && !cancelRequested)
            {
                if (this.StartCancelationFlag)
                {
                    // Leaves without changing state; the running cancellation handles the rest.
                    return;
                }
                // versuche Scan zu starten!
                if (!this.CurrentScanChannel.ScanChannelTopology())
                {
                    // Wenn dieser Vorgang fehlschlägt, Scan abbrechen (Unterpunkt nicht verfügbar)            
                    this.scanChannels.RemoveAt(0);

                    TopologyScanErrorOccuredEventArgs args = new TopologyScanErrorOccuredEventArgs();
                    this.Manager.OnErrorOccured(args);
                    cancelRequested = args.Cancel;
                }
                else
                {
                    return;
                }
            }
            if (cancelRequested)
            {
                CancelOnError();
            }
            else
            {
                // Reached with channels still queued only if the loop ended through cancellation,
                // which is handled above.
                if (CurrentScanChannel == null)
                {
                    // Wenn keine Channel enthalten sind, wechsel zum nächsten Zustand!            
                    ChangeState(new MatchState(this.Manager));
                }
            }


        }
        #endregion " Methods "

        #region " Sonstiges "
        #region " Cancel "
        private void CancelOnError() // Abbruch ohne freigabe der DTM-Sperre
        {
            // Both cancel paths end the scan and return to IdleState; they differ only in the
            // result state they report.
            this.Manager.EndTopologyScan(AfterTopologyScanState.Faulted);
            this.ChangeState(new IdleState(this.Manager));
        }

        private void CancelOnCommunicationError()
        {
            this.Manager.EndTopologyScan(AfterTopologyScanState.CommunicationFault);
            this.ChangeState(new IdleState(this.Manager));
        }
        #endregion " Cancel "
        #endregion " Sonstiges "
    }

    /// <summary>
    /// Hands the scan result collected so far to outside code and waits until the manager reports
    /// the final selection.
    /// </summary>
    internal class WaitForExternalSelectionState : BaseState
    {
        public WaitForExternalSelectionState(TopologyScanManager manager)
            : base(manager, TopologyScanState.WaitForExternalSelection)
        {
        }

        public override void Start()
        {
            base.Start();

            // Teilergebnis des Scans zur externen Auswahl bereitstellen
            PartialTopologyScanResultEventArgs args = new PartialTopologyScanResultEventArgs(this.Manager.CurrentStateContext.ScanDtm);
            this.Manager.OnPartialTopologyScanResult(args);
            // Set right after the partial result is raised, as this state starts no operation of
            // its own that would need aborting.
            this.CancelationFinishedEvent.Set();
        }

        protected override void AttachManagerEvents()
        {
            base.AttachManagerEvents();
            this.Manager.FinalScanResultOccured += new EventHandler<PartialTopologyScanResultEventArgs>(Manager_FinalScanResultOccured);
        }

        protected override void DetachManagerEvents()
        {
            base.DetachManagerEvents();
            this.Manager.FinalScanResultOccured -= new EventHandler<PartialTopologyScanResultEventArgs>(Manager_FinalScanResultOccured);
        }

        private void Manager_FinalScanResultOccured(object sender, PartialTopologyScanResultEventArgs e)
        {
            // The chosen result replaces the context's ScanDtm before RemoveSubTopologyState is
            // created, so the next state works on the selection.
            this.Manager.CurrentStateContext.ScanDtm = e.ScanResult;
            this.ChangeState(new RemoveSubTopologyState(this.Manager));
        }
    }
}
