namespace ALROTRA.Wizard
{
    partial class WizardForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.headPanel = new System.Windows.Forms.Panel();
            this.panelIdentPanel = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.workPanel_withLine = new System.Windows.Forms.Panel();
            this.workPanel = new System.Windows.Forms.Panel();
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.identPanel = new ALROTRA.UIControlLibrary.IdentPanel();
            this.headPanel.SuspendLayout();
            this.panelIdentPanel.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).BeginInit();
            this.workPanel_withLine.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headPanel
            // 
            this.headPanel.BackColor = System.Drawing.Color.White;
            this.headPanel.Controls.Add( this.panelIdentPanel );
            this.headPanel.Controls.Add( this.pictureBox );
            this.headPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headPanel.Location = new System.Drawing.Point( 0, 0 );
            this.headPanel.Name = "headPanel";
            this.headPanel.Size = new System.Drawing.Size( 792, 65 );
            this.headPanel.TabIndex = 1;
            this.headPanel.Paint += new System.Windows.Forms.PaintEventHandler( this.headPanel_Paint );
            // 
            // panelIdentPanel
            // 
            this.panelIdentPanel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.panelIdentPanel.Controls.Add( this.identPanel );
            this.panelIdentPanel.Location = new System.Drawing.Point( 68, 0 );
            this.panelIdentPanel.Name = "panelIdentPanel";
            this.panelIdentPanel.Size = new System.Drawing.Size( 724, 62 );
            this.panelIdentPanel.TabIndex = 2;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point( 0, 0 );
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size( 62, 62 );
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            // 
            // workPanel_withLine
            // 
            this.workPanel_withLine.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 239 ) ) ) ), ( (int)( ( (byte)( 239 ) ) ) ), ( (int)( ( (byte)( 239 ) ) ) ) );
            this.workPanel_withLine.Controls.Add( this.workPanel );
            this.workPanel_withLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workPanel_withLine.Location = new System.Drawing.Point( 0, 65 );
            this.workPanel_withLine.Name = "workPanel_withLine";
            this.workPanel_withLine.Size = new System.Drawing.Size( 792, 453 );
            this.workPanel_withLine.TabIndex = 2;
            this.workPanel_withLine.Paint += new System.Windows.Forms.PaintEventHandler( this.workPanel_withLine_Paint );
            // 
            // workPanel
            // 
            this.workPanel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.workPanel.Location = new System.Drawing.Point( 0, 0 );
            this.workPanel.Name = "workPanel";
            this.workPanel.Size = new System.Drawing.Size( 792, 449 );
            this.workPanel.TabIndex = 0;
            // 
            // nextButton
            // 
            this.nextButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.nextButton.Location = new System.Drawing.Point( 520, 12 );
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size( 110, 23 );
            this.nextButton.TabIndex = 3;
            this.nextButton.Text = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler( this.nextButton_Click );
            // 
            // backButton
            // 
            this.backButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.backButton.Location = new System.Drawing.Point( 400, 12 );
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size( 110, 23 );
            this.backButton.TabIndex = 4;
            this.backButton.Text = "backButton";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler( this.backButton_Click );
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.cancelButton.Location = new System.Drawing.Point( 670, 12 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size( 110, 23 );
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler( this.cancelButton_Click );
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add( this.cancelButton );
            this.buttonPanel.Controls.Add( this.nextButton );
            this.buttonPanel.Controls.Add( this.backButton );
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point( 0, 518 );
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size( 792, 48 );
            this.buttonPanel.TabIndex = 6;
            // 
            // identPanel
            // 
            this.identPanel.AutoSize = true;
            this.identPanel.BackColor = System.Drawing.Color.Transparent;
            this.identPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.identPanel.Location = new System.Drawing.Point( 0, 0 );
            this.identPanel.Margin = new System.Windows.Forms.Padding( 0 );
            this.identPanel.Name = "identPanel";
            this.identPanel.Padding = new System.Windows.Forms.Padding( 10, 0, 0, 0 );
            this.identPanel.Size = new System.Drawing.Size( 724, 62 );
            this.identPanel.TabIndex = 0;
            // 
            // WizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 792, 566 );
            this.Controls.Add( this.workPanel_withLine );
            this.Controls.Add( this.buttonPanel );
            this.Controls.Add( this.headPanel );
            this.MinimumSize = new System.Drawing.Size( 500, 400 );
            this.Name = "WizardForm";
            this.Text = "WizardForm";
            this.Shown += new System.EventHandler( this.WizardForm_Shown );
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.WizardForm_FormClosed );
            this.headPanel.ResumeLayout( false );
            this.panelIdentPanel.ResumeLayout( false );
            this.panelIdentPanel.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBox ) ).EndInit();
            this.workPanel_withLine.ResumeLayout( false );
            this.buttonPanel.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        #endregion

        private System.Windows.Forms.Panel headPanel;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Panel panelIdentPanel;
        private ALROTRA.UIControlLibrary.IdentPanel identPanel;
        private System.Windows.Forms.Panel workPanel_withLine;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel workPanel;
        private System.Windows.Forms.Panel buttonPanel;
    }
}
