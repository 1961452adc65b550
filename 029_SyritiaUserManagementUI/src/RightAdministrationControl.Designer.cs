namespace Syritia.UserManagementUI
{
  partial class RightAdministrationControl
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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RightAdministrationControl ) );
      this.label1 = new System.Windows.Forms.Label();
      this.comboBoxRoles = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.listBoxAssigned = new System.Windows.Forms.ListBox();
      this.buttonUnassign = new System.Windows.Forms.Button();
      this.imageList = new System.Windows.Forms.ImageList( this.components );
      this.buttonAssign = new System.Windows.Forms.Button();
      this.listBoxUnassigned = new System.Windows.Forms.ListBox();
      this.SuspendLayout();
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      // 
      // comboBoxRoles
      // 
      resources.ApplyResources( this.comboBoxRoles, "comboBoxRoles" );
      this.comboBoxRoles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxRoles.FormattingEnabled = true;
      this.comboBoxRoles.Name = "comboBoxRoles";
      this.comboBoxRoles.SelectedIndexChanged += new System.EventHandler( this.comboBoxRoles_SelectedIndexChanged );
      // 
      // label2
      // 
      resources.ApplyResources( this.label2, "label2" );
      this.label2.Name = "label2";
      // 
      // listBoxAssigned
      // 
      resources.ApplyResources( this.listBoxAssigned, "listBoxAssigned" );
      this.listBoxAssigned.FormattingEnabled = true;
      this.listBoxAssigned.Name = "listBoxAssigned";
      this.listBoxAssigned.SelectedIndexChanged += new System.EventHandler( this.listBoxAssigned_SelectedIndexChanged );
      this.listBoxAssigned.DoubleClick += new System.EventHandler( this.listBoxAssigned_DoubleClick );
      // 
      // buttonUnassign
      // 
      resources.ApplyResources( this.buttonUnassign, "buttonUnassign" );
      this.buttonUnassign.ImageList = this.imageList;
      this.buttonUnassign.Name = "buttonUnassign";
      this.buttonUnassign.UseVisualStyleBackColor = true;
      this.buttonUnassign.Click += new System.EventHandler( this.buttonUnassign_Click );
      // 
      // imageList
      // 
      this.imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList.ImageStream" ) ) );
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName( 0, "arrowRight.ico" );
      this.imageList.Images.SetKeyName( 1, "arrowLeft.ico" );
      // 
      // buttonAssign
      // 
      resources.ApplyResources( this.buttonAssign, "buttonAssign" );
      this.buttonAssign.ImageList = this.imageList;
      this.buttonAssign.Name = "buttonAssign";
      this.buttonAssign.UseVisualStyleBackColor = true;
      this.buttonAssign.Click += new System.EventHandler( this.buttonAssign_Click );
      // 
      // listBoxUnassigned
      // 
      resources.ApplyResources( this.listBoxUnassigned, "listBoxUnassigned" );
      this.listBoxUnassigned.FormattingEnabled = true;
      this.listBoxUnassigned.Name = "listBoxUnassigned";
      this.listBoxUnassigned.SelectedIndexChanged += new System.EventHandler( this.listBoxUnassigned_SelectedIndexChanged );
      this.listBoxUnassigned.DoubleClick += new System.EventHandler( this.listBoxUnassigned_DoubleClick );
      // 
      // RightAdministrationControl
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.listBoxUnassigned );
      this.Controls.Add( this.buttonAssign );
      this.Controls.Add( this.buttonUnassign );
      this.Controls.Add( this.listBoxAssigned );
      this.Controls.Add( this.label2 );
      this.Controls.Add( this.comboBoxRoles );
      this.Controls.Add( this.label1 );
      this.Name = "RightAdministrationControl";
      this.ResumeLayout( false );
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox comboBoxRoles;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ListBox listBoxAssigned;
    private System.Windows.Forms.Button buttonUnassign;
    private System.Windows.Forms.Button buttonAssign;
    private System.Windows.Forms.ListBox listBoxUnassigned;
    private System.Windows.Forms.ImageList imageList;
  }
}
