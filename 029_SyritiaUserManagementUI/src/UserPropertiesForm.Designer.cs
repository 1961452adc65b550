namespace Syritia.UserManagementUI
{
  partial class UserPropertiesForm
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
      this.labelName = new System.Windows.Forms.Label();
      this.textBoxName = new System.Windows.Forms.TextBox();
      this.labelRoles = new System.Windows.Forms.Label();
      this.checkedListBoxRoles = new System.Windows.Forms.CheckedListBox();
      this.checkBoxWindowsUser = new System.Windows.Forms.CheckBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // labelName
      // 
      this.labelName.AutoSize = true;
      this.labelName.Location = new System.Drawing.Point(12, 15);
      this.labelName.Name = "labelName";
      this.labelName.TabIndex = 0;
      this.labelName.Text = "User name:";
      // 
      // textBoxName
      // 
      this.textBoxName.Location = new System.Drawing.Point(90, 12);
      this.textBoxName.Name = "textBoxName";
      this.textBoxName.Size = new System.Drawing.Size(222, 20);
      this.textBoxName.TabIndex = 1;
      // 
      // labelRoles
      // 
      this.labelRoles.AutoSize = true;
      this.labelRoles.Location = new System.Drawing.Point(12, 42);
      this.labelRoles.Name = "labelRoles";
      this.labelRoles.TabIndex = 2;
      this.labelRoles.Text = "Roles:";
      // 
      // checkedListBoxRoles
      // 
      this.checkedListBoxRoles.CheckOnClick = true;
      this.checkedListBoxRoles.Location = new System.Drawing.Point(90, 42);
      this.checkedListBoxRoles.Name = "checkedListBoxRoles";
      this.checkedListBoxRoles.Size = new System.Drawing.Size(222, 124);
      this.checkedListBoxRoles.TabIndex = 3;
      this.checkedListBoxRoles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxRoles_ItemCheck);
      // 
      // checkBoxWindowsUser
      // 
      this.checkBoxWindowsUser.AutoSize = true;
      this.checkBoxWindowsUser.Location = new System.Drawing.Point(90, 174);
      this.checkBoxWindowsUser.Name = "checkBoxWindowsUser";
      this.checkBoxWindowsUser.TabIndex = 4;
      this.checkBoxWindowsUser.Text = "Link the user to the Windows user";
      this.checkBoxWindowsUser.Visible = false;
      // 
      // buttonOK
      // 
      this.buttonOK.Location = new System.Drawing.Point(156, 202);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 5;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(237, 202);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 6;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // UserPropertiesForm
      // 
      this.AcceptButton = this.buttonOK;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(324, 237);
      this.Controls.Add(this.labelName);
      this.Controls.Add(this.textBoxName);
      this.Controls.Add(this.labelRoles);
      this.Controls.Add(this.checkedListBoxRoles);
      this.Controls.Add(this.checkBoxWindowsUser);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "UserPropertiesForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label labelName;
    private System.Windows.Forms.TextBox textBoxName;
    private System.Windows.Forms.Label labelRoles;
    private System.Windows.Forms.CheckedListBox checkedListBoxRoles;
    private System.Windows.Forms.CheckBox checkBoxWindowsUser;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
  }
}
