namespace Syritia.UserManagementUI
{
  partial class RightAdministrationForm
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RightAdministrationForm ) );
      this.rightAdministrationControl = new RightAdministrationControl();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // rightAdministrationControl
      // 
      resources.ApplyResources( this.rightAdministrationControl, "rightAdministrationControl" );
      this.rightAdministrationControl.Name = "rightAdministrationControl";
      // 
      // buttonOK
      // 
      resources.ApplyResources( this.buttonOK, "buttonOK" );
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      resources.ApplyResources( this.buttonCancel, "buttonCancel" );
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // RightAdministrationForm
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.buttonOK );
      this.Controls.Add( this.buttonCancel );
      this.Controls.Add( this.rightAdministrationControl );
      this.Name = "RightAdministrationForm";
      this.ResumeLayout( false );

    }

    #endregion

    private RightAdministrationControl rightAdministrationControl;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
  }
}
