/*
 * Modal dialog that asks the user to pick one channel proxy from a list by radio button.
 * ShowFdtChannelProxySelection builds one button per proxy, shows the form, and returns the
 * checked proxy once OK hides the form.
 */
namespace Syritia.Fdt.UI.Controls {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Syritia.Fdt.Container;
    
    public class FdtChannelProxySelection : Form {
        private IList<RadioButton> radioButtons;
        private IList<IFdtChannelProxy> fdtChannelProxies;
        private IFdtChannelProxy selectedFdtChannelProxy;
        private System.ComponentModel.IContainer components = null;
        private Panel radioButtonPanel;
        private Button okButton;
        private Label label1;

        #region Constructor
        public FdtChannelProxySelection() {
            InitializeComponent();
            this.radioButtons = new List<RadioButton>(1);
        }
        #endregion

        /// <summary>
        /// Throws ArgumentNullException for a null list and for an empty one. Each proxy gets a
        /// radio button placed 23 pixels below the previous one, starting at 20, and the button's
        /// Name is its list index; the third proxy, for instance, gets Name "2" at Y 66. The form
        /// is shown modally, owned by mainWinHandle when one is given. The call returns whichever
        /// proxy was last checked, or null if none was.
        /// </summary>
        public IFdtChannelProxy ShowFdtChannelProxySelection(IList<IFdtChannelProxy> fdtChannelProxies, IWin32Window mainWinHandle) {
            int Y_Location = 20;
            int i = 0;
            this.radioButtonPanel.SuspendLayout();
            this.SuspendLayout();
            this.fdtChannelProxies = fdtChannelProxies;
            if (null == this.fdtChannelProxies || this.fdtChannelProxies.Count < 1)
                throw new ArgumentNullException("fdtChannelProxies");
            foreach (IFdtChannelProxy cp in fdtChannelProxies) {
                RadioButton radioButton = new RadioButton();
                this.radioButtonPanel.Controls.Add(radioButton);
                radioButton.AutoSize = true;
                radioButton.Location = new System.Drawing.Point(23, Y_Location);
                radioButton.Name = i.ToString();
                radioButton.Size = new System.Drawing.Size(85, 17);
                radioButton.TabIndex = i;
                radioButton.TabStop = true;
                radioButton.Text = cp.Name;
                radioButton.UseVisualStyleBackColor = true;
                radioButton.Visible = true;
                radioButton.Enabled = true;
                radioButton.CheckedChanged += new EventHandler(FdtChannelProxySelection_CheckedChanged);
                this.radioButtons.Add(radioButton);
                Y_Location = Y_Location + 23;
                i++;
            }
            this.radioButtonPanel.ResumeLayout(false);
            this.radioButtonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            this.Refresh();
            if (null != mainWinHandle) {
                this.ShowDialog(mainWinHandle);
            }
            else {
                this.ShowDialog();
            }
            return this.selectedFdtChannelProxy;
        }

        /// <summary>
        /// Runs for the button losing its check as well as for the one gaining it. Scanning for the
        /// checked button and parsing its Name back into an index keeps the selection matched to
        /// fdtChannelProxies.
        /// </summary>
        private void FdtChannelProxySelection_CheckedChanged(object sender, EventArgs e) {
            foreach (var radiobutton in radioButtons) {
                if (radiobutton.Checked) this.selectedFdtChannelProxy = this.fdtChannelProxies[Convert.ToInt32(radiobutton.Name)];
            }
        }

        /// <summary>
        /// Hiding the form ends ShowDialog, so ShowFdtChannelProxySelection returns the current
        /// selection.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {
            this.Hide();
        }

        #region Designer
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FdtChannelProxySelection));
            this.radioButtonPanel = new Panel();
            this.okButton = new Button();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // radioButtonPanel
            // 
            resources.ApplyResources(this.radioButtonPanel, "radioButtonPanel");
            this.radioButtonPanel.Name = "radioButtonPanel";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.MaximumSize = new System.Drawing.Size(270, 0);
            this.label1.MinimumSize = new System.Drawing.Size(270, 0);
            this.label1.Name = "label1";
            // 
            // FdtChannelProxySelection
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.radioButtonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FdtChannelProxySelection";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
