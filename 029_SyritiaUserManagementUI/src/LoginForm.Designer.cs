namespace Syritia.UserManagementUI
{
  partial class LoginForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.labelMessage = new System.Windows.Forms.Label();
      this.labelUserName = new System.Windows.Forms.Label();
      this.textBoxUserName = new System.Windows.Forms.TextBox();
      this.labelPassword = new System.Windows.Forms.Label();
      this.textBoxPassword = new System.Windows.Forms.TextBox();
      this.checkBoxWindowsUser = new System.Windows.Forms.CheckBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // labelMessage
      // 
      this.labelMessage.Location = new System.Drawing.Point(12, 9);
      this.labelMessage.Name = "labelMessage";
      this.labelMessage.Size = new System.Drawing.Size(300, 30);
      this.labelMessage.TabIndex = 0;
      this.labelMessage.Text = "Enter your user name and password.";
      // 
      // labelUserName
      // 
      this.labelUserName.AutoSize = true;
      this.labelUserName.Location = new System.Drawing.Point(12, 45);
      this.labelUserName.Name = "labelUserName";
      this.labelUserName.TabIndex = 1;
      this.labelUserName.Text = "User name:";
      // 
      // textBoxUserName
      // 
      this.textBoxUserName.Location = new System.Drawing.Point(100, 42);
      this.textBoxUserName.Name = "textBoxUserName";
      this.textBoxUserName.Size = new System.Drawing.Size(212, 20);
      this.textBoxUserName.TabIndex = 2;
      // 
      // labelPassword
      // 
      this.labelPassword.AutoSize = true;
      this.labelPassword.Location = new System.Drawing.Point(12, 71);
      this.labelPassword.Name = "labelPassword";
      this.labelPassword.TabIndex = 3;
      this.labelPassword.Text = "Password:";
      // 
      // textBoxPassword
      // 
      this.textBoxPassword.Location = new System.Drawing.Point(100, 68);
      this.textBoxPassword.Name = "textBoxPassword";
      this.textBoxPassword.Size = new System.Drawing.Size(212, 20);
      this.textBoxPassword.TabIndex = 4;
      this.textBoxPassword.UseSystemPasswordChar = true;
      // 
      // checkBoxWindowsUser
      // 
      this.checkBoxWindowsUser.AutoSize = true;
      this.checkBoxWindowsUser.Location = new System.Drawing.Point(100, 94);
      this.checkBoxWindowsUser.Name = "checkBoxWindowsUser";
      this.checkBoxWindowsUser.TabIndex = 5;
      this.checkBoxWindowsUser.Text = "Log in with the Windows user";
      this.checkBoxWindowsUser.Visible = false;
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(156, 122);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 6;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(237, 122);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 7;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // LoginForm
      // 
      this.AcceptButton = this.buttonOK;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(324, 157);
      this.Controls.Add(this.labelMessage);
      this.Controls.Add(this.labelUserName);
      this.Controls.Add(this.textBoxUserName);
      this.Controls.Add(this.labelPassword);
      this.Controls.Add(this.textBoxPassword);
      this.Controls.Add(this.checkBoxWindowsUser);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "LoginForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Login";
      this.Shown += new System.EventHandler(this.LoginForm_Shown);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label labelMessage;
    private System.Windows.Forms.Label labelUserName;
    private System.Windows.Forms.TextBox textBoxUserName;
    private System.Windows.Forms.Label labelPassword;
    private System.Windows.Forms.TextBox textBoxPassword;
    private System.Windows.Forms.CheckBox checkBoxWindowsUser;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
  }
}
