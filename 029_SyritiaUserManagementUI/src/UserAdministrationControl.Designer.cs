namespace Syritia.UserManagementUI
{
  partial class UserAdministrationControl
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UserAdministrationControl ) );
      this.listViewUsers = new System.Windows.Forms.ListView();
      this.columnHeader1 = ( (System.Windows.Forms.ColumnHeader)( new System.Windows.Forms.ColumnHeader() ) );
      this.imageList = new System.Windows.Forms.ImageList( this.components );
      this.label1 = new System.Windows.Forms.Label();
      this.buttonNew = new System.Windows.Forms.Button();
      this.buttonEdit = new System.Windows.Forms.Button();
      this.buttonRemove = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // listViewUsers
      // 
      resources.ApplyResources( this.listViewUsers, "listViewUsers" );
      this.listViewUsers.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1} );
      this.listViewUsers.Name = "listViewUsers";
      this.listViewUsers.SmallImageList = this.imageList;
      this.listViewUsers.UseCompatibleStateImageBehavior = false;
      this.listViewUsers.View = System.Windows.Forms.View.Details;
      this.listViewUsers.SelectedIndexChanged += new System.EventHandler( this.listViewUsers_SelectedIndexChanged );
      this.listViewUsers.DoubleClick += new System.EventHandler( this.listViewUsers_DoubleClick );
      this.listViewUsers.KeyUp += new System.Windows.Forms.KeyEventHandler( this.listViewUsers_KeyUp );
      // 
      // columnHeader1
      // 
      resources.ApplyResources( this.columnHeader1, "columnHeader1" );
      // 
      // imageList
      // 
      this.imageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList.ImageStream" ) ) );
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName( 0, "Tools.UserProperties.Icon.ico" );
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      // 
      // buttonNew
      // 
      resources.ApplyResources( this.buttonNew, "buttonNew" );
      this.buttonNew.Name = "buttonNew";
      this.buttonNew.UseVisualStyleBackColor = true;
      this.buttonNew.Click += new System.EventHandler( this.buttonNew_Click );
      // 
      // buttonEdit
      // 
      resources.ApplyResources( this.buttonEdit, "buttonEdit" );
      this.buttonEdit.Name = "buttonEdit";
      this.buttonEdit.UseVisualStyleBackColor = true;
      this.buttonEdit.Click += new System.EventHandler( this.buttonEdit_Click );
      // 
      // buttonRemove
      // 
      resources.ApplyResources( this.buttonRemove, "buttonRemove" );
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.UseVisualStyleBackColor = true;
      this.buttonRemove.Click += new System.EventHandler( this.buttonRemove_Click );
      // 
      // UserAdministrationControl
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.buttonRemove );
      this.Controls.Add( this.buttonEdit );
      this.Controls.Add( this.buttonNew );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.listViewUsers );
      this.Name = "UserAdministrationControl";
      this.ResumeLayout( false );
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ListView listViewUsers;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button buttonNew;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.Button buttonEdit;
    private System.Windows.Forms.Button buttonRemove;
  }
}
