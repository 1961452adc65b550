/*
 * Builds a form that cannot be seen: fully transparent, hidden, minimized, borderless, kept out of
 * the taskbar, sized 0 by 0 and placed at (-10000, -10000), far off any normal screen.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Forms;
using System.Windows.Forms.Integration;


namespace Syritia.ConsoleUI
{
    public class ConsoleForm : Form
    {
        public ConsoleForm()
        {
            this.Opacity = 0;
            this.Visible = false;
            this.MinimizeBox = false;
            this.WindowState = FormWindowState.Minimized;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(-10000, -10000);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Width = 0;
            this.Height = 0;
        }
    }
}
