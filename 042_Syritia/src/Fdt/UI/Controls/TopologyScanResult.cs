/*
 * Shows the XML result of a topology scan in an embedded web browser, next to the names of the
 * scanned channel node and its parent. Initialize must run first. It keeps the raw string for the
 * clipboard, rewrites a copy so the browser can present it, writes that copy to a file in the
 * Internet cache folder and navigates there. The copy button puts the unchanged raw string on the
 * clipboard, then disables itself until the next Initialize.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
	/// <summary>
	/// Shows a detailed list of the network topology
	/// </summary>
	public class TopologyScanResult : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox browserGroupBox;
		private System.Windows.Forms.Button copyResultButton;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label FdtChannelNameDescriptionLabel;
		private System.Windows.Forms.Label fdtChannelNameLabel;
		private System.Windows.Forms.Label dtmNameDescriptionLabel;
		private System.Windows.Forms.Label dtmNameLabel;
		/// <summary>
		/// The scan result exactly as passed to Initialize; the clipboard gets this text, not the
		/// rewritten copy shown in the browser.
		/// </summary>
		private String result;
		private System.Windows.Forms.WebBrowser webBrowser;

		public TopologyScanResult()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}

		public void Initialize(ResourceManager resourceManager, IProjectNode projectNode, String result)
		{
			// An empty string is rejected the same way as null, both with ArgumentNullException.
			if(result == null || result.Length < 1)
			{
				throw new ArgumentNullException("result");
			}

			this.result = result;
			
			//move the xml-result into the cache
			String fileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache) + "\\TopologyScanResult.xml";
			// The file name is fixed, so each call replaces the file written by the previous one.
			if(File.Exists(fileName))
			{
				File.Delete(fileName);
			}
			
			
			//write the result into a file, because the xml-string needs too much time to process
			StreamWriter sw = File.CreateText(fileName);
			// When the text begins with an XML declaration, the note goes in just after its
			// closing "?>". For example, in "<?xml version='1.0'?><a/>" the "?>" sits at index 19,
			// so the note is inserted at 21. Otherwise it goes at the very start.
			int commentIndex = result.StartsWith("<?xml", StringComparison.Ordinal) ? result.IndexOf("?>", StringComparison.Ordinal) + 2 : 0;
			String scanResult = result.Insert(commentIndex, "<!-- XML File, was modified in order to allow the presentation! -->");
			// File.CreateText writes UTF-8, so a declared utf-16 encoding is changed to match the
			// bytes actually written.
			scanResult = scanResult.Replace("utf-16", "utf-8");
			// The listed namespace declarations, some in both spaced and unspaced forms, are
			// removed. Their prefixes are stripped too, leaving plain element names for the
			// browser.
			scanResult = scanResult.Replace("xmlns=\"x-schema:DTMTopologyScanSchema.xml\"","");
			scanResult = scanResult.Replace("xmlns = \"x-schema:DTMTopologyScanSchema.xml\"","");
			
			scanResult = scanResult.Replace("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"", "");
			scanResult = scanResult.Replace("fdt:", "");

			scanResult = scanResult.Replace("xmlns:fdtinterbusdevice=\"x-schema:DTMInterbusDeviceSchema.xml\"", "");
			scanResult = scanResult.Replace("fdtinterbusdevice:", "");

			scanResult = scanResult.Replace("xmlns:fdthart=\"x-schema:FDTHARTCommunicationSchema.xml\"", "");
			scanResult = scanResult.Replace("xmlns:fdthartdevice=\"x-schema:DTMHARTDeviceSchema.xml\"", "");
			scanResult = scanResult.Replace("fdthartdevice:", "");
			scanResult = scanResult.Replace("fdthart:", "");
						
			scanResult = scanResult.Replace("xmlns:fdtprofidevice = \"x-schema:DTMProfibusDeviceSchema.xml\"", "");
			scanResult = scanResult.Replace("xmlns:fdtprofidevice=\"x-schema:DTMProfibusDeviceSchema.xml\"", "");
			scanResult = scanResult.Replace("xmlns:dtminfo=\"x-schema:DTMInformationSchema.xml\"", "");
			scanResult = scanResult.Replace("dtminfo:", "");
			scanResult = scanResult.Replace("xmlns:fdt = \"x-schema:FDTDataTypesSchema.xml\"", "");
			scanResult = scanResult.Replace("fdtprofidevice:", "");
			sw.Write(scanResult);
			sw.Close();

			this.webBrowser.Navigate(fileName);

			this.copyResultButton.Enabled = true;

			// projectNode and its Parent must not be null; these labels are set only after the
			// file has been written and the browser pointed at it.
			this.dtmNameLabel.Text = projectNode.Parent.Name;
			this.fdtChannelNameLabel.Text = projectNode.Name;
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void copyResultButton_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetDataObject(this.result);
			this.copyResultButton.Enabled = false;
		}
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyScanResult));
			this.browserGroupBox = new System.Windows.Forms.GroupBox();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.copyResultButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.dtmNameDescriptionLabel = new System.Windows.Forms.Label();
			this.FdtChannelNameDescriptionLabel = new System.Windows.Forms.Label();
			this.fdtChannelNameLabel = new System.Windows.Forms.Label();
			this.dtmNameLabel = new System.Windows.Forms.Label();
			this.browserGroupBox.SuspendLayout();
            this.SuspendLayout();
			// 
			// browserGroupBox
			// 
			this.browserGroupBox.Controls.Add(this.webBrowser);
            resources.ApplyResources(this.browserGroupBox, "browserGroupBox");
			this.browserGroupBox.Name = "browserGroupBox";
			this.browserGroupBox.TabStop = false;
			// 
			// webBrowser
			// 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			// 
			// copyResultButton
			// 
            resources.ApplyResources(this.copyResultButton, "copyResultButton");
			this.copyResultButton.Name = "copyResultButton";
			this.copyResultButton.Click += new System.EventHandler(this.copyResultButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.Name = "closeButton";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// dtmNameDescriptionLabel
			// 
            resources.ApplyResources(this.dtmNameDescriptionLabel, "dtmNameDescriptionLabel");
			this.dtmNameDescriptionLabel.Name = "dtmNameDescriptionLabel";
			// 
			// FdtChannelNameDescriptionLabel
			// 
            resources.ApplyResources(this.FdtChannelNameDescriptionLabel, "FdtChannelNameDescriptionLabel");
			this.FdtChannelNameDescriptionLabel.Name = "FdtChannelNameDescriptionLabel";
			// 
			// fdtChannelNameLabel
			// 
            resources.ApplyResources(this.fdtChannelNameLabel, "fdtChannelNameLabel");
			this.fdtChannelNameLabel.Name = "fdtChannelNameLabel";
			// 
			// dtmNameLabel
			// 
            resources.ApplyResources(this.dtmNameLabel, "dtmNameLabel");
			this.dtmNameLabel.Name = "dtmNameLabel";
			// 
			// TopologyScanResult
			// 
			this.CancelButton = this.closeButton;
            resources.ApplyResources(this, "$this");
			this.Controls.Add(this.dtmNameLabel);
			this.Controls.Add(this.fdtChannelNameLabel);
			this.Controls.Add(this.FdtChannelNameDescriptionLabel);
			this.Controls.Add(this.dtmNameDescriptionLabel);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.copyResultButton);
			this.Controls.Add(this.browserGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TopologyScanResult";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;

			this.browserGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
