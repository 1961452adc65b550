namespace Syritia.Internal.Fdt.UI
{
    using System.Resources;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.UI.Controls;

    /// <summary>
    /// Concrete state machine state of the WizardForm.
    /// This state shows progress while the the topology scan but after the user made his modem selection
    /// or the communication channel skipped the need for user interaction.
    /// </summary>
    internal class ShowProgressWizardState : AbstractWizardState
    {
        /// <summary>
        /// User control that shows the progress bar and some other information about progress.
        /// </summary>
        private readonly TopologyScanProgressCtrl topologyScanProgressCtrl;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resourceManager">ResourceManager managed by the WizardForm that makes automatic globalization</param>
        /// <param name="topologyScanWizardForm">WizardForm that this state changes</param>
        public ShowProgressWizardState(ResourceManager resourceManager, TopologyScanWizardForm topologyScanWizardForm)
            : base(resourceManager, topologyScanWizardForm)
        {
            this.topologyScanProgressCtrl = new TopologyScanProgressCtrl();

            // Disable buttons
            this.TopologyScanWizardForm.NextButtonEnabled = false;
            this.TopologyScanWizardForm.FinishButtonEnabled = false;
            this.TopologyScanWizardForm.CancelButtonEnabled = true;
            this.TopologyScanWizardForm.RightControl = this.topologyScanProgressCtrl;
            topologyScanWizardForm.LeftControl = null;
        }

        /// <summary>
        /// This method is called from the outside (via wizardForm).
        /// Methods from outside may put new events in the event queue of the application.
        /// </summary>
        /// <param name="percent">percentage value for the progress bar</param>
        /// <param name="state">Controller state</param>
        public override void ShowProgress(short percent, TopologyScanState state)
        {
            // The percent value goes to the control unchanged; no range check is done here.
            this.topologyScanProgressCtrl.ProgressValue = percent;
            // States not listed below leave the progress text empty.
            string progState = string.Empty;
            switch (state)
            {
                case TopologyScanState.RemovingDtms:
                    progState = this.ResourceManager.GetString("TopologyScan_ProgressState_RemovingSubtopology");
                    break;
                case TopologyScanState.Scanning:
                    progState = this.ResourceManager.GetString("TopologyScan_ProgressState_Scanning");
                    break;
                case TopologyScanState.Matching:
                    progState = this.ResourceManager.GetString("TopologyScan_ProgressState_Matching");
                    break;
                case TopologyScanState.BuildingTopology:
                    progState = this.ResourceManager.GetString("TopologyScan_ProgressState_BuildingTopology");
                    break;
            }

            this.topologyScanProgressCtrl.ProgressText = progState;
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
        }

        /// <summary>
        /// Called when the Cancel-Buttin is pressed
        /// Tells fdt interface to abort scanning. The change to the AfterScanWizard state
        /// that shows information about the result is done by the media callback.
        /// </summary>
        public override void DoCancel()
        {
            // Tell Container Interface that the user wants to cancel
            this.TopologyScanWizardForm.SyritiaFdtContainer.AbortTopologyScan();

            // Don't change state here! This will be done by the media callback
        }
    }
}
