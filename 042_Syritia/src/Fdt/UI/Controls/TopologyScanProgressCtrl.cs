using System.Windows.Forms;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// A page of the topology-scan wizard with the scan's progress bar and its state text.
    /// </summary>
    public class TopologyScanProgressCtrl : UserControl
    {
        private Label progressTextLabel;
        private ProgressBar progressBar;

        public TopologyScanProgressCtrl()
        {
            this.progressTextLabel = new Label();
            this.progressTextLabel.Dock = DockStyle.Top;
            this.progressTextLabel.Height = 40;
            this.progressTextLabel.Padding = new Padding(8);
            this.progressBar = new ProgressBar();
            this.progressBar.Dock = DockStyle.Top;
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.progressTextLabel);
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Percentage of the scan; values outside 0..100 are clipped.
        /// </summary>
        public int ProgressValue
        {
            get { return this.progressBar.Value; }
            set { this.progressBar.Value = System.Math.Max(0, System.Math.Min(100, value)); }
        }

        public string ProgressText
        {
            get { return this.progressTextLabel.Text; }
            set { this.progressTextLabel.Text = value; }
        }
    }
}
