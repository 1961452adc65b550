/*
 * Runs a topology scan as a modal wizard whose behaviour lives in AbstractWizardState objects. The
 * Next, Finish and Cancel buttons forward to the current state, and the internal setters let
 * states change buttons, description texts and the left and right panels. Initialize must be
 * called before Open, as it stores the container and subscribes to its scan events. Open then
 * shows the dialog on the main form thread. Scan events from the container are moved onto the
 * form's thread and either hand the current state its successor or report progress. Rollback and
 * finish notifications switch the container's DelayTopologyChangedEvent on and off around the
 * scan.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syritia.Fdt.UILib;
using Syritia.Fdt.Container;
using Syritia.Internal.Fdt.UI;
using Syritia.Fdt.UI.Properties;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// Shows the useability and control interface for a topology scan
    /// </summary>
    public class TopologyScanWizardForm : System.Windows.Forms.Form
    { 
        private delegate void OpenDelegate();
        /// <summary>
        /// The window that was in the foreground just before the dialog opened; the Next button
        /// reactivates it.
        /// </summary>
        private nint hWnd;
        private IWin32Window mainWinHandle;
        private ResourceManager resourceManager;
        private ISyritiaFdtContainer syritiaFdtContainer;
        private AbstractWizardState currentState;
        /// <summary>
        /// Reset to false by each Open and set only by OnPrepareTopologyScanRollback.
        /// </summary>
        private bool isRollbackPrepared;
        private bool automaticScan;
        private string topologyScanMismatchURL;
	
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel descriptionPanel;
        private System.Windows.Forms.Label descriptionTextLabel;
        private System.Windows.Forms.Label descriptionTitleLabel;
        private System.Windows.Forms.ImageList fdtProjectTreeImageList;
        private System.Windows.Forms.Panel leftPanel;
        private System.Windows.Forms.Panel rightPanel;

        [DllImport("user32.dll", SetLastError = true)]
        public static extern nint SetActiveWindow(nint handleWindow);

        [DllImport("user32", SetLastError = true, CharSet=CharSet.Ansi)]
        public static extern nint GetForegroundWindow();

        public event EventHandler PrepareTopologyScanRollback;

        public event EventHandler DoTopologyScanRollback;

        public event EventHandler TopologyScanFinished;


        internal bool NextButtonEnabled
		{
			set
			{
				this.nextButton.Enabled = value;
			}
		}

		internal bool CancelButtonEnabled
		{
			set
			{
				this.cancelButton.Enabled = value;
			}
		}

		internal bool FinishButtonEnabled
		{
			set
			{
				this.finishButton.Enabled = value;
			}
		}

		internal string DesriptionTitle
		{
			set
			{
				this.descriptionTitleLabel.Text = value;
			}
		}

		internal string DesriptionText
		{
			set
			{
				this.descriptionTextLabel.Text = value;
			}
		}

		/// <summary>
		/// Through this property the panel holds at most one control. The getter returns the first
		/// child or null, and the setter clears the panel before adding. Setting null leaves the
		/// panel empty.
		/// </summary>
		internal Control RightControl
		{
			get
			{
				if(this.rightPanel.Controls.Count > 0)
				{
					return this.rightPanel.Controls[0];
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Layout is suspended so that the clear and the add are laid out once, together.
				this.SuspendLayout();

				//remove all controls
				this.rightPanel.Controls.Clear();

				if(value != null)
				{
					this.rightPanel.Controls.Add(value);
				}

				this.ResumeLayout();
			}
		}

		/// <summary>
		/// Works the same way as RightControl, but on the left panel.
		/// </summary>
		internal Control LeftControl
		{
			get
			{
				if(this.leftPanel.Controls.Count > 0)
				{
					return this.leftPanel.Controls[0];
				}
				else
				{
					return null;
				}
			}
			set
			{
				this.SuspendLayout();

				//remove all controls
				this.leftPanel.Controls.Clear();

				if(value != null)
				{
					this.leftPanel.Controls.Add(value);
				}

				this.ResumeLayout();
			}
		}

		internal ISyritiaFdtContainer SyritiaFdtContainer
		{
			get
			{
				return this.syritiaFdtContainer;
			}
		}

		internal AbstractWizardState CurrentState
		{
			get
			{
				return this.currentState;
			}
			set
			{
				this.currentState = value;
			}
		}

		internal bool IsRollbackPrepared
		{
			get
			{
				return this.isRollbackPrepared;
			}
		}

		internal bool AutomaticScan
		{
			get
			{
				return this.automaticScan;
			}
		}

		internal string TopologyScanMismatchURL
		{
			get
			{
				return this.topologyScanMismatchURL;
			}
		}

		public TopologyScanWizardForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
		}

		public void Initialize(ISyritiaFdtContainer syritiaFdtContainer, IWin32Window mainWinHandle, bool automaticScan, string scanMismatchURL)
		{
			// The resource manager is created before the argument checks, and each check runs
			// after its field is assigned, so a failed call still leaves those fields set.
			this.resourceManager = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.GetExecutingAssembly());

			this.syritiaFdtContainer = syritiaFdtContainer;
			if(this.syritiaFdtContainer == null)
			{
				throw new ArgumentNullException("syritiaFdtContainer");
			}

			this.mainWinHandle = mainWinHandle;

			if(this.mainWinHandle == null)
			{
				throw new ArgumentNullException("mainWinHandle");
			}

			this.automaticScan = automaticScan;

			this.topologyScanMismatchURL = scanMismatchURL;


			//attach events
			this.syritiaFdtContainer.AfterTopologyScan += new EventHandler<AfterTopologyScanEventArgs>(this.SyritiaFdtContainer_AfterTopologyScan);
			// Together with the AfterTopologyScan line above, each call adds these handlers again,
			// so a second Initialize makes every scan event reach the form twice.
			this.syritiaFdtContainer.PartialTopologyScanResult += new EventHandler<PartialTopologyScanResultEventArgs>(this.SyritiaFdtContainer_PartialTopologyScanResult);
			this.syritiaFdtContainer.TopologyScanProgressChanged += new EventHandler<TopologyScanProgressChangedEventArgs>(this.SyritiaFdtContainer_TopologyScanProgressChanged);
			this.syritiaFdtContainer.TopologyScanErrorOccured += new EventHandler<TopologyScanErrorOccuredEventArgs>(this.SyritiaFdtContainer_TopologyScanErrorOccured);
		}

		public void Open(IWin32Window mainWinHandle)
		{
			// Replaces the owner window stored by Initialize; ShowDialog later uses this one.
			this.mainWinHandle = mainWinHandle;
			
			this.isRollbackPrepared = false;
			
			// BeginInvoke returns at once, so Open does not wait for the dialog, which blocks only
			// the main form thread while it is shown.
			this.syritiaFdtContainer.MainFormInvoker.BeginInvoke(new OpenDelegate(this.OpenInMainFormThread), null, null, null);
		}

		internal void OnPrepareTopologyScanRollback()
		{
			// The delay of the container's topology-changed event starts here. It ends in
			// OnDoTopologyScanRollback or OnDoTopologyScanFinished, each of which clears it after
			// raising its own event.
			this.syritiaFdtContainer.DelayTopologyChangedEvent = true;

			this.isRollbackPrepared = true;

			if(this.PrepareTopologyScanRollback != null)
			{
				this.PrepareTopologyScanRollback(this, EventArgs.Empty);
			}
		}

		internal void OnDoTopologyScanRollback()
		{
			if(this.DoTopologyScanRollback != null)
			{
				this.DoTopologyScanRollback(this, EventArgs.Empty);
			}

			// Cleared only after subscribers have run, so changes they make still fall under the
			// delay.
			this.syritiaFdtContainer.DelayTopologyChangedEvent = false;
		}

		internal void OnDoTopologyScanFinished()
		{
			if(this.TopologyScanFinished != null)
			{
				this.TopologyScanFinished(this, EventArgs.Empty);	
			}

			this.syritiaFdtContainer.DelayTopologyChangedEvent = false;
		}

		/// <summary>
		/// The foreground window through user32; where there is no user32 (Mono on Linux), the
		/// active form of this program stands for it.
		/// </summary>
		private static nint ForegroundWindow()
		{
			try
			{
				return GetForegroundWindow();
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				Form active = Form.ActiveForm;
				// Returns 0 when this program has no active form.
				return active != null ? active.Handle : 0;
			}
		}

		/// <summary>Activates the window again: through user32, or else as the form of this program it is.</summary>
		private static void ActivateWindow(nint handle)
		{
			try
			{
				SetActiveWindow(handle);
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				// FromHandle yields null for a window not owned by this program, and in that case
				// nothing is activated.
				Form form = Control.FromHandle(handle) as Form;
				if (form != null)
				{
					form.Activate();
				}
			}
		}

		private void OpenInMainFormThread()
		{
			// The first state is set before ShowDialog, because ShowDialog blocks until the dialog
			// closes and the buttons need a current state.
			this.CurrentState = new BeforeScanWizardState(this.resourceManager, this);
			// Captured before the dialog is shown, so it is whatever window was in front at that
			// moment.
			this.hWnd = ForegroundWindow();
			this.ShowDialog(this.mainWinHandle);
		}

		#region Buttons
		private void nextStepButton_Click(object sender, System.EventArgs e)
		{
			// The remembered window is reactivated before the state continues.
			ActivateWindow(this.hWnd);
			this.CurrentState.DoContinue();
		}

		private void finishButton_Click(object sender, System.EventArgs e)
		{
			this.CurrentState.DoFinish();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.CurrentState.DoCancel();
		}
		#endregion


		private void SyritiaFdtContainer_PartialTopologyScanResult(object sender, PartialTopologyScanResultEventArgs e)
		{
			if(this.InvokeRequired)
			{
				// Reposts the same handler with the same arguments to the form's thread and
				// returns; only the run on the UI thread changes the state.
				this.BeginInvoke(new EventHandler<PartialTopologyScanResultEventArgs>(this.SyritiaFdtContainer_PartialTopologyScanResult), 
					new object[]{sender, e});
				return;
			}

			this.CurrentState.ChangeState(new ShowPartialScanResultWizardState(this.resourceManager, this, e.ScanResult));
		}

		private void SyritiaFdtContainer_TopologyScanProgressChanged(object sender, TopologyScanProgressChangedEventArgs e)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new EventHandler<TopologyScanProgressChangedEventArgs>(this.SyritiaFdtContainer_TopologyScanProgressChanged), new object[]{sender, e});
				// Holds the raising thread for 100 ms after each posted update, so updates are not
				// queued faster than that.
				System.Threading.Thread.Sleep(100);
				return;
			}

			this.CurrentState.ShowProgress(e.Percent, e.State);
		}

		private void SyritiaFdtContainer_AfterTopologyScan(object sender, AfterTopologyScanEventArgs e)
		{
			if(this.InvokeRequired)
			{
				this.BeginInvoke(new EventHandler<AfterTopologyScanEventArgs>(this.SyritiaFdtContainer_AfterTopologyScan), 
					new object[]{sender, e});
				return;
			}

			this.CurrentState.ChangeState(new AfterScanWizardState(this.resourceManager, this, e.AfterTopologyScanState));
		}

		private void SyritiaFdtContainer_TopologyScanErrorOccured(object sender, TopologyScanErrorOccuredEventArgs e)
		{
			if (this.InvokeRequired)
			{
				// Uses Invoke, not BeginInvoke, because the raising thread must wait for the
				// answer written into e.Cancel.
				this.Invoke(new EventHandler<TopologyScanErrorOccuredEventArgs>(this.SyritiaFdtContainer_TopologyScanErrorOccured),
					new object[] { sender, e });
				return;
			}

			
			// Answering Yes sets e.Cancel to true; answering No sets it to false.
			if (MessageBox.Show(this.resourceManager.GetString("TopologyScan_ErrorOccured_Message"), this.resourceManager.GetString("TopologyScan_ErrorOccured_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				e.Cancel = true;
			}
			else
			{
				e.Cancel = false;
			}
			
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyScanWizardForm));
			this.finishButton = new System.Windows.Forms.Button();
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.descriptionPanel = new System.Windows.Forms.Panel();
			this.descriptionTextLabel = new System.Windows.Forms.Label();
			this.descriptionTitleLabel = new System.Windows.Forms.Label();
			this.fdtProjectTreeImageList = new System.Windows.Forms.ImageList(this.components);
			this.leftPanel = new System.Windows.Forms.Panel();
			this.rightPanel = new System.Windows.Forms.Panel();
			this.descriptionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// finishButton
			// 
            resources.ApplyResources(this.finishButton, "finishButton");
			this.finishButton.Name = "finishButton";
			this.finishButton.UseVisualStyleBackColor = true;
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// nextButton
			// 
            resources.ApplyResources(this.nextButton, "nextButton");
			this.nextButton.Name = "nextButton";
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new System.EventHandler(this.nextStepButton_Click);
			// 
			// cancelButton
			// 
            resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// descriptionPanel
			// 
			this.descriptionPanel.BackColor = System.Drawing.Color.White;
			this.descriptionPanel.Controls.Add(this.descriptionTextLabel);
			this.descriptionPanel.Controls.Add(this.descriptionTitleLabel);
            resources.ApplyResources(this.descriptionPanel, "descriptionPanel");
			this.descriptionPanel.Name = "descriptionPanel";
			// 
			// descriptionTextLabel
			// 
            resources.ApplyResources(this.descriptionTextLabel, "descriptionTextLabel");
			this.descriptionTextLabel.Name = "descriptionTextLabel";
			// 
			// descriptionTitleLabel
			// 
            resources.ApplyResources(this.descriptionTitleLabel, "descriptionTitleLabel");
			this.descriptionTitleLabel.Name = "descriptionTitleLabel";
			// 
			// fdtProjectTreeImageList
			// 
			this.fdtProjectTreeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.fdtProjectTreeImageList, "fdtProjectTreeImageList");
            this.fdtProjectTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// leftPanel
			// 
            resources.ApplyResources(this.leftPanel, "leftPanel");
            this.leftPanel.Name = "leftPanel";
			// 
			// rightPanel
			// 
            resources.ApplyResources(this.rightPanel, "rightPanel");
            this.rightPanel.Name = "rightPanel";
			// 
			// TopologyScanWizardForm
			// 
            this.AcceptButton = this.nextButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
			this.ControlBox = false;
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.rightPanel);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.finishButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.descriptionPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TopologyScanWizardForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.descriptionPanel.ResumeLayout(false);
			this.descriptionPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
