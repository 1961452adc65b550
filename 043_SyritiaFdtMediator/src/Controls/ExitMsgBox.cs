/*
 * Notice form that closes itself with DialogResult.OK after a countdown shown on its OK button, or
 * closes at once when OK is pressed, since buttonOK carries DialogResult.OK and is the accept
 * button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Syritia.Fdt.Mediator.Controls
{
	/// <summary>
	/// Message box that counts down and then closes itself.
	/// </summary>
	public class ExitMsgBox : System.Windows.Forms.Form
	{
        #region Windows Form
        #region Controls Variables
		private System.ComponentModel.IContainer components;
		private Button buttonOK;
		private Label label1;
		private PictureBox pictureBox1;
		private Label label2;

		/// <summary>
		/// Enabled in InitializeComponent with a 1000 ms interval, so ticking starts as soon as the
		/// form is built.
		/// </summary>
		private System.Windows.Forms.Timer timerExit;
        #endregion

        #region Constructor and destructor

        /// <summary>
		/// Exit Message Box Constructor.
		/// </summary>
		public ExitMsgBox()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        ///
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExitMsgBox));
			this.buttonOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.timerExit = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.AccessibleDescription = null;
			this.buttonOK.AccessibleName = null;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.BackgroundImage = null;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Font = null;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = null;
			this.pictureBox1.AccessibleName = null;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackgroundImage = null;
			this.pictureBox1.Font = null;
			this.pictureBox1.ImageLocation = null;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// timerExit
			// 
			this.timerExit.Enabled = true;
			this.timerExit.Interval = 1000;
			this.timerExit.Tick += new System.EventHandler(this.timerExit_Tick);
			// 
			// ExitMsgBox
			// 
			this.AcceptButton = this.buttonOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOK);
			this.Font = null;
			this.Icon = null;
			this.Name = "ExitMsgBox";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
        #endregion

        #region Private Variables
        /// <summary>
        /// Seconds left; decremented on every tick, including the tick that closes the form.
        /// </summary>
        private int counter = 15;
        #endregion

        #region Private Methods

        /// <summary>
		/// Main Timer that will count down for 15 seconds, and provide the proper display
		/// message.  At the end of the 15 seconds, the dialog closes with OK. 
		/// </summary>
		private void timerExit_Tick(object sender, System.EventArgs e)
		{
			// Trace: ticks with counter 15 down to 1 show "[15]" through "[1]"; the 16th tick sees
			// 0 and closes, about 16 seconds in.
			if(this.counter <= 0) 
			{	
				this.DialogResult = DialogResult.OK;
				this.Close();				
			}
			else
			{
                // The base caption is read from resources each time, because appending to
                // buttonOK.Text would pile up one suffix per tick.
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExitMsgBox));
                string buttonCountText = resources.GetString("buttonOK.Text");
                buttonCountText += " [" + this.counter.ToString() + "]";
                this.buttonOK.Text = buttonCountText;
			}
			this.counter--;
		}
        #endregion

    }
}
