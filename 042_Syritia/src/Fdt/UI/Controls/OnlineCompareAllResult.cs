/*
 * A dialog that shows a compare result text read-only and closes with its single button, which
 * both Enter and Escape trigger.
 */
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// Shows the text of an online compare: per DTM its name and, indented, the compare result.
    /// </summary>
    public class OnlineCompareAllResult : Form
    {
        private readonly ResourceManager resourceManager;
        private TextBox resultTextBox;
        private Button closeButton;

        public OnlineCompareAllResult(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
            this.InitializeComponent();
        }

        public void Initialize(string result)
        {
            // Line endings are normalised for the text box: for example "a\nb\r\nc" becomes
            // "a\r\nb\r\nc". A null result shows as empty.
            this.resultTextBox.Text = (result ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
            this.resultTextBox.Select(0, 0);
        }

        private void InitializeComponent()
        {
            this.resultTextBox = new TextBox();
            this.closeButton = new Button();
            this.SuspendLayout();
            this.resultTextBox.Multiline = true;
            this.resultTextBox.ReadOnly = true;
            this.resultTextBox.ScrollBars = ScrollBars.Both;
            this.resultTextBox.WordWrap = false;
            this.resultTextBox.Location = new Point(12, 12);
            this.resultTextBox.Size = new Size(460, 300);
            this.resultTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.closeButton.DialogResult = DialogResult.OK;
            this.closeButton.Location = new Point(397, 322);
            this.closeButton.Size = new Size(75, 23);
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Text = this.resourceManager != null ? this.resourceManager.GetString("OnlineCompareAll.Result.Close") : "Close";
            this.AcceptButton = this.closeButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(484, 357);
            this.Controls.Add(this.resultTextBox);
            this.Controls.Add(this.closeButton);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "OnlineCompareAllResult";
            this.Text = this.resourceManager != null ? this.resourceManager.GetString("OnlineCompareAll.Result.Title") : "Online Compare";
            this.ResumeLayout(false);
        }
    }
}
