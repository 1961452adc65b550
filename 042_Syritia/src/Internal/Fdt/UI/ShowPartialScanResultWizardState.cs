namespace Syritia.Internal.Fdt.UI
{
    using System;
    using System.Resources;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.UI.Controls;

    /// <summary>
    /// Concrete state machine state of the WizardForm.
    /// This state will show a partial scan result of a topology scan.
    /// This is only possible if the communication channel provided an IScanDtm instance.
    /// </summary>
    internal class ShowPartialScanResultWizardState : AbstractWizardState
    {
        /// <summary>
        /// IScanDtm instance provided by communication channel after finishing a topology scan
        /// </summary>
        private readonly IScanDtm scanResult;

        /// <summary>
        /// TopologyView user control
        /// </summary>
        private readonly ScanResultViewCtrl scanResultViewCtrl;

        /// <summary>
        /// DTM selection user control
        /// </summary>
        private readonly DtmSelectionCtrl dtmSelectionCtrl;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resourceManager">ResourceManager managed by the WizardForm that makes automatic globalization</param>
        /// <param name="topologyScanWizardForm">WizardForm that this state changes</param>
        /// <param name="scanResult">IScanDtm instance</param>
        public ShowPartialScanResultWizardState(ResourceManager resourceManager, TopologyScanWizardForm topologyScanWizardForm, IScanDtm scanResult)
            : base(resourceManager, topologyScanWizardForm)
        {
            this.scanResult = scanResult;

            // Create and initialize controls
            this.scanResultViewCtrl = new ScanResultViewCtrl(ResourceManager);
            this.scanResultViewCtrl.ShowScanDtm(this.scanResult);
            this.dtmSelectionCtrl = new DtmSelectionCtrl(ResourceManager);
            // The selection control must be fed the initially selected node, because the change
            // handler below only fires on later user changes.
            this.dtmSelectionCtrl.ShowScanResultNode(this.scanResultViewCtrl.SelectedScanResultNode);

            // Change state of wizardform
            this.TopologyScanWizardForm.NextButtonEnabled = true;
            this.TopologyScanWizardForm.FinishButtonEnabled = false;
            this.TopologyScanWizardForm.CancelButtonEnabled = true;
            this.TopologyScanWizardForm.RightControl = this.dtmSelectionCtrl;
            this.TopologyScanWizardForm.LeftControl = this.scanResultViewCtrl;

            // React on selection changed from user
            this.scanResultViewCtrl.SelectedScanResultNodeChanged += new EventHandler(this.scanResultViewCtrl_SelectedScanResultNodeChanged);

            // Automatic mode moves on without user input only when there is exactly one channel
            // with at least one node and the selected node has exactly one match. With zero
            // matches and a configured mismatch URL, that URL is opened through the shell and the
            // wizard stays on this page.
            if (TopologyScanWizardForm.AutomaticScan &&
                scanResult.ScanFdtChannels.Count == 1 &&
                scanResult.ScanFdtChannels[0].ScanResultNodes.Count >= 1)
            {
                if (scanResultViewCtrl.SelectedScanResultNode.MatchResults.Count == 1)
                {
                    // The return keeps the constructor from running on after the state has already
                    // been replaced.
                    DoContinue();
                    return;
                }
                else if (scanResultViewCtrl.SelectedScanResultNode.MatchResults.Count == 0
                    && !string.IsNullOrEmpty(TopologyScanWizardForm.TopologyScanMismatchURL))
                {
                    var process = new System.Diagnostics.Process();
                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.FileName = TopologyScanWizardForm.TopologyScanMismatchURL;
                    process.Start();
                }
            }
        }

        /// <summary>
        /// Called when the Continue-Button is pressed
        /// </summary>
        public override void DoContinue()
        {
            // Change state of the statemachine
            this.ChangeState(new ShowProgressWizardState(this.ResourceManager, this.TopologyScanWizardForm));

            // and give user selection back to the communication channel
            this.TopologyScanWizardForm.SyritiaFdtContainer.ProcessFinalTopologyScanResult(this.scanResult);
        }

        /// <summary>
        /// Called when the Finish-Button is pressed.
        /// Here it does nothing because this state cannot be finished without Continue.
        /// </summary>
        public override void DoFinish()
        {
        }

        /// <summary>
        /// Called when the Cancel-Button is pressed
        /// </summary>
        public override void DoCancel()
        {
            // Show wait cursor here, if form closing has finished, 
            // the next state after this state will use the normal cursor
            // so we need to restore the current cursor after this state
            System.Windows.Forms.Cursor cursorBefore = this.TopologyScanWizardForm.Cursor;
            // The cursor is saved and restored in finally, so the wait cursor does not leak into
            // the next state.
            this.TopologyScanWizardForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // Buttons are disabled at this moment
            this.TopologyScanWizardForm.CancelButtonEnabled = false;
            this.TopologyScanWizardForm.NextButtonEnabled = false;
            this.TopologyScanWizardForm.FinishButtonEnabled = false;

            // Use try/finally so we can make sure, that the form will be closed when this scope exits, 
            // also in case of an exception.
            // (The Event DoTopologyScanRollback mustn't be an endless loop, because the form cannot be closed in this case...).
            // But also restore the form after the exception is handled...
            // Do this also if the cursor is reset for the next state and we just 
            // want to close the form (this is the other use of this method)
            try
            {
                // Tell Container Interface to abort this scan result
                this.TopologyScanWizardForm.SyritiaFdtContainer.AbortTopologyScan();

                // Do rollback
                this.TopologyScanWizardForm.OnDoTopologyScanRollback();
            }
            finally
            {
                // Switch back the buttons to Continue, because this
                // can be a partial scan from HART modem
                // (not the Hart multimaster channel) and the user is 
                // able to Continue the Scan, because the connection wasn't broken
                this.TopologyScanWizardForm.NextButtonEnabled = true;
                // Buttons are re-enabled before the close: this can be a partial scan where the
                // connection is still up and the user could continue.
                this.TopologyScanWizardForm.CancelButtonEnabled = true;
                this.TopologyScanWizardForm.FinishButtonEnabled = true;

                // Restore the cursor, see also comment about initializing this variable
                this.TopologyScanWizardForm.Cursor = cursorBefore;

                // and FORCE CLOSE the form!!
                this.TopologyScanWizardForm.Close();
            }
        }

        /// <summary>
        /// Event handler for selected scanResultNode changed event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event arguments</param>
        protected virtual void scanResultViewCtrl_SelectedScanResultNodeChanged(object sender, EventArgs e)
        {
            // User changed selection in TopologyView, so let the DtmSelectionCtrl do an update...
            this.dtmSelectionCtrl.ShowScanResultNode(this.scanResultViewCtrl.SelectedScanResultNode);
        }
    }
}
