/*
 * A single planning flag drives both text properties and the Apply button. PlanStarting sets the
 * flag and PlanFinished clears it, each through SetPlanning. SetPlanning raises change
 * notifications for Header and InfoText, so the bound view reads them again. While the flag is
 * set, the texts come from the wait resources. Otherwise they are looked up by the engine's
 * current WixBundleAction.
 */
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// The last page before apply. It follows the engine's planning: while a plan runs it shows the
    /// wait texts and keeps Apply disabled, afterwards it names the planned action.
    /// </summary>
    [Export(typeof(IViewModel))]
    [Export(typeof(IBootstrapperPlan))]
    [ExportMetadata("ViewModel", "ApplyPage")]
    public sealed class ApplyPageViewModel : PageViewModelBase, IBootstrapperPlan
    {
        /// <summary>
        /// True between PlanStarting and PlanFinished. It starts false, so before any plan the page
        /// shows the action texts, not the wait texts.
        /// </summary>
        private bool planning;

        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        [Import]
        public IBootstrapperKnownProperties KnownProperties { get; set; }

        public ApplyPageViewModel()
        {
            this.PreviousButton.Visible = true;
            this.PreviousButton.Enabled = true;

            // Enabled here, but SetPlanning disables Apply for as long as a plan runs.
            this.ApplyButton.Visible = true;
            this.ApplyButton.Enabled = true;

            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = true;
        }

        /// <summary>
        /// WixBundleAction is read on every get, not stored. For example, with action Modify this
        /// resolves the resource ApplyPageRepairHeader and formats it with the bundle name.
        /// </summary>
        public string Header => planning
            ? string.Format(global::BootstrapperApplication.UI.Properties.Resources.ApplyPageWaitHeader, this.Bundle.BundleName)
            : ActionTexts.Get("ApplyPage", KnownProperties.WixBundleAction, "Header", this.Bundle.BundleName);

        public string InfoText => planning
            ? string.Format(global::BootstrapperApplication.UI.Properties.Resources.ApplyPageWaitInfoText, this.Bundle.BundleName)
            : ActionTexts.Get("ApplyPage", KnownProperties.WixBundleAction, "InfoText", this.Bundle.BundleName);

        public void PlanStarting()
        {
            SetPlanning(true);
        }

        public void PlanFinished()
        {
            SetPlanning(false);
        }

        private void SetPlanning(bool value)
        {
            planning = value;
            // Apply follows the flag: disabled from PlanStarting until PlanFinished, then enabled
            // again, which overrides the constructor's setting for the plan's duration.
            this.ApplyButton.Enabled = !value;
            // Both getters depend on planning and on the engine's action. Without these
            // notifications the view would keep showing the previous text.
            OnPropertyChanged("Header");
            OnPropertyChanged("InfoText");
        }
    }
}
