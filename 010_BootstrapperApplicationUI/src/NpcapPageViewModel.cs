/*
 * View model for the Npcap page, exported under the "NpcapPage" id. It reads the bundled Npcap
 * version and the installed packet-driver version from engine variables. It compares them to pick
 * the info text and to decide whether the install choice is available. The user's choice is
 * written to the INSTALL_NPCAP engine variable, and because the checkbox getter itself performs
 * that write, each read updates the engine.
 */
using System;
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "NpcapPage")]    
    public sealed class NpcapPageViewModel : PageViewModelBase
    {
        #region fields
        /// <summary>
        /// Backing field for InstallNpcap, whose setter pushes changes to the engine; starts false.
        /// </summary>
        private bool installNpcap;
        /// <summary>
        /// The user's checkbox choice, starting checked; IsChkBoxInstallChecked reports it only
        /// while the install group is enabled.
        /// </summary>
        private bool isChkBoxInstallChecked;
        #endregion

        [Import]
        public IBootstrapperEngine Engine { get; set; }

        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        [Import]
        public IBootstrapperKnownProperties KnownProperties { get; set; }

        #region constructor
        /// <summary>
        /// All three navigation buttons start visible and enabled, so the page can be left in
        /// either direction at once.
        /// </summary>
        public NpcapPageViewModel()
        {
            this.PreviousButton.Visible = true;
            this.PreviousButton.Enabled = true;

            this.NextButton.Visible = true;
            this.NextButton.Enabled = true;

            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = true;

            installNpcap = false;
            isChkBoxInstallChecked = true;
        }
        #endregion
    
        #region properties

        public string Header => string.Format(global::BootstrapperApplication.UI.Properties.Resources.NpcapPageHeader, this.Bundle.BundleName);

        public string SubHeader => string.Format(global::BootstrapperApplication.UI.Properties.Resources.NpcapPageSubHeader, this.Bundle.BundleName);


        /// <summary>
        /// These versions come from engine variables and may be null; OptionsInstallText does
        /// not check for null and would throw.
        /// </summary>
        public Version CurrentlyInstalledVersion => this.Engine.GetVersionVariableValue("NPFinstalledExeVersion");

        public Version InstallVersion => this.Engine.GetVersionVariableValue("NPCAPVersion");

        public Version InstalledPacketVersion => this.Engine.GetVersionVariableValue("WinPcapCompatibilityVersion");

        /// <summary>
        /// Empty text when no installed version is known.
        /// </summary>
        public string CurrentlyInstalledText => CurrentlyInstalledVersion?.ToString() ?? string.Empty;

        public string OptionsInstallText => $"Install Npcap {InstallVersion.ToString()}";

        /// <summary>
        /// Picks one of three texts: bundled 1.7 against installed 1.5 gives the older-packet text,
        /// 1.7 against 1.7 or 1.8 gives the same-or-higher text, and any missing version gives the
        /// no-packet text.
        /// </summary>
        public string OptionsInfoText
        {
            get
            {
                string infoText;
                if (InstallVersion != null && InstalledPacketVersion != null)
                {
                    if (InstallVersion > InstalledPacketVersion)
                    {
                        infoText = string.Format(global::BootstrapperApplication.UI.Properties.Resources.NpcapPageOlderPacketDescriptionText, this.Bundle.BundleName);
                    }
                    else
                    {
                        infoText = string.Format(global::BootstrapperApplication.UI.Properties.Resources.NpcapPageSameOrHigherPacketDescriptionText, this.Bundle.BundleName);
                    }
                }
                else
                {
                    infoText = string.Format(global::BootstrapperApplication.UI.Properties.Resources.NpcapPageNoPacketDescriptionText, this.Bundle.BundleName);
                }

                return infoText;
            }
        }


        public bool InstallNpcap
        {
            get
            {
                return installNpcap;
            }
            set
            {
                if (installNpcap != value)
                {
                    installNpcap = value;
                    // Writes bool.ToString(), so the engine receives "True" or "False"; an
                    // unchanged value writes nothing and raises no notification.
                    this.Engine.SetStringVariableValue("INSTALL_NPCAP", installNpcap.ToString());
                    OnPropertyChanged(nameof(InstallNpcap));
                }
            }
        }
        
        /// <summary>
        /// True when the bundled version is newer than the installed packet version or no packet
        /// version exists, and false when the bundled version is missing. Bundled 1.7 with none
        /// installed gives true; bundled 1.5 with 1.7 installed gives false.
        /// </summary>
        public bool IsGrpBoxTwoEnabled
        {
            get
            {
                bool result = false;
                if (InstallVersion != null && InstalledPacketVersion != null)
                {
                    if (InstallVersion > InstalledPacketVersion)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else if (InstallVersion != null && InstalledPacketVersion == null)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }
        }

        public bool IsChkBoxInstallChecked
        {
            get
            {
                bool result;

                // Check if we can even select an install option
                if (IsGrpBoxTwoEnabled == false)
                {
                    result = IsGrpBoxTwoEnabled;
                }
                else
                {
                    result = isChkBoxInstallChecked;
                }

                // Set the result to the wxl variable
                this.Engine.SetStringVariableValue("INSTALL_NPCAP", result.ToString().ToLower());

                // Return the bool
                return result;
            }
            set
            {
                // The setter only stores the choice and notifies; the engine variable is updated
                // when the getter is next read.
                if (isChkBoxInstallChecked != value)
                {
                    isChkBoxInstallChecked = value;
                    OnPropertyChanged(nameof(IsChkBoxInstallChecked));
                }
            }
        }
        #endregion
    }
}
