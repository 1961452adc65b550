/*
 * Asks the user to choose between two buttons, stores the choice as a yes/no flag in addAsChild
 * and closes, so callers read AddAsChild once the form has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syritia.Fdt.UI.Controls
{
    public class ChildOrSiblingDialog : Form
    {
        /// <summary>
        /// Stays false unless btChild is clicked, so a close by any other route reads as sibling.
        /// </summary>
        private bool addAsChild;

        private IContainer components;
        private Label label1;
        private Button btChild;
        private Button btSibling;

        public bool AddAsChild
        {
            get { return addAsChild; }
        }

        public ChildOrSiblingDialog()
        {
            InitializeComponent();
        }

        private void btChild_Click(object sender, EventArgs e)
        {
            addAsChild = true;
            Close();
        }

        private void btSibling_Click(object sender, EventArgs e)
        {
            addAsChild = false;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, sizes and positions come from the form's resources through ApplyResources, so
        /// layout edits belong there.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChildOrSiblingDialog));
            this.label1 = new Label();
            this.btChild = new Button();
            this.btSibling = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btChild
            // 
            resources.ApplyResources(this.btChild, "btChild");
            this.btChild.Name = "btChild";
            this.btChild.UseVisualStyleBackColor = true;
            this.btChild.Click += new EventHandler(this.btChild_Click);
            // 
            // btSibling
            // 
            resources.ApplyResources(this.btSibling, "btSibling");
            this.btSibling.Name = "btSibling";
            this.btSibling.UseVisualStyleBackColor = true;
            this.btSibling.Click += new EventHandler(this.btSibling_Click);
            // 
            // ChildOrSiblingDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.btSibling);
            this.Controls.Add(this.btChild);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ChildOrSiblingDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
