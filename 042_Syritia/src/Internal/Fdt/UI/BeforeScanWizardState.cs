namespace Syritia.Internal.Fdt.UI
{
    using System.Resources;
    using Syritia.Components;
    using Syritia.Fdt.UI.Controls;

    /// <summary>
    /// Concrete state machine state of the WizardForm.
    /// This state is shown just before the topology scan.
    /// </summary>
    internal class BeforeScanWizardState : AbstractWizardState
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resourceManager">ResourceManager managed by the WizardForm that makes automatic globalization</param>
        /// <param name="topologyScanWizardForm">WizardForm that this state changes</param>
        public BeforeScanWizardState(ResourceManager resourceManager, TopologyScanWizardForm topologyScanWizardForm)
            : base(resourceManager, topologyScanWizardForm)
        {
            // Switch buttons
            this.TopologyScanWizardForm.NextButtonEnabled = true;
            // The initial state allows only Next and Cancel.
            this.TopologyScanWizardForm.FinishButtonEnabled = false;
            this.TopologyScanWizardForm.CancelButtonEnabled = true;

            TextCtrl textCtrl = new TextCtrl();
            textCtrl.MainText = resourceManager.GetString("TopologyScan_BeforeScanState_Introduction");
            this.TopologyScanWizardForm.RightControl = textCtrl;
            this.TopologyScanWizardForm.LeftControl = null;

            // In automatic mode the scan starts from inside the constructor, so the transition to
            // the progress state happens before this constructor returns.
            if (TopologyScanWizardForm.AutomaticScan)
            {
                DoContinue();
            }
        }

        /// <summary>
        /// Called when the Continue-Button is pressed
        /// </summary>
        public override void DoContinue()
        {
            // Prepare the scan as rollback
            this.TopologyScanWizardForm.OnPrepareTopologyScanRollback();

            // Make the tell-FdtInterface-Continue-The-Scan-call!
            this.TopologyScanWizardForm.SyritiaFdtContainer.ContinueTopologyScan();

            // and change the state in state machine
            this.ChangeState(new ShowProgressWizardState(this.ResourceManager, this.TopologyScanWizardForm));
        }

        /// <summary>
        /// Called when the Finish-Button is pressed
        /// </summary>
        public override void DoFinish()
        {
        }

        /// <summary>
        /// Called when the Cancel-Button is pressed
        /// </summary>
        public override void DoCancel()
        {
            // Cancelling before the scan starts only aborts it. No rollback is done because none
            // has been prepared yet.
            this.TopologyScanWizardForm.SyritiaFdtContainer.AbortTopologyScan();
        }
    }
}
