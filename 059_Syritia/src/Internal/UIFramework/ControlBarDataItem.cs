namespace Syritia.Internal.UIFramework
{
    using System;
    using System.ComponentModel;

    using Syritia.Components;
    using Syritia.UIFramework;
    using Syritia.WpfCommon;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media;
    using System.Reflection;

    /// <summary>
    /// Data item for a controlbar.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ControlBarDataItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The caption of the controlbar.
        /// </summary>
        private string caption = string.Empty;

        /// <summary>
        /// The source path to the controlbars image
        /// </summary>
        private string smallImageUri = string.Empty;

        /// <summary>
        /// The source path to the controlbars large image
        /// </summary>
        private string largeImageUri = string.Empty;

        /// <summary>
        /// Image of the controlbar
        /// </summary>
        private ImageSource smallImageSource;

        /// <summary>
        /// Image of the controlbar
        /// </summary>
        private ImageSource largeImageSource;

        /// <summary>
        /// Flag whether the controlbar is visible or not
        /// </summary>
        private Visibility visibility;

        /// <summary>
        /// Flag whether the control bar is selected or not.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Flag whether the header is visible or not.
        /// </summary>
        private bool isHeaderVisible;

        /// <summary>
        /// Flag whether the Controlbar is allways collapsed or not.
        /// </summary>
        private bool isAlwaysCollapsed;

        /// <summary>
        /// The wpf control bar.
        /// </summary>
        private FrameworkElement controlBar;

        /// <summary>
        /// Occurs when a propery is changed.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlBarDataItem"/> class.
        /// </summary>
        /// <param name="controlBarConfiguration">The controlbar configuration.</param>
        /// <param name="uiFramework">The ui framework.</param>
        /// <param name="controlBarFrame">The control bar frame.</param>
        internal ControlBarDataItem(ControlBarConfiguration controlBarConfiguration, WpfUIFramework uiFramework, ControlBarFrame controlBarFrame)
        {
            if (controlBarConfiguration == null)
            {
                throw new ArgumentNullException("controlBarConfiguration");
            }

            if (uiFramework == null)
            {
                throw new ArgumentNullException("uiFramework");
            }

            if (controlBarFrame == null)
            {
                throw new ArgumentNullException("controlBarFrame");
            }

            // SystemName is set first because the caption fallback below and the automation id
            // depend on it.
            SystemName = controlBarConfiguration.SystemName;

            ControlBarFrame = controlBarFrame;
            UIFramework = uiFramework;

            // The service is requested as required; the flag value true is passed as given.
            ICommonResourceService resourceService = uiFramework.GetService<ICommonResourceService>(true);
            if (!String.IsNullOrEmpty(controlBarConfiguration.Caption))
            {
                // The untranslated key is kept so the caption can be translated again when the
                // culture changes.
                OriginalCaption = controlBarConfiguration.Caption;
                Caption = resourceService.GetString(controlBarConfiguration.Caption, CultureInfo.CurrentUICulture);
            }
            else
            {
                // With no configured caption the system name serves as the resource key.
                OriginalCaption = SystemName;
                Caption = resourceService.GetString(SystemName, CultureInfo.CurrentUICulture);
            }

            // Empty URIs are skipped because the setter builds a Uri from the value, which would
            // throw on an empty string.
            if (!string.IsNullOrEmpty(controlBarConfiguration.SmallImageUri))
            {
                SmallImageUri = controlBarConfiguration.SmallImageUri;
            }

            if (!string.IsNullOrEmpty(controlBarConfiguration.LargeImageUri))
            {
                LargeImageUri = controlBarConfiguration.LargeImageUri;
            }

            IsHeaderVisible = controlBarConfiguration.IsHeaderVisible;
        }

        /// <summary>
        /// Gets the original caption.
        /// </summary>
        /// <remarks>This caption is usefull if culture changes.</remarks>
        public string OriginalCaption
        {
            get;
            private set;
        }

        #region Properties

        /// <summary>
        /// Gets the system name.
        /// </summary>
        public string SystemName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the controlbar.
        /// </summary>
        public FrameworkElement ControlBar
        {
            get
            {
                if (controlBar == null)
                {
                    // Resolved once and cached; a WPF control is used as is.
                    controlBar = ControlBarFrame.Control as FrameworkElement;
                    System.Windows.Forms.Control windowsFormsControl = ControlBarFrame.Control as System.Windows.Forms.Control;
                    if (windowsFormsControl != null)
                    {
                        ControlBarWindowsFormsHost host;
                        // Hosts are shared per system name through the framework, so a Windows
                        // Forms control is wrapped once even if several data items are created for
                        // the same bar.
                        if (!UIFramework.ControlBarWindowsFormHosts.TryGetValue(SystemName, out host))
                        {
                            host = new ControlBarWindowsFormsHost() { Focusable = true, Child = windowsFormsControl };
                            UIFramework.ControlBarWindowsFormHosts.Add(SystemName, host);
                        }

                        controlBar = host;
                    }
                }

                return controlBar;
            }
        }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            get
            {
                return caption;
            }

            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// Gets or sets the small image URI.
        /// </summary>
        /// <value>The small image URI.</value>
        public string SmallImageUri
        {
            get
            {
                return smallImageUri;
            }

            set
            {
                if (smallImageUri != value)
                {
                    smallImageUri = value;
                    OnPropertyChanged("SmallImageUri");
                    // The image is loaded immediately from the new URI; a malformed string makes
                    // the Uri constructor throw after the URI change was already announced.
                    SmallImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(smallImageUri, UriKind.RelativeOrAbsolute));
                }
            }
        }


        /// <summary>
        /// Gets or sets the small image source.
        /// </summary>
        /// <value>The small image soure.</value>
        public ImageSource SmallImageSource
        {
            get
            {
                return smallImageSource;
            }

            set
            {
                if (smallImageSource != value)
                {
                    smallImageSource = value;
                    OnPropertyChanged("SmallImageSource");
                }
            }
        }

        /// <summary>
        /// Gets or sets the large image URI.
        /// </summary>
        /// <value>The large image URI.</value>
        public string LargeImageUri
        {
            get
            {
                return largeImageUri;
            }

            set
            {
                if (largeImageUri != value)
                {
                    largeImageUri = value;
                    OnPropertyChanged("LargeImageUri");
                    // Same as the small image: the change is announced before the image is built,
                    // so a failing Uri leaves the new URI with the old image.
                    LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(largeImageUri, UriKind.RelativeOrAbsolute));
                }
            }
        }


        /// <summary>
        /// Gets or sets the large image source.
        /// </summary>
        /// <value>The large image soure.</value>
        public ImageSource LargeImageSource
        {
            get
            {
                return largeImageSource;
            }

            set
            {
                if (largeImageSource != value)
                {
                    largeImageSource = value;
                    OnPropertyChanged("LargeImageSource");
                }
            }
        }

        /// <summary>
        /// Gets or sets the visibility.
        /// </summary>
        /// <value>The visibility.</value>
        public Visibility Visibility
        {
            get
            {
                // The collapsed override wins over any stored visibility, while the stored value
                // is kept for when the override is cleared.
                if (isAlwaysCollapsed)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return visibility;
                }
            }

            set
            {
                if (visibility != value)
                {
                    visibility = value;

                    RaiseVisibilityChanged();
                }
            }
        }

        /// <summary>
        /// Raises visibility changed.
        /// </summary>
        public void RaiseVisibilityChanged()
        {
            // Public so callers can make bindings re-read Visibility after state outside this
            // class has changed.
            OnPropertyChanged("Visibility");
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is header visble.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is header visble; otherwise, <c>false</c>.
        /// </value>
        public bool IsHeaderVisible
        {
            get
            {
                return isHeaderVisible;
            }
            set
            {
                if (isHeaderVisible != value)
                {
                    isHeaderVisible = value;
                    OnPropertyChanged("IsHeaderVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is allways collapsed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is allways collapsed; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// This is used when certain extensions are off and this controlbar belongs to
        /// a manually defined menuitem that must be included for storing it's layout.
        /// </remarks>
        public bool IsAlwaysCollapsed
        {
            get
            {
                return isAlwaysCollapsed;
            }
            set
            {
                if (isAlwaysCollapsed != value)
                {
                    isAlwaysCollapsed = value;
                    // Announces Visibility rather than IsAlwaysCollapsed, because the visible
                    // result is what bindings read.
                    OnPropertyChanged("Visibility");
                }
            }
        }

        /// <summary>
        /// Gets the AutomationId using the SystemName
        /// </summary>
        public string AutomationId
        {
            get
            {
                if (SystemName != null)
                {
                    // Example: system name "Output" gives "AID_ControlBar_Output".
                    return "AID_ControlBar_" + SystemName;
                }
                return string.Empty;
            }
        }

        #endregion Properties

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currentHandler = propertyChanged;
                do
                {
                    oldHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(oldHandler, value);
                    // Lock-free subscription: retries until the combined delegate is stored
                    // against an unchanged field.
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }

            remove
            {
                PropertyChangedEventHandler oldHandler;
                PropertyChangedEventHandler currentHandler = propertyChanged;
                do
                {
                    oldHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(oldHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, newHandler, oldHandler);
                }
                while (currentHandler != oldHandler);
            }
        }

        #endregion

        private WpfUIFramework UIFramework
        {
            get;
            set;
        }

        private ControlBarFrame ControlBarFrame
        {
            get;
            set;
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The field is read twice, so a handler removed on another thread between the check
            // and the call can make this throw.
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
