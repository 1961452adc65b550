using System.Drawing;
using System.Windows.Forms;

namespace ALROTRA.Wizard
{
    /// <summary>
    /// A message box that comes up above all windows, also when the caller has no window of its own.
    /// </summary>
    internal static class TopMostMessageBox
    {
        public static DialogResult Show( string text, string caption, MessageBoxIcon icon )
        {
            // An invisible top-most owner keeps the message box in front.
            using( Form owner = new Form() )
            {
                owner.FormBorderStyle = FormBorderStyle.None;
                owner.ShowInTaskbar   = false;
                owner.StartPosition   = FormStartPosition.Manual;
                owner.Size            = new Size( 1, 1 );
                Rectangle screen      = Screen.PrimaryScreen.WorkingArea;
                owner.Location        = new Point( screen.Left + screen.Width / 2, screen.Top + screen.Height / 2 );
                owner.TopMost         = true;
                owner.Show();
                return MessageBox.Show( owner, text, caption, MessageBoxButtons.OK, icon );
            }
        }
    }
}
