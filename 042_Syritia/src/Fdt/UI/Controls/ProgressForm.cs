using System;
using System.Drawing;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// Small window that shows the progress of a long container operation (connect, disconnect,
    /// parameter transfer, catalog update, verification): title, text, the node being worked on
    /// and a progress bar. UpdateProgress shows it; EndDisplay, or the end of the container's
    /// operation, hides it. Both may be called from the container's worker threads.
    /// </summary>
    public class ProgressForm : Form
    {
        private delegate void UpdateProgressDelegate(string title, string text, string nodeName, int percent);

        private ISyritiaFdtContainer syritiaFdtContainer;
        private Label textLabel;
        private Label nodeNameLabel;
        private ProgressBar progressBar;

        public ProgressForm()
        {
            this.InitializeComponent();
            // The handle is made on the creating (UI) thread, so that later calls from worker
            // threads are marshalled to it.
            this.CreateHandle();
        }

        /// <summary>
        /// Gets the container whose operations the form shows.
        /// </summary>
        public ISyritiaFdtContainer SyritiaFdtContainer
        {
            get { return this.syritiaFdtContainer; }
        }

        public void Initialize(ISyritiaFdtContainer syritiaFdtContainer)
        {
            if (syritiaFdtContainer == null)
            {
                throw new ArgumentNullException("syritiaFdtContainer");
            }
            this.syritiaFdtContainer = syritiaFdtContainer;
            // The form ends its display itself when the container ends an operation.
            this.syritiaFdtContainer.ProgressEnded += new EventHandler<ProgressChangedEventArgs>(this.syritiaFdtContainer_ProgressEnded);
        }

        /// <summary>
        /// Shows the form, if hidden, with the given texts; the percentage is clipped to 0..100.
        /// </summary>
        public void UpdateProgress(string title, string text, string nodeName, int percent)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateProgressDelegate(this.UpdateProgress), new object[] { title, text, nodeName, percent });
                return;
            }
            if (this.IsDisposed)
            {
                return;
            }
            this.Text = title ?? string.Empty;
            this.textLabel.Text = text ?? string.Empty;
            this.nodeNameLabel.Text = nodeName ?? string.Empty;
            this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(this.progressBar.Maximum, percent));
            if (!this.Visible)
            {
                this.Show();
            }
            this.Update();
        }

        /// <summary>
        /// Hides the form until the next UpdateProgress.
        /// </summary>
        public void EndDisplay()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.EndDisplay));
                return;
            }
            if (!this.IsDisposed)
            {
                this.Hide();
            }
        }

        private void syritiaFdtContainer_ProgressEnded(object sender, ProgressChangedEventArgs e)
        {
            this.EndDisplay();
        }

        /// <summary>
        /// Closing by the user only hides the form; it is used again for the next operation.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
            base.OnFormClosing(e);
        }

        private void InitializeComponent()
        {
            this.textLabel = new Label();
            this.nodeNameLabel = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            this.textLabel.Location = new Point(12, 12);
            this.textLabel.Size = new Size(360, 20);
            this.nodeNameLabel.Location = new Point(12, 36);
            this.nodeNameLabel.Size = new Size(360, 20);
            this.progressBar.Location = new Point(12, 62);
            this.progressBar.Size = new Size(360, 20);
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
            this.ClientSize = new Size(384, 96);
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.nodeNameLabel);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Name = "ProgressForm";
            this.ResumeLayout(false);
        }
    }
}
