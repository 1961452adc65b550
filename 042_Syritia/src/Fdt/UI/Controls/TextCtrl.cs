/*
 * A wizard page that fills its area with a single padded label, whose text is read and written
 * through MainText.
 */
using System.Windows.Forms;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// A page of the topology-scan wizard that shows one text.
    /// </summary>
    public class TextCtrl : UserControl
    {
        private Label mainTextLabel;

        public TextCtrl()
        {
            this.mainTextLabel = new Label();
            this.mainTextLabel.Dock = DockStyle.Fill;
            this.mainTextLabel.Padding = new Padding(8);
            this.Controls.Add(this.mainTextLabel);
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Passes straight through to the label; the page keeps no other copy of the text.
        /// </summary>
        public string MainText
        {
            get { return this.mainTextLabel.Text; }
            set { this.mainTextLabel.Text = value; }
        }
    }
}
