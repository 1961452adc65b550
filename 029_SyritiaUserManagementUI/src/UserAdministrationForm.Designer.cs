namespace Syritia.UserManagementUI
{
  partial class UserAdministrationForm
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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAdministrationForm));
      this.buttonOK = new System.Windows.Forms.Button();
      this.userAdministrationControl1 = new Syritia.UserManagementUI.UserAdministrationControl();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // userAdministrationControl1
      // 
      this.userAdministrationControl1.AdministrationService = null;
      this.userAdministrationControl1.CurrentUser = null;
      resources.ApplyResources(this.userAdministrationControl1, "userAdministrationControl1");
      this.userAdministrationControl1.Name = "userAdministrationControl1";
      this.userAdministrationControl1.Users = null;
      // 
      // UserAdministrationForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonOK;
      this.Controls.Add(this.userAdministrationControl1);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.AcceptButton = this.buttonOK;
      this.Name = "UserAdministrationForm";
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Button buttonOK;
    private UserAdministrationControl userAdministrationControl1;
  }
}
