/*
 * Options page for the mediator's DTM update schedule and LAN proxy settings. These are stored as
 * one FdtMediatorConfiguration object under the key "Syritia.Fdt.Mediator.Configuration" in the
 * configuration service taken from the control's Site. The host calls Initialize, which sets
 * defaults and then lays any stored values over them, and Apply, which copies the controls back
 * through WriteConfig. The Check Now button also saves before it starts a web update check. The
 * address and port boxes are enabled only while radioUseProxy is checked.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using Syritia.UIFramework;
using Syritia.Components;
using Syritia.Fdt.Mediator.Configuration;
using Microsoft.Win32;

namespace Syritia.Fdt.Mediator.Controls
{
    /// <summary>
    /// The outlook of UI for options settings
    /// </summary>
    public class DTMUpdateOptionsPage : UserControl, ISyritiaOptionsPage
    {
        #region Private Members

        /// <summary>
        /// Resource manager
        /// </summary>
		private ResourceManager resourceManager; 
		#endregion

        #region Windows Form 

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds the update schedule choice; its SelectedIndex (0 to 2 for the three resource
        /// strings, -1 for none) is stored directly as DTMUpdateOption.
        /// </summary>
        private System.Windows.Forms.GroupBox groupDTMUpdate;
        private System.Windows.Forms.ComboBox comboUpdate;
        private System.Windows.Forms.Label labelCheckForUpdate;
        private System.Windows.Forms.Button checkNow;
        private System.Windows.Forms.GroupBox groupLANSettings;
        private System.Windows.Forms.TextBox textAddress;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.CheckBox checkUseCredentials;
        private System.Windows.Forms.TextBox textPort;
        private System.Windows.Forms.Label labelPort;
        /// <summary>
        /// The three proxy radio buttons share groupLANSettings, so at most one is checked at a
        /// time, which the mapping to 0, 1 and 2 in WriteConfig relies on.
        /// </summary>
        private System.Windows.Forms.RadioButton radioNoProxy;
        private System.Windows.Forms.RadioButton radioIEProxy;
        private System.Windows.Forms.RadioButton radioUseProxy; 
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public DTMUpdateOptionsPage()
        {
            // Builds the controls only; values are loaded later in Initialize, because a newly
            // constructed control has no Site to ask for services.
            InitializeComponent();
        } 
        #endregion

        #region Private Methods
        /// <summary>
        /// Write config
        /// </summary>
        private void WriteConfig()
        {
            // Site must be set before this runs, or the GetService call throws; if there is no
            // configuration service, the whole save does nothing.
            ISyritiaConfigurationService cs = (ISyritiaConfigurationService)this.Site.GetService(typeof(ISyritiaConfigurationService));

            if (cs != null)
            {
                // read mediator configuration
                FdtMediatorConfiguration FMC = cs.ReadConfiguration("Syritia.Fdt.Mediator.Configuration") as FdtMediatorConfiguration;

                // When nothing is stored yet, or the stored object is of another type, a fresh
                // configuration is created so the save still produces an entry.
                if (FMC == null)
                {
                    FMC = new FdtMediatorConfiguration();
                }

                // The port is saved as the raw text of textPort with no number check, and address
                // and port are saved even while their boxes are disabled.
                FMC.DTMUpdateOption = comboUpdate.SelectedIndex;
                FMC.LANSettingProxyAddress = textAddress.Text;
                FMC.LANSettingProxyPort = textPort.Text;
                FMC.LANSettingUseSystemCredential = checkUseCredentials.Checked;
                // If no radio button is checked, none of these branches runs and
                // LANSettingProxyIENoProxy keeps the value that was read or the new object's
                // default.
                if (radioNoProxy.Checked)
                {
                    FMC.LANSettingProxyIENoProxy = 0;
                }
                if (radioUseProxy.Checked)
                {
                    FMC.LANSettingProxyIENoProxy = 1;
                }
                if (radioIEProxy.Checked)
                {
                    FMC.LANSettingProxyIENoProxy = 2;
                }

                // write back to configuration service
                cs.WriteConfiguration("Syritia.Fdt.Mediator.Configuration", FMC);
            }
        }

        /// <summary>
        /// Names for comboUpdate indexes; Initialize uses UpdateAlways (0) as the selection when
        /// nothing is stored.
        /// </summary>
        private enum UpdateDTMSelection
        {
            UpdateAlways = 0,
            UpdateWeekly = 1,
            UpdateNever = 2
        };

        #endregion
        #region Implement ISyritiaOptionsPage
        /// <summary>
        /// Apply config
        /// </summary>
        void ISyritiaOptionsPage.Apply()
        {
            WriteConfig();
        }

        /// <summary>
        /// Determine whether the help is active
        /// </summary>
        /// <returns>help active</returns>
        bool ISyritiaOptionsPage.CanHelp()
        {
            return false;
        }

        /// <summary>
        /// Help
        /// </summary>
        void ISyritiaOptionsPage.Help()
        {

        }

        /// <summary>
        /// Initialize the options page
        /// </summary>
        void ISyritiaOptionsPage.Initialize()
        {
			// Created again on every Initialize call, replacing any earlier instance.
			resourceManager = new ResourceManager("Syritia.Fdt.Mediator.FdtMediatorResource", System.Reflection.Assembly.GetExecutingAssembly());

            // Defaults are set first, so a missing service or stored configuration leaves update
            // index 0, no credentials, no proxy and disabled address and port boxes.
            this.comboUpdate.SelectedIndex = (int)UpdateDTMSelection.UpdateAlways;
            this.checkUseCredentials.Checked = false;
            this.radioNoProxy.Checked = true;
            this.textAddress.Enabled = false;
            this.textPort.Enabled = false;

            ISyritiaConfigurationService cs = (ISyritiaConfigurationService)this.Site.GetService(typeof(ISyritiaConfigurationService));
            // Without the service the defaults above stay; a stored object must be an
            // FdtMediatorConfiguration, since the cast below is direct and throws for any other
            // type.
            if (cs != null)
            {
                // read mediator configuration
                FdtMediatorConfiguration FMC = (FdtMediatorConfiguration)cs.ReadConfiguration("Syritia.Fdt.Mediator.Configuration");

                if (FMC != null)
                {
                    // The stored DTMUpdateOption must lie between -1 and 2, the combo box range,
                    // or setting SelectedIndex throws ArgumentOutOfRangeException.
                    this.comboUpdate.SelectedIndex = FMC.DTMUpdateOption;
                    this.textAddress.Text = FMC.LANSettingProxyAddress;
                    this.textPort.Text = FMC.LANSettingProxyPort;
                    this.checkUseCredentials.Checked = FMC.LANSettingUseSystemCredential;
                    // Any value other than 0, 1 or 2 leaves radioNoProxy checked from the
                    // defaults; checking radioUseProxy also fires radioUseProxy_Click through
                    // CheckedChanged.
                    switch (FMC.LANSettingProxyIENoProxy)
                    {
                        case 0:
                            this.radioNoProxy.Checked = true;
                            break;
                        case 1:
                            this.radioUseProxy.Checked = true;
                            break;
                        case 2:
                            this.radioIEProxy.Checked = true;
                            break;
                    }

                    // With a manual proxy chosen but no stored address, the address is prefilled
                    // from the current user's Internet Settings registry key; the port box keeps
                    // its stored text.
                    if (this.radioUseProxy.Checked)
                    {
                        this.textAddress.Enabled = true;
                        this.textPort.Enabled = true;
                        if (String.IsNullOrEmpty(this.textAddress.Text))
                        {
                            RegistryKey hOpenKey = Registry.CurrentUser;
                            hOpenKey = hOpenKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings");
                            // ProxyEnable goes through Convert.ToBoolean, so a stored 0 counts as
                            // disabled and any other number as enabled; ProxyServer is copied
                            // unchanged.
                            if (Convert.ToBoolean(hOpenKey.GetValue("ProxyEnable")))
                            {
                                this.textAddress.Text = hOpenKey.GetValue("ProxyServer").ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Show error
        /// </summary>
        void ISyritiaOptionsPage.ShowError()
        {
        }

        /// <summary>
        /// Validate the options
        /// </summary>
        /// <returns>validation state</returns>
        bool ISyritiaOptionsPage.Validate()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Saves the current control values before asking the mediator's WebUpdateManager to check;
        /// if the FdtMediator service is unavailable, nothing is saved or checked.
        /// </summary>
        private void checkNow_Click(object sender, EventArgs e)
        {
            // Check with Web Service
            FdtMediator fdtMediator = this.Site.GetService(typeof(FdtMediator)) as FdtMediator;
            if (fdtMediator != null)
            {
                WriteConfig();
                fdtMediator.WebUpdateManager.CheckForWebUpdate();
            }
        }

        /// <summary>
        /// Wired to CheckedChanged, so it runs both when radioUseProxy becomes checked and when
        /// another button unchecks it, and the address and port boxes follow that state.
        /// </summary>
        private void radioUseProxy_Click(object sender, EventArgs e)
        {
            bool bSetEnabled = false;
            if (radioUseProxy.Checked)
            {
                bSetEnabled = true;
            }
            textAddress.Enabled = bSetEnabled;
            textPort.Enabled = bSetEnabled;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent here, so only the base disposal
            // runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DTMUpdateOptionsPage));
            this.groupDTMUpdate = new System.Windows.Forms.GroupBox();
            this.checkNow = new System.Windows.Forms.Button();
            this.labelCheckForUpdate = new System.Windows.Forms.Label();
            this.comboUpdate = new System.Windows.Forms.ComboBox();
            this.groupLANSettings = new System.Windows.Forms.GroupBox();
            this.radioNoProxy = new System.Windows.Forms.RadioButton();
            this.radioIEProxy = new System.Windows.Forms.RadioButton();
            this.radioUseProxy = new System.Windows.Forms.RadioButton();
            this.checkUseCredentials = new System.Windows.Forms.CheckBox();
            this.textPort = new System.Windows.Forms.TextBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.textAddress = new System.Windows.Forms.TextBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.groupDTMUpdate.SuspendLayout();
            this.groupLANSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupDTMUpdate
            // 
            resources.ApplyResources(this.groupDTMUpdate, "groupDTMUpdate");
            this.groupDTMUpdate.Controls.Add(this.checkNow);
            this.groupDTMUpdate.Controls.Add(this.labelCheckForUpdate);
            this.groupDTMUpdate.Controls.Add(this.comboUpdate);
            this.groupDTMUpdate.Name = "groupDTMUpdate";
            this.groupDTMUpdate.TabStop = false;
            // 
            // checkNow
            // 
            resources.ApplyResources(this.checkNow, "checkNow");
            this.checkNow.Name = "checkNow";
            this.checkNow.UseVisualStyleBackColor = true;
            this.checkNow.Click += new System.EventHandler(this.checkNow_Click);
            // 
            // labelCheckForUpdate
            // 
            resources.ApplyResources(this.labelCheckForUpdate, "labelCheckForUpdate");
            this.labelCheckForUpdate.Name = "labelCheckForUpdate";
            // 
            // comboUpdate
            // 
            this.comboUpdate.FormattingEnabled = true;
            this.comboUpdate.Items.AddRange(new object[] {
            resources.GetString("comboUpdate.Items"),
            resources.GetString("comboUpdate.Items1"),
            resources.GetString("comboUpdate.Items2")});
            resources.ApplyResources(this.comboUpdate, "comboUpdate");
            this.comboUpdate.Name = "comboUpdate";
            // 
            // groupLANSettings
            // 
            resources.ApplyResources(this.groupLANSettings, "groupLANSettings");
            this.groupLANSettings.Controls.Add(this.radioNoProxy);
            this.groupLANSettings.Controls.Add(this.radioIEProxy);
            this.groupLANSettings.Controls.Add(this.radioUseProxy);
            this.groupLANSettings.Controls.Add(this.checkUseCredentials);
            this.groupLANSettings.Controls.Add(this.textPort);
            this.groupLANSettings.Controls.Add(this.labelPort);
            this.groupLANSettings.Controls.Add(this.textAddress);
            this.groupLANSettings.Controls.Add(this.labelAddress);
            this.groupLANSettings.Name = "groupLANSettings";
            this.groupLANSettings.TabStop = false;
            // 
            // radioNoProxy
            // 
            resources.ApplyResources(this.radioNoProxy, "radioNoProxy");
            this.radioNoProxy.Name = "radioNoProxy";
            this.radioNoProxy.TabStop = true;
            this.radioNoProxy.UseVisualStyleBackColor = true;
            // 
            // radioIEProxy
            // 
            resources.ApplyResources(this.radioIEProxy, "radioIEProxy");
            this.radioIEProxy.Name = "radioIEProxy";
            this.radioIEProxy.TabStop = true;
            this.radioIEProxy.UseVisualStyleBackColor = true;
            // 
            // radioUseProxy
            // 
            resources.ApplyResources(this.radioUseProxy, "radioUseProxy");
            this.radioUseProxy.Name = "radioUseProxy";
            this.radioUseProxy.TabStop = true;
            this.radioUseProxy.UseVisualStyleBackColor = true;
            this.radioUseProxy.CheckedChanged += new System.EventHandler(this.radioUseProxy_Click);
            // 
            // checkUseCredentials
            // 
            resources.ApplyResources(this.checkUseCredentials, "checkUseCredentials");
            this.checkUseCredentials.Name = "checkUseCredentials";
            this.checkUseCredentials.UseVisualStyleBackColor = true;
            // 
            // textPort
            // 
            resources.ApplyResources(this.textPort, "textPort");
            this.textPort.Name = "textPort";
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.labelPort.Name = "labelPort";
            // 
            // textAddress
            // 
            resources.ApplyResources(this.textAddress, "textAddress");
            this.textAddress.Name = "textAddress";
            // 
            // labelAddress
            // 
            resources.ApplyResources(this.labelAddress, "labelAddress");
            this.labelAddress.Name = "labelAddress";
            // 
            // DTMUpdateOptionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupLANSettings);
            this.Controls.Add(this.groupDTMUpdate);
            this.Name = "DTMUpdateOptionsPage";
            this.groupDTMUpdate.ResumeLayout(false);
            this.groupDTMUpdate.PerformLayout();
            this.groupLANSettings.ResumeLayout(false);
            this.groupLANSettings.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
