using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ALROTRA.SplashScreen
{
    /// <summary>
    /// The splash screen shown while the program starts: its picture with a running progress bar,
    /// on a thread of its own so that it paints while the main thread loads the components.
    /// </summary>
    public static class SplashScreen
    {
        private static Image backgroundImage;
        private static string name = string.Empty;
        private static bool showInTaskbar;
        private static Rectangle progressBounds;
        private static Color progressColor;
        private static bool progressEnabled;
        private static SplashForm form;
        private static bool closeRequested;

        public static void SetBackgroundImage(Image image)
        {
            backgroundImage = image;
        }

        public static void SetName(string text)
        {
            name = text;
        }

        public static void SetShowInTaskbar(bool show)
        {
            showInTaskbar = show;
        }

        /// <summary>Shows a running progress bar of the given width at a place of the picture.</summary>
        public static void SetProgressEnable(int x, int y, int width, Color color)
        {
            // The bar height is fixed at 4 pixels: (10, 200, 300, color) gives a 300 by 4
            // rectangle at 10,200.
            progressBounds = new Rectangle(x, y, width, 4);
            progressColor = color;
            progressEnabled = true;
        }

        /// <summary>Shows the splash screen, centered on the screen; a second call does nothing.</summary>
        public static void ShowSplashScreen()
        {
            // Returns silently without an image and while a form exists; CloseForm clears the
            // form, which allows a new show.
            if (form != null || backgroundImage == null)
            {
                return;
            }

            // Reset before the new form exists, so a close of an earlier form cannot close this
            // one.
            closeRequested = false;
            form = new SplashForm();
            // The form runs its own message loop on an STA thread, as Windows Forms requires; as a
            // background thread it does not keep the process alive.
            Thread thread = new Thread(delegate() { Application.Run(form); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Closes the splash screen.</summary>
        public static void CloseForm()
        {
            // The field is cleared first, so a second CloseForm returns at once.
            SplashForm current = form;
            form = null;
            if (current == null)
            {
                return;
            }

            // Shares the lock with OnHandleCreated: either the handle exists and the close is
            // posted here, or the flag is set before creation and OnHandleCreated posts it. The
            // close is not lost between the check and handle creation.
            lock (current)
            {
                closeRequested = true;
                if (current.IsHandleCreated)
                {
                    // BeginInvoke makes Close run on the splash thread, which owns the window.
                    current.BeginInvoke(new MethodInvoker(current.Close));
                }
            }
        }

        private sealed class SplashForm : Form
        {
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            private int progress;

            public SplashForm()
            {
                this.FormBorderStyle = FormBorderStyle.None;
                this.StartPosition = FormStartPosition.CenterScreen;
                this.TopMost = true;
                this.Text = name;
                this.ShowInTaskbar = showInTaskbar;
                this.BackgroundImage = backgroundImage;
                // ShowSplashScreen only creates the form when an image is set, so backgroundImage
                // is not null here.
                this.ClientSize = backgroundImage.Size;
                this.DoubleBuffered = true;
                this.timer.Interval = 50;
                this.timer.Tick += delegate
                {
                    // Steps 8 pixels every 50 ms and wraps: with width 300, 296 + 8 = 304 becomes
                    // 304 % 301 = 3. A width of 0 keeps the bar at 0.
                    this.progress = (this.progress + 8) % (progressBounds.Width + 1);
                    // Only the bar area is repainted.
                    this.Invalidate(progressBounds);
                };
            }

            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                lock (this)
                {
                    if (closeRequested)
                    {
                        this.BeginInvoke(new MethodInvoker(this.Close));
                    }
                }
            }

            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                if (progressEnabled)
                {
                    // Started on the splash thread, so its ticks run in that thread's message
                    // loop.
                    this.timer.Start();
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (progressEnabled)
                {
                    using (Brush brush = new SolidBrush(progressColor))
                    {
                        e.Graphics.FillRectangle(brush, progressBounds.X, progressBounds.Y, this.progress, progressBounds.Height);
                    }
                }
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.timer.Dispose();
                }

                base.Dispose(disposing);
            }
        }
    }
}
