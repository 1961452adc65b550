/*
 * Backs the license page, where Next stays disabled until the user accepts the license, and the
 * license RTF can be printed through IPrintProvider. Acceptance flows through the LicenseAccepted
 * setter, which raises a change notification. The OnPropertyChanged override turns that
 * notification into the Next button's enabled state.
 */
using System.ComponentModel.Composition;
using System.Windows.Documents;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "LicensePage")]
    public sealed class LicensePageViewModel : PageViewModelBase, IPrintProvider
    {
        private bool licenseAccepted;

        [Import]
        public Core.IBootstrapperApplication BootstrapperApplication { get; set; }

        private string rtfFile;

        public LicensePageViewModel()
        {
            PrintButton.Visible = true;
            PrintButton.Enabled = true;
            PreviousButton.Visible = true;
            PreviousButton.Enabled = true;
            NextButton.Visible = true;
            NextButton.Enabled = false;
            CancelButton.Visible = true;
            CancelButton.Enabled = true;

            // The field already defaults to false, so this raises no notification;
            // NextButton.Enabled was set to false directly above.
            LicenseAccepted = false;
        }

        public bool LicenseAccepted
        {
            get
            {
                return licenseAccepted;
            }
            set
            {
                // Notifying only on an actual change keeps the override from reapplying the button
                // state for identical values.
                if (licenseAccepted != value)
                {
                    licenseAccepted = value;
                    base.OnPropertyChanged("LicenseAccepted");
                }
            }
        }

        public string RtfFile
        {
            get
            {
                // Defaults lazily to EULA.rtf in the bootstrapper application directory; assigning
                // null makes the next read fall back to that default again.
                if (rtfFile == null)
                {
                    this.rtfFile = this.BootstrapperApplication.BootstrapperApplicationDirectory + @"\EULA.rtf";
                }
                return rtfFile;
            }
            set
            {
                this.rtfFile = value;
            }
        }

        public DocumentPaginator DocumentPaginator
        {
            get
            {
                // Builds a new document and rereads the file on every access, so a changed RtfFile
                // applies to the next print; FileMode.Open throws if the file is missing.
                var document = new FlowDocument();

                var range = new TextRange(document.ContentStart, document.ContentEnd);
                using (var fileStream = new System.IO.FileStream(this.RtfFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    range.Load(fileStream, System.Windows.DataFormats.Rtf);
                }

                return ((IDocumentPaginatorSource)document).DocumentPaginator;
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // Keeps Next in step with acceptance, so clearing the acceptance disables it again.
            if (propertyName == "LicenseAccepted")
            {
                NextButton.Enabled = LicenseAccepted;
            }
        }
    }
}
