namespace Syritia.Internal.Fdt.UI
{
    using System.Resources;
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.UI.Controls;

    /// <summary>
    /// Concrete state machine state of the WizardForm.
    /// This state is used after the topology scan was finished.
    /// </summary>
    internal class AfterScanWizardState : AbstractWizardState
    {
        /// <summary>
        /// Distinct information from the communication channel, 
        /// why the topology scan has been finished in this state
        /// </summary>
        private readonly AfterTopologyScanState afterTopologyScanState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resourceManager">ResourceManager managed by the WizardForm that makes automatic globalization</param>
        /// <param name="topologyScanWizardForm">WizardForm that this state changes</param>
        /// <param name="state">Giving some distinct information why the scan has finished</param>
        public AfterScanWizardState(ResourceManager resourceManager, TopologyScanWizardForm topologyScanWizardForm, AfterTopologyScanState state)
            : base(resourceManager, topologyScanWizardForm)
        {
            this.afterTopologyScanState = state;

            // Switch Buttons
            this.TopologyScanWizardForm.NextButtonEnabled = false;
            // Next is always disabled after a scan; Finish is the way out. Cancel, which triggers
            // a rollback, is disabled after a cancel or a lost connection, since those cases roll
            // back through DoFinish instead.
            this.TopologyScanWizardForm.FinishButtonEnabled = true;
            switch (this.afterTopologyScanState)
            {
                case AfterTopologyScanState.NotFinishedError:
                    this.TopologyScanWizardForm.CancelButtonEnabled = true;
                    break;
                case AfterTopologyScanState.NotFinishedNoConnectionError:
                    this.TopologyScanWizardForm.CancelButtonEnabled = false;
                    break;
                case AfterTopologyScanState.NotFinishedCanceled:
                    this.TopologyScanWizardForm.CancelButtonEnabled = false;
                    break;
                case AfterTopologyScanState.Finished:
                    this.TopologyScanWizardForm.CancelButtonEnabled = true;
                    break;
                default:
                    this.TopologyScanWizardForm.CancelButtonEnabled = true;
                    break;
            }

            TextCtrl textCtrl = new TextCtrl();
            switch (this.afterTopologyScanState)
            {
                case AfterTopologyScanState.NotFinishedError:
                    textCtrl.MainText = this.ResourceManager.GetString("TopologyScan_AfterScanState_ErrorOccuredIntroduction");
                    break;
                case AfterTopologyScanState.NotFinishedNoConnectionError:
                    textCtrl.MainText = this.ResourceManager.GetString("TopologyScan_AfterScanState_CommunicationErrorOccuredIntroduction");
                    break;
                case AfterTopologyScanState.NotFinishedCanceled:
                    textCtrl.MainText = this.ResourceManager.GetString("TopologyScan_AfterScanState_CanceledIntroduction");
                    break;
                case AfterTopologyScanState.Finished:
                    textCtrl.MainText = this.ResourceManager.GetString("TopologyScan_AfterScanState_FinishedIntroduction");
                    // In automatic mode a successful scan finishes straight away from inside the
                    // constructor. That closes the form before RightControl is assigned below.
                    if (this.TopologyScanWizardForm.AutomaticScan)
                    {
                        this.DoFinish();
                    }

                    break;
                default:
                    textCtrl.MainText = this.ResourceManager.GetString("TopologyScan_AfterScanState_FinishedIntroduction");
                    break;
            }

            this.TopologyScanWizardForm.RightControl = textCtrl;
            this.TopologyScanWizardForm.LeftControl = null;
        }

        /// <summary>
        /// Called when the Continue-Button is pressed
        /// </summary>
        public override void DoContinue()
        {
        }

        /// <summary>
        /// Called when the Finish-Button is pressed
        /// </summary>
        public override void DoFinish()
        {
            // Rollback handling
            if ((this.afterTopologyScanState == AfterTopologyScanState.NotFinishedCanceled) ||
                (this.afterTopologyScanState == AfterTopologyScanState.NotFinishedNoConnectionError))
            {
                // Do Rollback if needed
                if (this.TopologyScanWizardForm.IsRollbackPrepared)
                {
                    // Rollback runs only for the cancel and no-connection outcomes, and only if
                    // one was prepared before the scan started.
                    this.TopologyScanWizardForm.OnDoTopologyScanRollback();
                }
            }

            // Close the WizardForm
            this.TopologyScanWizardForm.Close();
            // The form is closed before the finished notification fires. A lost connection never
            // reports the scan as finished.
            if (this.afterTopologyScanState != AfterTopologyScanState.NotFinishedNoConnectionError)
            {
                this.TopologyScanWizardForm.OnDoTopologyScanFinished();
            }
        }

        /// <summary>
        /// Called when the Cancel-Button is pressed
        /// </summary>
        public override void DoCancel()
        {
            // Do Rollback...
            this.TopologyScanWizardForm.OnDoTopologyScanRollback();

            // ... and close the WizardForm
            this.TopologyScanWizardForm.Close();
        }
    }
}
