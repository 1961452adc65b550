/*
 * View model for the maintenance page, exported under the "MaintenanceTypePage" id, offering
 * repair and remove commands. Each command plans its action on the engine and then requests the
 * Next button's invoke with the page as parameter.
 */
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "MaintenanceTypePage")]
    public sealed class MaintenanceTypePageViewModel : PageViewModelBase    
    {
        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        [Import]
        public IBootstrapperEngine Engine { get; set; }

        public MaintenanceTypePageViewModel()
        {
            this.PreviousButton.Visible = true;
            this.PreviousButton.Enabled = true;

            this.NextButton.Visible = true;
            // Next starts disabled, so moving forward goes through the repair or remove command.
            this.NextButton.Enabled = false;

            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = true;
            
            this.RepairBundleCommand = new RelayCommand(RepairBundle, null);
            this.RemoveBundleCommand = new RelayCommand(RemoveBundle, null);
        }

        public RelayCommand RepairBundleCommand { get; private set; }

        public RelayCommand RemoveBundleCommand { get; private set; }

        #region private methods

        private void RepairBundle()
        {
            // Next is enabled only around the invoke request and set back to disabled afterwards;
            // the plan is requested before navigation is asked for.
            this.NextButton.Enabled = true;
            Engine.Plan(PlanAction.Repair);
            this.NextButton.RequestInvoke(this);
            this.NextButton.Enabled = false;
        }

        private void RemoveBundle()
        {
            this.NextButton.Enabled = true;
            // Same sequence as RepairBundle, with an uninstall plan.
            Engine.Plan(PlanAction.Uninstall);
            this.NextButton.RequestInvoke(this);
            this.NextButton.Enabled = false;
        }

        #endregion

        #region properties

        /// <summary>
        /// Each text formats a resource string with the bundle name as its argument.
        /// </summary>
        public string Header => string.Format(global::BootstrapperApplication.UI.Properties.Resources.MaintenanceTypePageHeader, this.Bundle.BundleName);

        /// <summary>
        /// Takes the change-disabled resource text, not a change-enabled one.
        /// </summary>
        public string MaintenanceTypePageChangeText => string.Format(global::BootstrapperApplication.UI.Properties.Resources.MaintenanceTypePageChangeDisabledText, this.Bundle.BundleName);

        public string MaintenanceTypePageRepairText => string.Format(global::BootstrapperApplication.UI.Properties.Resources.MaintenanceTypePageRepairText, this.Bundle.BundleName);

        public string MaintenanceTypePageRemoveText => string.Format(global::BootstrapperApplication.UI.Properties.Resources.MaintenanceTypePageRemoveText, this.Bundle.BundleName);

        #endregion
    }
}
