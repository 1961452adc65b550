// Stand-in for the Syncfusion GroupView: a column of buttons, one per item, of which one is the
// selected item. Written on plain Windows Forms; only the members that the program calls.
namespace Syncfusion.Windows.Forms.Tools
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>One button of a <see cref="GroupView"/>.</summary>
    public class GroupViewItem
    {
        public GroupViewItem(string text, int imageIndex, bool enabled, object tag, string toolTipText)
        {
            this.Text = text;
            this.ImageIndex = imageIndex;
            this.Enabled = enabled;
            this.Tag = tag;
            this.ToolTipText = toolTipText;
        }

        public string Text { get; set; }

        public int ImageIndex { get; set; }

        public bool Enabled { get; set; }

        public object Tag { get; set; }

        public string ToolTipText { get; set; }
    }

    public class GroupView : Control
    {
        private readonly GroupViewItemCollection items;
        private int selectedItem = -1;

        public GroupView()
        {
            this.items = new GroupViewItemCollection(this);
        }

        public event EventHandler GroupViewItemSelected;

        public GroupViewItemCollection GroupViewItems
        {
            get { return this.items; }
        }

        public BorderStyle BorderStyle { get; set; }

        public bool ButtonView { get; set; }

        public bool ThemesEnabled { get; set; }

        public ImageList LargeImageList { get; set; }

        public ImageList SmallImageList { get; set; }

        public int SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                this.selectedItem = value;
                this.Arrange();
            }
        }

        /// <summary>Makes one button per item; a click selects the item.</summary>
        internal void Arrange()
        {
            this.SuspendLayout();
            this.Controls.Clear();
            for (int i = this.items.Count - 1; i >= 0; i--)
            {
                int index = i;
                GroupViewItem item = this.items[i];
                // The button shows only the item's text and enabled state; ImageIndex,
                // ToolTipText, the image lists, ButtonView, BorderStyle and ThemesEnabled are
                // ignored in this stub, whereas Syncfusion's GroupView draws each item with its
                // image from the image lists.
                Button button = new Button { Text = item.Text, Enabled = item.Enabled, Dock = DockStyle.Top, Height = 28, FlatStyle = index == this.selectedItem ? FlatStyle.Standard : FlatStyle.Flat };
                button.Click += delegate
                {
                    this.SelectedItem = index;
                    if (this.GroupViewItemSelected != null)
                    {
                        this.GroupViewItemSelected(this, EventArgs.Empty);
                    }
                };
                this.Controls.Add(button);
            }

            this.ResumeLayout();
        }

        public class GroupViewItemCollection : CollectionBase
        {
            private readonly GroupView owner;

            internal GroupViewItemCollection(GroupView owner)
            {
                this.owner = owner;
            }

            public GroupViewItem this[int index]
            {
                get { return (GroupViewItem)this.List[index]; }
            }

            public void AddRange(GroupViewItem[] groupViewItems)
            {
                foreach (GroupViewItem item in groupViewItems)
                {
                    this.List.Add(item);
                }

                this.owner.Arrange();
            }
        }
    }
}
