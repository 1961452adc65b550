namespace Syritia.UserManagementUI
{
  partial class PathAdministrationForm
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
      this.groupBoxPasswords = new System.Windows.Forms.GroupBox();
      this.labelPasswordFile = new System.Windows.Forms.Label();
      this.textBoxPasswordFile = new System.Windows.Forms.TextBox();
      this.labelLocalPasswordFile = new System.Windows.Forms.Label();
      this.textBoxLocalPasswordFile = new System.Windows.Forms.TextBox();
      this.groupBoxRoles = new System.Windows.Forms.GroupBox();
      this.labelUserFile = new System.Windows.Forms.Label();
      this.textBoxUserFile = new System.Windows.Forms.TextBox();
      this.labelLocalUserFile = new System.Windows.Forms.Label();
      this.textBoxLocalUserFile = new System.Windows.Forms.TextBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.groupBoxPasswords.SuspendLayout();
      this.groupBoxRoles.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelPasswordFile
      // 
      this.labelPasswordFile.AutoSize = true;
      this.labelPasswordFile.Location = new System.Drawing.Point(8, 22);
      this.labelPasswordFile.Name = "labelPasswordFile";
      this.labelPasswordFile.TabIndex = 0;
      this.labelPasswordFile.Text = "File:";
      // 
      // textBoxPasswordFile
      // 
      this.textBoxPasswordFile.Location = new System.Drawing.Point(90, 19);
      this.textBoxPasswordFile.Name = "textBoxPasswordFile";
      this.textBoxPasswordFile.Size = new System.Drawing.Size(330, 20);
      this.textBoxPasswordFile.TabIndex = 1;
      // 
      // labelLocalPasswordFile
      // 
      this.labelLocalPasswordFile.AutoSize = true;
      this.labelLocalPasswordFile.Location = new System.Drawing.Point(8, 50);
      this.labelLocalPasswordFile.Name = "labelLocalPasswordFile";
      this.labelLocalPasswordFile.TabIndex = 2;
      this.labelLocalPasswordFile.Text = "Local copy:";
      // 
      // textBoxLocalPasswordFile
      // 
      this.textBoxLocalPasswordFile.Location = new System.Drawing.Point(90, 47);
      this.textBoxLocalPasswordFile.Name = "textBoxLocalPasswordFile";
      this.textBoxLocalPasswordFile.Size = new System.Drawing.Size(330, 20);
      this.textBoxLocalPasswordFile.TabIndex = 3;
      // 
      // groupBoxPasswords
      // 
      this.groupBoxPasswords.Controls.Add(this.labelPasswordFile);
      this.groupBoxPasswords.Controls.Add(this.textBoxPasswordFile);
      this.groupBoxPasswords.Controls.Add(this.labelLocalPasswordFile);
      this.groupBoxPasswords.Controls.Add(this.textBoxLocalPasswordFile);
      this.groupBoxPasswords.Location = new System.Drawing.Point(12, 12);
      this.groupBoxPasswords.Name = "groupBoxPasswords";
      this.groupBoxPasswords.Size = new System.Drawing.Size(430, 80);
      this.groupBoxPasswords.TabIndex = 0;
      this.groupBoxPasswords.TabStop = false;
      this.groupBoxPasswords.Text = "Passwords";
      // 
      // labelUserFile
      // 
      this.labelUserFile.AutoSize = true;
      this.labelUserFile.Location = new System.Drawing.Point(8, 22);
      this.labelUserFile.Name = "labelUserFile";
      this.labelUserFile.TabIndex = 0;
      this.labelUserFile.Text = "File:";
      // 
      // textBoxUserFile
      // 
      this.textBoxUserFile.Location = new System.Drawing.Point(90, 19);
      this.textBoxUserFile.Name = "textBoxUserFile";
      this.textBoxUserFile.Size = new System.Drawing.Size(330, 20);
      this.textBoxUserFile.TabIndex = 1;
      // 
      // labelLocalUserFile
      // 
      this.labelLocalUserFile.AutoSize = true;
      this.labelLocalUserFile.Location = new System.Drawing.Point(8, 50);
      this.labelLocalUserFile.Name = "labelLocalUserFile";
      this.labelLocalUserFile.TabIndex = 2;
      this.labelLocalUserFile.Text = "Local copy:";
      // 
      // textBoxLocalUserFile
      // 
      this.textBoxLocalUserFile.Location = new System.Drawing.Point(90, 47);
      this.textBoxLocalUserFile.Name = "textBoxLocalUserFile";
      this.textBoxLocalUserFile.Size = new System.Drawing.Size(330, 20);
      this.textBoxLocalUserFile.TabIndex = 3;
      // 
      // groupBoxRoles
      // 
      this.groupBoxRoles.Controls.Add(this.labelUserFile);
      this.groupBoxRoles.Controls.Add(this.textBoxUserFile);
      this.groupBoxRoles.Controls.Add(this.labelLocalUserFile);
      this.groupBoxRoles.Controls.Add(this.textBoxLocalUserFile);
      this.groupBoxRoles.Location = new System.Drawing.Point(12, 100);
      this.groupBoxRoles.Name = "groupBoxRoles";
      this.groupBoxRoles.Size = new System.Drawing.Size(430, 80);
      this.groupBoxRoles.TabIndex = 1;
      this.groupBoxRoles.TabStop = false;
      this.groupBoxRoles.Text = "User roles";
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(286, 190);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 2;
      this.buttonOK.Text = "OK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(367, 190);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 3;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // PathAdministrationForm
      // 
      this.AcceptButton = this.buttonOK;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(454, 225);
      this.Controls.Add(this.groupBoxPasswords);
      this.Controls.Add(this.groupBoxRoles);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PathAdministrationForm";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Path administration";
      this.groupBoxPasswords.ResumeLayout(false);
      this.groupBoxPasswords.PerformLayout();
      this.groupBoxRoles.ResumeLayout(false);
      this.groupBoxRoles.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.GroupBox groupBoxPasswords;
    private System.Windows.Forms.Label labelPasswordFile;
    private System.Windows.Forms.TextBox textBoxPasswordFile;
    private System.Windows.Forms.Label labelLocalPasswordFile;
    private System.Windows.Forms.TextBox textBoxLocalPasswordFile;
    private System.Windows.Forms.GroupBox groupBoxRoles;
    private System.Windows.Forms.Label labelUserFile;
    private System.Windows.Forms.TextBox textBoxUserFile;
    private System.Windows.Forms.Label labelLocalUserFile;
    private System.Windows.Forms.TextBox textBoxLocalUserFile;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
  }
}
