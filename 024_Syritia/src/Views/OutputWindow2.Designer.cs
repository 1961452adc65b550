namespace Syritia.Views
{
	partial class OutputWindow2
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripButton errorButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton warningsButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton messageButton;
		private System.Windows.Forms.ToolStripLabel languageLabel;
		private System.Windows.Forms.ToolStripComboBox languageComboBox;
		private System.Windows.Forms.ToolStripComboBox outputComboBox;
		private System.Windows.Forms.ToolStripLabel showOutputLabel;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputWindow2));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.errorButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.warningsButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.messageButton = new System.Windows.Forms.ToolStripButton();
			this.outputComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.showOutputLabel = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.languageComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.languageLabel = new System.Windows.Forms.ToolStripLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.toolStrip.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.errorButton,
            this.toolStripSeparator1,
            this.warningsButton,
            this.toolStripSeparator2,
            this.messageButton,
            this.outputComboBox,
            this.showOutputLabel,
            this.toolStripSeparator3,
            this.languageComboBox,
            this.languageLabel});
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// errorButton
			// 
			resources.ApplyResources(this.errorButton, "errorButton");
			this.errorButton.Checked = true;
			this.errorButton.CheckOnClick = true;
			this.errorButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.errorButton.Name = "errorButton";
			this.errorButton.CheckedChanged += new System.EventHandler(errorButton_CheckedChanged);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// warningsButton
			// 
			resources.ApplyResources(this.warningsButton, "warningsButton");
			this.warningsButton.Checked = true;
			this.warningsButton.CheckOnClick = true;
			this.warningsButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.warningsButton.Name = "warningsButton";
			this.warningsButton.CheckedChanged += new System.EventHandler(warningsButton_CheckedChanged);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// messageButton
			// 
			resources.ApplyResources(this.messageButton, "messageButton");
			this.messageButton.Checked = true;
			this.messageButton.CheckOnClick = true;
			this.messageButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.messageButton.Name = "messageButton";
			this.messageButton.CheckedChanged += new System.EventHandler(messageButton_CheckedChanged);
			// 
			// outputComboBox
			// 
			resources.ApplyResources(this.outputComboBox, "outputComboBox");
			this.outputComboBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.outputComboBox.AutoToolTip = true;
			this.outputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.outputComboBox.Name = "outputComboBox";
			this.outputComboBox.SelectedIndexChanged += new System.EventHandler(outputComboBox_SelectedIndexChanged);
			// 
			// showOutputLabel
			// 
			this.showOutputLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.showOutputLabel.Name = "showOutputLabel";
			resources.ApplyResources(this.showOutputLabel, "showOutputLabel");
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// languageComboBox
			// 
			this.languageComboBox.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.languageComboBox.AutoToolTip = true;
			this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageComboBox.Name = "languageComboBox";
			resources.ApplyResources(this.languageComboBox, "languageComboBox");
			this.languageComboBox.Sorted = true;
			this.languageComboBox.SelectedIndexChanged += new System.EventHandler(languageComboBox_SelectedIndexChanged);
			// 
			// languageLabel
			// 
			this.languageLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.languageLabel.Name = "languageLabel";
			resources.ApplyResources(this.languageLabel, "languageLabel");
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel2);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// OutputWindow2
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolStrip);
			this.Name = "OutputWindow2";
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
