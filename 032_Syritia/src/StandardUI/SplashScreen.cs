using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Syritia.StandardUI
{

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    class SplashScreen : Form
    {
        private static Thread s_thread;
        private static SplashScreen s_splashScreenForm;
        private static Image backgroundImage;
        private static readonly object s_lock = new object();
        private static bool s_closeRequested;
        /// <summary>
        /// At 50 ms per tick, a 0.1 step fades in over about 10 ticks (0.5 s). A 0.15 step fades
        /// out in about 7 ticks (0.35 s).
        /// </summary>
        private const int TIMER_INTERVAL = 50;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;
        private double opacityIncrement = 0.1;
        private double opacityDecrement = 0.15;

        internal SplashScreen()
        {
            InitializeComponent();
            // Starts invisible; the timer raises the opacity.
            Opacity = 0.0;
            timer1.Interval = TIMER_INTERVAL;
            timer1.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Starting ...";
            this.TopMost = true;
            this.DoubleClick += new System.EventHandler(this.SplashScreen_DoubleClick);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Show the form in a new thread.
        /// </summary>
        internal static void ShowSplashScreen(string imageFileName)
        {
            // Make sure it is only launched once.
            if (s_splashScreenForm != null)
            {
                //Its already running!
                return;
            }
            // Falls back to SplashScreen.bmp in the current directory. If neither image loads,
            // nothing is shown.
            StartShowForm(getImage(imageFileName));
        }

        internal static void CloseForm()
        {
            lock (s_lock)
            {
                if ((s_splashScreenForm != null) && (!s_splashScreenForm.IsDisposed))
                {
                    // Does not close the form directly. It turns the step negative, so the form's own
                    // timer fades it out and closes it on the splash thread.
                    s_splashScreenForm.opacityIncrement = -s_splashScreenForm.opacityDecrement;
                }
                else if (s_thread != null)
                {
                    // The splash thread has not created the form yet; it fades out once created.
                    s_closeRequested = true;
                }
                // The statics are cleared at once, while the old form may still be fading out.
                s_thread = null;
                s_splashScreenForm = null;
            }
        }


        /// <summary>
        /// Gets the "SplashScreen.bmp" from the current directory
        /// </summary>
        /// <returns>
        /// the image, or null if it is not available
        /// </returns>
        private static Image GetDefaultImage()
        {
            try
            {
                if (File.Exists("SplashScreen.bmp"))
                {
                    // The file is read into memory first, so the file is not held open by the
                    // image. Only OutOfMemoryException is caught; other errors reach the caller.
                    return Image.FromStream(new MemoryStream(File.ReadAllBytes("SplashScreen.bmp")));
                }
            }
            catch (System.OutOfMemoryException)
            {
            }
            return null;
        }

        /// <summary>
        /// Gets the image from the Image file. If the image file is not available then
        /// it tries to get the "SplashScreen.bmp" from the current directory
        /// </summary>
        /// <param name="imageFileName"></param>
        /// <returns></returns>
        private static Image getImage(string imageFileName)
        {
            try
            {
                if (File.Exists(imageFileName))
                {
                    return Image.FromStream(new MemoryStream(File.ReadAllBytes(imageFileName)));
                }
            }
            catch (System.OutOfMemoryException)
            {
            }
            return GetDefaultImage();
        }

        /// <summary>
        /// Helper for ShowSplashScreen. Shows the form correctly based on *IF* the background image exists.
        /// </summary>
        private static void ShowForm()
        {
            // The static is assigned here, on the splash thread, not in ShowSplashScreen.
            SplashScreen form = new SplashScreen();
            lock (s_lock)
            {
                if (s_closeRequested)
                {
                    s_closeRequested = false;
                    form.opacityIncrement = -form.opacityDecrement;
                }
                else
                {
                    s_splashScreenForm = form;
                }
            }
            // Set it to the size of the image.
            form.BackgroundImage = backgroundImage;
            form.ClientSize = backgroundImage.Size;
            // No autoscaling, so the client area stays exactly the image size.
            form.AutoScaleMode = AutoScaleMode.None;
            // Show it on the primary screen.
            Screen screen = getApplicationScreen();
            //...we need to position it on the center.
            form.Location = new Point(screen.WorkingArea.Left + ((screen.WorkingArea.Width - backgroundImage.Size.Width) / 2),
                                                           screen.WorkingArea.Top + ((screen.WorkingArea.Height - backgroundImage.Size.Height) / 2));
            // Runs a message loop on this thread until the form closes.
            System.Windows.Forms.Application.Run(form);
        }

        /// <summary>
        /// Gets the screen to display the splash screen
        /// </summary>
        /// <returns>PrimaryScreen as a screen handle</returns>
        private static Screen getApplicationScreen()
        {
            return Screen.PrimaryScreen;
        }

        /// <summary>
        /// Helper for ShowSplashScreen. Both Loads the image - if available, and
        /// Starts the form on a new thread.
        /// </summary>
        /// <param name="image"></param>
        private static void StartShowForm(Image image)
        {
            if (image == null)
            {
                return;
            }
            backgroundImage = image;

            // Launch it on its own thread.
            s_thread = new Thread(new ThreadStart(ShowForm));
            // A background thread does not keep the process alive. Windows Forms requires an STA
            // thread.
            s_thread.IsBackground = true;
            s_thread.SetApartmentState(ApartmentState.STA);
            s_thread.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (opacityIncrement > 0)
            {
                if (Opacity < 1)
                {
                    Opacity += opacityIncrement;
                }
            }
            else
            {
                // Fade-out keeps stepping down until opacity reaches 0, then Close ends the
                // message loop.
                if (Opacity > 0)
                {
                    Opacity += opacityIncrement;
                }
                else
                {
                    Close();
                }
            }
        }

        private void SplashScreen_DoubleClick(object sender, EventArgs e)
        {
            // A double-click starts the same fade-out as CloseForm.
            CloseForm();
        }
    }
}
