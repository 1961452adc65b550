namespace Syritia.UserManagementUI
{
	partial class ChangePasswordForm
	{
		/// <summary>
		/// Designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Cancel button variable.
		/// </summary>
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Ok button variable.
		/// </summary>
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Control variable.
		/// </summary>
		private ChangePasswordControl changePasswordControl1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose ();
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// InitializeComponent method for components of ChangePasswordForm.
		/// </summary>
		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (ChangePasswordForm));
			this.buttonCancel = new System.Windows.Forms.Button ();
			this.buttonOK = new System.Windows.Forms.Button ();
			this.changePasswordControl1 = new Syritia.UserManagementUI.ChangePasswordControl ();
			this.SuspendLayout ();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler (this.buttonOK_Click);
			// 
			// changePasswordControl1
			// 
			resources.ApplyResources(this.changePasswordControl1, "changePasswordControl1");
			this.changePasswordControl1.Name = "changePasswordControl1";
			this.changePasswordControl1.NewPassword = "";
			this.changePasswordControl1.OldPassword = "";
			this.changePasswordControl1.VerifyPassword = "";
			this.changePasswordControl1.QualityChanged += new System.EventHandler<System.EventArgs> (this.changePasswordControl1_QualityChanged);
			this.changePasswordControl1.PasswordVerificationChanges += new System.EventHandler<System.EventArgs> (this.changePasswordControl1_PasswordVerificationChanges);
			// 
			// ChangePasswordForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.changePasswordControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePasswordForm";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
