/*
 * View model for the page exported under the "SecurityPage" id; it enables the previous, next and
 * cancel buttons and exposes Header and InfoText as plain settable strings with no change
 * notification.
 */
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "SecurityPage")]
    public sealed class SecurityPageViewModel : PageViewModelBase
    {
        [Import]
        public IBootstrapperEngine Engine { get; set; }

        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        [Import]
        public IBootstrapperKnownProperties KnownProperties { get; set; }

        #region constructor
        public SecurityPageViewModel()
        {
            this.PreviousButton.Visible = true;
            this.PreviousButton.Enabled = true;

            this.NextButton.Visible = true;
            this.NextButton.Enabled = true;

            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = true;
        }
        #endregion

        #region properties

        /// <summary>
        /// Null until assigned from outside; nothing in this class fills them.
        /// </summary>
        public string Header {get; set;}

        public string InfoText { get; set; }

        #endregion
    }
}
