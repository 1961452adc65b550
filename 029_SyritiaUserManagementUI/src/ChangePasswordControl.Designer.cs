namespace Syritia.UserManagementUI
{
	partial class ChangePasswordControl
	{
		/// <summary>
		/// Designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxOld;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxNew;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxVerify;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.TrackBar trackBarQuality;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label5;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label6;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label7;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label8;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label label9;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.ImageList imageList;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.PictureBox pictureBox;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox1;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label labelQualtext;

		/// <summary>
		/// Control variable.
		/// </summary>
		private System.Windows.Forms.Label labelQual;

		/// <summary>
		/// Disposes of the designer.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Initialize Component

		/// <summary>
		/// Initializes the components.
		/// </summary>
		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (ChangePasswordControl));
			this.label1 = new System.Windows.Forms.Label ();
			this.textBoxOld = new System.Windows.Forms.TextBox ();
			this.label2 = new System.Windows.Forms.Label ();
			this.textBoxNew = new System.Windows.Forms.TextBox ();
			this.label3 = new System.Windows.Forms.Label ();
			this.textBoxVerify = new System.Windows.Forms.TextBox ();
			this.trackBarQuality = new System.Windows.Forms.TrackBar ();
			this.label5 = new System.Windows.Forms.Label ();
			this.label6 = new System.Windows.Forms.Label ();
			this.label7 = new System.Windows.Forms.Label ();
			this.label8 = new System.Windows.Forms.Label ();
			this.label9 = new System.Windows.Forms.Label ();
			this.imageList = new System.Windows.Forms.ImageList (this.components);
			this.pictureBox = new System.Windows.Forms.PictureBox ();
			this.groupBox1 = new System.Windows.Forms.GroupBox ();
			this.labelQual = new System.Windows.Forms.Label ();
			this.labelQualtext = new System.Windows.Forms.Label ();
			((System.ComponentModel.ISupportInitialize) (this.trackBarQuality)).BeginInit ();
			((System.ComponentModel.ISupportInitialize) (this.pictureBox)).BeginInit ();
			this.groupBox1.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// label1
			// 
			resources.ApplyResources (this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBoxOld
			// 
			resources.ApplyResources (this.textBoxOld, "textBoxOld");
			this.textBoxOld.Name = "textBoxOld";
			this.textBoxOld.UseSystemPasswordChar = true;
			// 
			// label2
			// 
			resources.ApplyResources (this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxNew
			// 
			resources.ApplyResources (this.textBoxNew, "textBoxNew");
			this.textBoxNew.Name = "textBoxNew";
			this.textBoxNew.UseSystemPasswordChar = true;
			this.textBoxNew.TextChanged += new System.EventHandler (this.textBoxNew_TextChanged);
			// 
			// label3
			// 
			resources.ApplyResources (this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// textBoxVerify
			// 
			resources.ApplyResources (this.textBoxVerify, "textBoxVerify");
			this.textBoxVerify.Name = "textBoxVerify";
			this.textBoxVerify.UseSystemPasswordChar = true;
			this.textBoxVerify.TextChanged += new System.EventHandler (this.textBoxVerify_TextChanged);
			// 
			// trackBarQuality
			// 
			resources.ApplyResources (this.trackBarQuality, "trackBarQuality");
			this.trackBarQuality.Maximum = 20;
			this.trackBarQuality.Name = "trackBarQuality";
			this.trackBarQuality.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			// 
			// label5
			// 
			resources.ApplyResources (this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label6
			// 
			resources.ApplyResources (this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label7
			// 
			resources.ApplyResources (this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label8
			// 
			resources.ApplyResources (this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label9
			// 
			resources.ApplyResources (this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer) (resources.GetObject ("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName (0, "bullet_ball_glass_red.ico");
			this.imageList.Images.SetKeyName (1, "bullet_ball_glass_yellow.ico");
			this.imageList.Images.SetKeyName (2, "bullet_ball_green.ico");
			// 
			// pictureBox
			// 
			resources.ApplyResources (this.pictureBox, "pictureBox");
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			// 
			// groupBox1
			// 
			resources.ApplyResources (this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add (this.labelQual);
			this.groupBox1.Controls.Add (this.labelQualtext);
			this.groupBox1.Controls.Add (this.trackBarQuality);
			this.groupBox1.Controls.Add (this.pictureBox);
			this.groupBox1.Controls.Add (this.label5);
			this.groupBox1.Controls.Add (this.label9);
			this.groupBox1.Controls.Add (this.label6);
			this.groupBox1.Controls.Add (this.label8);
			this.groupBox1.Controls.Add (this.label7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// labelQual
			// 
			resources.ApplyResources (this.labelQual, "labelQual");
			this.labelQual.Name = "labelQual";
			// 
			// labelQualtext
			// 
			resources.ApplyResources (this.labelQualtext, "labelQualtext");
			this.labelQualtext.Name = "labelQualtext";
			// 
			// ChangePasswordControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add (this.groupBox1);
			this.Controls.Add (this.textBoxVerify);
			this.Controls.Add (this.label3);
			this.Controls.Add (this.textBoxNew);
			this.Controls.Add (this.label2);
			this.Controls.Add (this.textBoxOld);
			this.Controls.Add (this.label1);
			this.Name = "ChangePasswordControl";
			this.Load += new System.EventHandler (this.ChangePasswordControl_Load);
			((System.ComponentModel.ISupportInitialize) (this.trackBarQuality)).EndInit ();
			((System.ComponentModel.ISupportInitialize) (this.pictureBox)).EndInit ();
			this.groupBox1.ResumeLayout (false);
			this.groupBox1.PerformLayout ();
			this.ResumeLayout (false);
			this.PerformLayout ();

		}

		#endregion
	}
}
