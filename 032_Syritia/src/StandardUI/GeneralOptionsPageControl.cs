/*
 * Provides an options page with an animation checkbox and a speed track bar flanked by minimum and
 * maximum labels, whose texts and layout come from the control's resources. Clicking the checkbox
 * switches the three speed controls on or off together. The checkbox starts checked, so the speed
 * controls start enabled.
 */
using System;
using System.Windows.Forms;

using Syritia.UIFramework;

namespace Syritia.StandardUI
{
	public class GeneralOptionsPageControl : UserControl
	{
		private System.Windows.Forms.CheckBox animateEnvironmentToolsCheckBox;
		private System.Windows.Forms.TrackBar speedTrackBar;
		private System.Windows.Forms.Label speedMinLabel;
		private System.Windows.Forms.Label speedMaxLabel;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

		public GeneralOptionsPageControl()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (GeneralOptionsPageControl));
      this.animateEnvironmentToolsCheckBox = new System.Windows.Forms.CheckBox();
      this.speedTrackBar = new System.Windows.Forms.TrackBar();
      this.speedMinLabel = new System.Windows.Forms.Label();
      this.speedMaxLabel = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize) (this.speedTrackBar)).BeginInit();
      this.SuspendLayout();
      // 
      // animateEnvironmentToolsCheckBox
      // 
      this.animateEnvironmentToolsCheckBox.Checked = true;
      this.animateEnvironmentToolsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.animateEnvironmentToolsCheckBox, "animateEnvironmentToolsCheckBox");
      this.animateEnvironmentToolsCheckBox.Name = "animateEnvironmentToolsCheckBox";
      this.animateEnvironmentToolsCheckBox.Click += new System.EventHandler(this.animateEnvironmentToolsCheckBox_Click);
      // 
      // speedTrackBar
      // 
			resources.ApplyResources(this.speedTrackBar, "speedTrackBar");
			this.speedTrackBar.Name = "speedTrackBar";
			// 
			// speedMinLabel
			// 
			resources.ApplyResources(this.speedMinLabel, "speedMinLabel");
			this.speedMinLabel.Name = "speedMinLabel";
			// 
			// speedMaxLabel
			// 
			resources.ApplyResources(this.speedMaxLabel, "speedMaxLabel");
			this.speedMaxLabel.Name = "speedMaxLabel";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// GeneralOptionsPageControl
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.speedMaxLabel);
			this.Controls.Add(this.speedMinLabel);
			this.Controls.Add(this.speedTrackBar);
			this.Controls.Add(this.animateEnvironmentToolsCheckBox);
			this.Name = "GeneralOptionsPageControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.speedTrackBar)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    #endregion

    /// <summary>
    /// Click is raised after the checkbox has already toggled itself, so this reads the new state.
    /// Afterwards the track bar and both labels have Enabled equal to Checked.
    /// </summary>
    private void animateEnvironmentToolsCheckBox_Click(object sender, EventArgs e)
    {
      if (this.animateEnvironmentToolsCheckBox.Checked)
      {
        this.speedMinLabel.Enabled = true;
        this.speedMaxLabel.Enabled = true;
        this.speedTrackBar.Enabled = true;
      }
      else
      {
        this.speedMinLabel.Enabled = false;
        this.speedMaxLabel.Enabled = false;
        this.speedTrackBar.Enabled = false;
      }
    }
	}
}
