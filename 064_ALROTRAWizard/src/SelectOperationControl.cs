/*
 * Wizard page where the user picks online operation, offline operation or opening a project file.
 * The constructor stores the site first because every later step fetches services from it:
 * localized captions, the saved choice in the wizard configuration, and the recent-file list for
 * the combo box. Checking a radio button, whether done by the user or by the restore step, runs
 * one shared handler that toggles the file picker and writes the choice back, so the page reopens
 * on the last choice. Callers read the result through getSelectedOption and getProjectFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ALROTRA.Wizard;
using Syritia.Components;
using Syritia.Fdt.Mediator;

using Syritia.Fdt.Container;

namespace ALROTRA.Wizard
{
	/// <summary>
	/// Control which displays the controls in order to start online or offline operation or load a project file.
	/// </summary>
	public class SelectOperationControl : UserControl, ALROTRA.Wizard.ISelectControl
	{
		/// <summary>
		/// Result of the page, returned by getSelectedOption; its names match the strings stored in
		/// SelectOperationControlSelection of the wizard configuration.
		/// </summary>
		public enum selectedOperation
		{
			online,
			offline,
			projectFile
		};

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label headlineLabel;
		private System.Windows.Forms.RadioButton onlineRadioButton;
		private System.Windows.Forms.RadioButton offlineRadioButton;
		private System.Windows.Forms.RadioButton projectFileRadioButton;
		private System.Windows.Forms.ComboBox projectFilesComboBox;
		private System.Windows.Forms.Button openProjectFileButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// Constructor of the class.
		/// </summary>
		/// <param name="site">The component's site.</param>
		public SelectOperationControl(ISite site)
		{
			// Must come before the initialization below, which resolves all of its services
			// through Site.
			this.Site = site;

			InitializeComponent();
			// Runs after InitializeComponent because it writes to the controls created there.
			InitializeControlGeneral();
		}

		/// <summary>
		/// Function to initialize the containing controls.
		/// </summary>
		private void InitializeControlGeneral()
		{
			// Get the common resource service from the site
			ICommonResourceService2 commonResourceService = Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
			headlineLabel.Text = commonResourceService.GetString("SelectOperation.Headline@LE.WizardResourcesStrings");
			onlineRadioButton.Text = commonResourceService.GetString("SelectOperation.Online@LE.WizardResourcesStrings");
			offlineRadioButton.Text = commonResourceService.GetString("SelectOperation.Offline@LE.WizardResourcesStrings");
			projectFileRadioButton.Text = commonResourceService.GetString("SelectOperation.ProjectFile@LE.WizardResourcesStrings");

			ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService)Site.GetService(typeof(ISyritiaConfigurationService));
			if (configurationService != null)
			{
				VariousWizardConfiguration configuration = (VariousWizardConfiguration)configurationService.ReadConfiguration("LE.Wizard.Configuration");
				if (configuration != null)
				{
					// Restores the stored choice; these three strings are the ones
					// radioButton_CheckedChanged writes. Setting Checked fires that handler, which
					// also enables or disables the file picker and writes the same value back.
					if (String.Compare(configuration.SelectOperationControlSelection, "online") == 0)
					{
						this.onlineRadioButton.Checked = true;
					}
					else if (String.Compare(configuration.SelectOperationControlSelection, "offline") == 0)
					{
						this.offlineRadioButton.Checked = true;
					}
					else if (String.Compare(configuration.SelectOperationControlSelection, "projectFile") == 0)
					{
						this.projectFileRadioButton.Checked = true;
					}
				}
			}
			// Test if something was checked
			if (!this.onlineRadioButton.Checked && !this.offlineRadioButton.Checked && !this.projectFileRadioButton.Checked)
			{
				// set default to offline
				this.offlineRadioButton.Checked = true;
			}

			// Recent files are added in the order the mediator yields them, and the first is
			// preselected so getProjectFile has a value before the user touches the list.
			IFdtMediator2 mediator = this.Site.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
			IEnumerable<string> list = mediator.RecentFiles;
			foreach (string file in list)
			{
				this.projectFilesComboBox.Items.Add(file);
			}
			if (this.projectFilesComboBox.Items.Count > 0)
			{
				this.projectFilesComboBox.SelectedIndex = 0;
			}
		}


		#region Events

		/// <summary>
		/// Fired if one of the three radio buttons will be checked. Writes the user selection.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			// The file list and browse button are usable only while the project-file option is
			// checked.
			if (this.projectFileRadioButton.Checked)
			{
				this.projectFilesComboBox.Enabled = true;
				this.openProjectFileButton.Enabled = true;
			}
			else
			{
				this.projectFilesComboBox.Enabled = false;
				this.openProjectFileButton.Enabled = false;
			}

			ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService)Site.GetService(typeof(ISyritiaConfigurationService));
			if (configurationService != null)
			{
				VariousWizardConfiguration configuration = (VariousWizardConfiguration)configurationService.ReadConfiguration("LE.Wizard.Configuration");
				if (configuration != null)
				{
					// The handler runs for the button being cleared as well as for the one being
					// set; each run reads all three buttons, so whichever run comes last stores
					// the current choice.
					if (this.onlineRadioButton.Checked)
					{
						configuration.SelectOperationControlSelection = "online";
					}
					else if (this.offlineRadioButton.Checked)
					{
						configuration.SelectOperationControlSelection = "offline";
					}
					else if (this.projectFileRadioButton.Checked)
					{
						configuration.SelectOperationControlSelection = "projectFile";
					}
				}
				configurationService.WriteConfiguration("LE.Wizard.Configuration", configuration);
			}
		}

		/// <summary>
		/// Fired when the button is clicked. Lets the user choose a project file.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void openProjectFileButton_Click(object sender, EventArgs e)
		{
			IFdtMediator2 mediator = this.Site.GetService(typeof(IFdtMediator2)) as IFdtMediator2;

			this.openFileDialog.Filter = mediator.ProjectFileFilter;
			this.openFileDialog.Multiselect = false;
			// Clears the name left from a previous use or the designer placeholder, so the dialog
			// opens without a preset file.
			this.openFileDialog.FileName = "";
			if (this.openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string projectFile = this.openFileDialog.FileName;
				// IndexOf compares strings exactly, so a path already listed is only selected,
				// while one that differs only in letter case is added as a new entry at the top.
				int idx = this.projectFilesComboBox.Items.IndexOf(projectFile);
				if (idx >= 0)
				{
					this.projectFilesComboBox.SelectedIndex = idx;
				}
				else
				{
					this.projectFilesComboBox.Items.Insert(0, this.openFileDialog.FileName);
					this.projectFilesComboBox.SelectedIndex = 0;
				}
			}
		}
		
		#endregion

		internal selectedOperation getSelectedOption()
		{
			// Online is the fallback used only when no button is checked; the initialization
			// checks offline whenever nothing else is checked.
			selectedOperation operation = selectedOperation.online;
			
			if (this.onlineRadioButton.Checked)
			{
				operation = selectedOperation.online;
			}
			else if (this.offlineRadioButton.Checked)
			{
				operation = selectedOperation.offline;
			}
			else if (this.projectFileRadioButton.Checked)
			{
				operation = selectedOperation.projectFile;
			}
			
			return operation;
		}

		internal string getProjectFile()
		{
			// Text rather than the selected item, so a path typed into the editable box is
			// returned as typed; it is empty when no recent files exist and none was chosen.
			return this.projectFilesComboBox.Text;
		}

		#region ISelectControl Members

		/// <summary>
		/// returns the next option should be selected
		/// </summary>
		public string Issue
		{
			get
			{
				// Get the common resource service from the site
				ICommonResourceService2 commonResourceService = Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
				// The prompt comes from the same resource table as the captions and is fetched
				// anew on each read.
				return commonResourceService.GetString("SelectOperation.Issue@LE.WizardResourcesStrings");
			}

		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// All three radio buttons share radioButton_CheckedChanged, and the label and radio texts
		/// set here are placeholders that InitializeControlGeneral replaces.
		/// </summary>
		private void InitializeComponent()
		{
			this.headlineLabel = new System.Windows.Forms.Label();
			this.onlineRadioButton = new System.Windows.Forms.RadioButton();
			this.offlineRadioButton = new System.Windows.Forms.RadioButton();
			this.projectFileRadioButton = new System.Windows.Forms.RadioButton();
			this.projectFilesComboBox = new System.Windows.Forms.ComboBox();
			this.openProjectFileButton = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// headlineLabel
			// 
			this.headlineLabel.AutoSize = true;
			this.headlineLabel.Location = new System.Drawing.Point(10, 36);
			this.headlineLabel.Name = "headlineLabel";
			this.headlineLabel.Size = new System.Drawing.Size(73, 13);
			this.headlineLabel.TabIndex = 0;
			this.headlineLabel.Text = "headlineLabel";
			// 
			// onlineRadioButton
			// 
			this.onlineRadioButton.AutoSize = true;
			this.onlineRadioButton.Location = new System.Drawing.Point(24, 91);
			this.onlineRadioButton.Name = "onlineRadioButton";
			this.onlineRadioButton.Size = new System.Drawing.Size(55, 17);
			this.onlineRadioButton.TabIndex = 1;
			this.onlineRadioButton.TabStop = true;
			this.onlineRadioButton.Text = "Online";
			this.onlineRadioButton.UseVisualStyleBackColor = true;
			this.onlineRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// offlineRadioButton
			// 
			this.offlineRadioButton.AutoSize = true;
			this.offlineRadioButton.Location = new System.Drawing.Point(24, 125);
			this.offlineRadioButton.Name = "offlineRadioButton";
			this.offlineRadioButton.Size = new System.Drawing.Size(55, 17);
			this.offlineRadioButton.TabIndex = 2;
			this.offlineRadioButton.TabStop = true;
			this.offlineRadioButton.Text = "Offline";
			this.offlineRadioButton.UseVisualStyleBackColor = true;
			this.offlineRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// projectFileRadioButton
			// 
			this.projectFileRadioButton.AutoSize = true;
			this.projectFileRadioButton.Location = new System.Drawing.Point(24, 162);
			this.projectFileRadioButton.Name = "projectFileRadioButton";
			this.projectFileRadioButton.Size = new System.Drawing.Size(106, 17);
			this.projectFileRadioButton.TabIndex = 3;
			this.projectFileRadioButton.TabStop = true;
			this.projectFileRadioButton.Text = "Open Project File";
			this.projectFileRadioButton.UseVisualStyleBackColor = true;
			this.projectFileRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// projectFilesComboBox
			// 
			this.projectFilesComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.projectFilesComboBox.FormattingEnabled = true;
			this.projectFilesComboBox.Location = new System.Drawing.Point(44, 185);
			this.projectFilesComboBox.Name = "projectFilesComboBox";
			this.projectFilesComboBox.Size = new System.Drawing.Size(429, 21);
			this.projectFilesComboBox.TabIndex = 4;
			// 
			// openProjectFileButton
			// 
			this.openProjectFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.openProjectFileButton.Location = new System.Drawing.Point(490, 185);
			this.openProjectFileButton.Name = "openProjectFileButton";
			this.openProjectFileButton.Size = new System.Drawing.Size(39, 23);
			this.openProjectFileButton.TabIndex = 5;
			this.openProjectFileButton.Text = "...";
			this.openProjectFileButton.UseVisualStyleBackColor = true;
			this.openProjectFileButton.Click += new System.EventHandler(this.openProjectFileButton_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = "openFileDialog1";
			// 
			// SelectOperationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.openProjectFileButton);
			this.Controls.Add(this.projectFilesComboBox);
			this.Controls.Add(this.projectFileRadioButton);
			this.Controls.Add(this.offlineRadioButton);
			this.Controls.Add(this.onlineRadioButton);
			this.Controls.Add(this.headlineLabel);
			this.Name = "SelectOperationControl";
			this.Size = new System.Drawing.Size(550, 418);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

	}
}
