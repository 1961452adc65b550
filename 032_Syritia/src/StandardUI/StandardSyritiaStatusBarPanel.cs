using System;
using System.Diagnostics;
using System.Drawing;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    internal class StandardSyritiaStatusBarPanel : SyritiaStatusBarPanel, ISyritiaStatusBarPanel2
    {
        #region Fields
        private Framework framework;
        private string iconName = string.Empty;
        private string backColorName = string.Empty;
        private event EventHandler<EventArgs> click;
        /// <summary>
        /// True only while BackColorName applies a color, so the BackColor setter does not
        /// overwrite the stored name.
        /// </summary>
        private bool changeBackColor;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardSyritiaStatusBarPanel"/> class.
        /// </summary>
        /// <param name="framework">The framework.</param>
        public StandardSyritiaStatusBarPanel(Framework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>The color of the back.</value>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                // Assigning Color.Red directly stores "Red", while Color.FromArgb(255, 0, 128, 0)
                // stores its hex name "ff008000".
                if (false == changeBackColor)
                    this.backColorName = value.Name;
            }
        }

        #region ISyritiaStatusBarPanel2 Members

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        string ISyritiaStatusBarPanel2.Text
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Gets or sets the name of the icon.
        /// </summary>
        /// <value>The name of the icon.</value>
        string ISyritiaStatusBarPanel2.IconName
        {
            get { return this.iconName; }
            set
            {
                // Null or empty clears the icon and stores the given value as the name.
                if (string.IsNullOrEmpty(value))
                {
                    this.Icon = null;
                    this.iconName = value;
                    return;
                }

                if (false == value.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                {
                    ICommonResourceService2 res = this.framework.Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
                    if (null != res)
                    {
                        System.Drawing.Icon el = res.GetIcon(value);
                        if (el != null)
                        {
                            this.Icon = el;
                            // The name is stored and the setter returns only once the resource
                            // service has supplied an icon; otherwise the WPF path below is tried.
                            this.iconName = value;
                            return;
                        }
                    }
                }

                if (Syritia.Internal.StandardUI.Wpf.IsAvailable)
                {
                    this.LoadIcon(value);
                }

                // The name is recorded even when no icon could be loaded, for example without WPF,
                // in which case the previous icon stays.
                this.iconName = value;
            }
        }

        private void LoadIcon(string value)
        {
            try
            {
                // The encoder is chosen by file extension; null means the extension is not
                // handled, and nothing changes.
                System.Windows.Media.Imaging.BitmapEncoder encoder = StandardSyritiaStatusBarPanel.GetBitmapEncoder(value);

                if (null != encoder)
                {
                    // The image is decoded from the URI, re-encoded into memory and read back as a
                    // GDI+ Bitmap, whose HICON becomes the panel icon.
                    encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(new Uri(value, UriKind.RelativeOrAbsolute)));
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {
                        encoder.Save(ms);
                        ms.Flush();
                        Bitmap bmp = new Bitmap(ms);
                        this.Icon = Icon.FromHandle(bmp.GetHicon());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any load or decode failure is only traced, and the panel keeps its previous
                // icon.
                Trace.TraceError(ex.Message);
            }
        }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        object ISyritiaStatusBarPanel2.Control
        {
            get
            {
                // With WPF available, reading unwraps an ElementHost to its hosted element;
                // otherwise the raw WinForms control is returned.
                return Syritia.Internal.StandardUI.Wpf.IsAvailable ? this.HostedControl : this.Control;
            }

            set
            {
                // WinForms controls are used directly. Other values are taken only with WPF
                // available and only if they are FrameworkElements; anything else is ignored.
                System.Windows.Forms.Control f = value as System.Windows.Forms.Control;
                if (null != f)
                {
                    this.Control = f;
                    return;
                }

                if (Syritia.Internal.StandardUI.Wpf.IsAvailable)
                {
                    this.HostedControl = value;
                }
            }
        }

        private object HostedControl
        {
            get
            {
                System.Windows.Forms.Integration.ElementHost host = this.Control as System.Windows.Forms.Integration.ElementHost;
                // A control that is not an ElementHost is returned as it is.
                if (null == host) return this.Control;

                return host.Child;
            }
            set
            {
                System.Windows.FrameworkElement frameworkElemnet = value as System.Windows.FrameworkElement;
                if (null != frameworkElemnet)
                {
                    // Each assignment creates a new ElementHost around the element and replaces
                    // the panel's control.
                    System.Windows.Forms.Integration.ElementHost host = new System.Windows.Forms.Integration.ElementHost();
                    host.Child = frameworkElemnet;

                    this.Control = host;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the back color.
        /// </summary>
        /// <value>The name of the back color.</value>
        string ISyritiaStatusBarPanel2.BackColorName
        {
            get { return this.backColorName; }
            set
            {
                try
                {
                    changeBackColor = true;
                    // With WPF, a string such as "#FF008000" becomes ARGB (255, 0, 128, 0), and
                    // the string itself, not the color's name, is stored.
                    this.BackColor = Syritia.Internal.StandardUI.Wpf.IsAvailable ? ConvertColor(value) : Color.FromName(value);
                    this.backColorName = value;
                }
                catch (Exception ex)
                {
                    // If the converter rejects the string, Color.FromName is used instead, and the
                    // string is still stored as the name.
                    Trace.TraceWarning(ex.Message);
                    this.BackColor = Color.FromName(value);
                    this.backColorName = value;
                }
                finally
                {
                    // Cleared in finally, so later direct BackColor assignments record names
                    // again.
                    changeBackColor = false;
                }
            }
        }

        /// <summary>
        /// 当 StatusBar Panel 被单击时触发此事件。
        /// </summary>
        event EventHandler<EventArgs> ISyritiaStatusBarPanel2.Click
        {
            add { this.click += value; }
            remove { this.click -= value; }
        }
        #endregion

        #region Private Methods
        private static Color ConvertColor(string value)
        {
            // ConvertFromString throws for strings it cannot parse; the BackColorName setter
            // catches that.
            System.Windows.Media.Color color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(value);
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// 根据图标url的后缀名来获取相应的解码器
        /// </summary>
        /// <param name="uriName">The URI name.</param>
        private static System.Windows.Media.Imaging.BitmapEncoder GetBitmapEncoder(string uriName)
        {
            System.Windows.Media.Imaging.BitmapEncoder encoder = null;
            // Takes everything from the last dot, lowercased, so "icons/Save.PNG" gives ".png".
            // Any extension not listed, such as ".jpg", returns null.
            int index = uriName.LastIndexOf(".");
            if (index == -1)
                return null;

            string uriType = uriName.Substring(index).ToLower();
            switch (uriType)
            {
                case ".bmp": encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder(); break;
                case ".gif": encoder = new System.Windows.Media.Imaging.GifBitmapEncoder(); break;
                case ".jpeg": encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder(); break;
                case ".png": encoder = new System.Windows.Media.Imaging.PngBitmapEncoder(); break;
                case ".ico": encoder = new System.Windows.Media.Imaging.PngBitmapEncoder(); break;
                case ".tiff": encoder = new System.Windows.Media.Imaging.TiffBitmapEncoder(); break;
                case ".wmp": encoder = new System.Windows.Media.Imaging.WmpBitmapEncoder(); break;
            }

            return encoder;
        }
        #endregion

        /// <summary>
        /// 触发Click事件
        /// </summary>
        public void RaiseClickEvent()
        {
            // Runs only the handlers added through the interface Click event; with no handlers
            // nothing happens.
            if (null != this.click)
                this.click(this, EventArgs.Empty);
        }
    }
}
