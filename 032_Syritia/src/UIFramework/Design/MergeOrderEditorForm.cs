/*
 * Builds the merge order dialog in code: a numeric field for the value, a tree of predefined
 * values that the caller fills through PredefinedValueTreeView, and OK and Cancel buttons.
 * Choosing a node whose Tag is a MergeOrderTag copies its MergeOrder into the field, and
 * SelectedMergeOrderValue reads the field back after the dialog closes.
 */
namespace Syritia.UIFramework.Design
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// The dialog of the merge order editor: the predefined merge orders as a tree and the value
    /// itself, which choosing a node of the tree sets.
    /// </summary>
    internal class MergeOrderEditorForm : Form
    {
        private readonly TreeView predefinedValueTreeView = new TreeView();
        private readonly NumericUpDown valueUpDown = new NumericUpDown();

        public MergeOrderEditorForm(int mergeOrder)
        {
            this.Text = "Merge Order";
            this.ClientSize = new System.Drawing.Size(360, 420);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;

            // The bounds are set before Value because NumericUpDown throws when Value is outside
            // them; with the default maximum of 100, a merge order of 500 would throw.
            this.valueUpDown.Minimum = int.MinValue;
            this.valueUpDown.Maximum = int.MaxValue;
            this.valueUpDown.Value = mergeOrder;
            this.valueUpDown.Dock = DockStyle.Top;

            this.predefinedValueTreeView.Dock = DockStyle.Fill;
            this.predefinedValueTreeView.HideSelection = false;
            this.predefinedValueTreeView.AfterSelect += this.PredefinedValueTreeView_AfterSelect;

            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            // Docked controls added later are laid out first, so the buttons take the bottom and
            // the field the top before the tree fills what is left.
            this.Controls.Add(this.predefinedValueTreeView);
            this.Controls.Add(this.valueUpDown);
            this.Controls.Add(buttons);
        }

        /// <summary>Gets the tree of the predefined values; each node's Tag is its MergeOrderTag.</summary>
        public TreeView PredefinedValueTreeView
        {
            get { return this.predefinedValueTreeView; }
        }

        /// <summary>Gets the chosen merge order.</summary>
        public int SelectedMergeOrderValue
        {
            // The cast cannot overflow, since the field's bounds are those of int.
            get { return (int)this.valueUpDown.Value; }
        }

        private void PredefinedValueTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A node with any other Tag, or none, leaves the value unchanged.
            if (e.Node.Tag is MergeOrderTag)
            {
                this.valueUpDown.Value = ((MergeOrderTag)e.Node.Tag).MergeOrder;
            }
        }
    }
}
