namespace Syritia.Internal.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Interop;
    using System.Reflection;

    /// <summary>
    /// The one editor control data item that is bound visually to the Editor Items list.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal sealed class EditorDataItem : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Indicates whether the data item is selected within the control.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// The associated control
        /// </summary>
        private FrameworkElement editorControl;

        /// <summary>
        /// The associated image
        /// </summary>
        private ImageSource image;

        /// <summary>
        /// Indicates whether this data item is visible
        /// </summary>
        private Visibility visibility;

        /// <summary>
        /// Gets or sets a value indicating whether the start display is  visible.
        /// </summary>
        /// <value><c>true</c> if the start display is  visible; <c>false</c> otherwise.</value>
        private bool isStarVisible;

        /// <summary>
        /// Whether the control is a safety control.
        /// </summary>
        private bool isSafety;

        /// <summary>
        /// The closing event
        /// </summary>
        internal event CancelEventHandler Closing;

        /// <summary>
        /// The closed event
        /// </summary>
        internal event EventHandler Closed;

        /// <summary>
        /// The caption for the control
        /// </summary>
        private string editorCaption = string.Empty;

        /// <summary>
        /// Indicates whether the edito can be closed manually
        /// </summary>
        private bool canBeClosedManually = true;

        /// <summary>
        /// The automation name
        /// </summary>
        private string automationId = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorDataItem" /> class.
        /// </summary>
        /// <param name="editorCaption">The editor caption.</param>
        /// <param name="image">The image for the editor data item.</param>
        /// <param name="editorControl">The editor control.</param>
        /// <param name="editorFrame">The editor frame</param>
        /// <param name="isSafety">if set to <c>true</c> [is safety].</param>
        internal EditorDataItem(
            string editorCaption,
            ImageSource image,
            FrameworkElement editorControl,
            EditorFrame editorFrame,
            bool isSafety)
        {
            this.EditorCaption = editorCaption;
            // Spaces in the caption become underscores, for example "Main Plan" gives
            // "AID_Editor_Main_Plan"; a null caption throws here.
            this.AutomationId = "AID_Editor_" + this.EditorCaption.Replace(' ', '_');
            this.Image = image;
            this.EditorControl = editorControl;
            this.EditorFrame = editorFrame;
            this.IsSafety = isSafety;
        }

        /// <summary>
        /// Gets or sets the editor caption.
        /// </summary>
        /// <value>The editor caption.</value>
        public string EditorCaption
        {
            get
            {
                return this.editorCaption;
            }

            set
            {
                if (this.editorCaption != value)
                {
                    this.editorCaption = value;
                    this.OnPropertyChanged("EditorCaption");
                }
            }
        }

        /// <summary>
        /// Gets or sets the automation id, used by automation tests.
        /// </summary>
        /// <value>The automation id.</value>
        public string AutomationId
        {
            get
            {
                return automationId;
            }
            set
            {
                if (this.automationId != value)
                {
                    this.automationId = value;
                    this.OnPropertyChanged("AutomationId");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the start display is  visible.
        /// </summary>
        /// <value><c>true</c> if the start display is  visible; <c>false</c> otherwise.</value>
        public bool IsStarVisible
        {
            get
            {
                return this.isStarVisible;
            }

            set
            {
                if (this.isStarVisible != value)
                {
                    this.isStarVisible = value;
                    this.OnPropertyChanged("IsStarVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the image for the editor data item.
        /// </summary>
        /// <value>The image.</value>
        public ImageSource Image
        {
            get
            {
                return this.image;
            }

            set
            {
                if (this.image != value)
                {
                    this.image = value;
                    this.OnPropertyChanged("Image");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this data item is hidden.
        /// </summary>
        /// <value>Whether this data item is hidden.</value>
        public Visibility Visibility
        {
            get
            {
                return this.visibility;
            }

            set
            {
                if (this.visibility != value)
                {
                    this.visibility = value;
                    this.OnPropertyChanged("Visibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets the editor control.
        /// </summary>
        /// <value>The editor control.</value>
        public FrameworkElement EditorControl
        {
            get
            {
                return this.editorControl;
            }

            set
            {
                if (this.editorControl != value)
                {
                    this.editorControl = value;
                    this.OnPropertyChanged("EditorControl");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this data item is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can be closed manually.
        /// </summary>
        /// <value><c>true</c> if this instance can be closed manually; otherwise, <c>false</c>.</value>
        public bool CanBeClosedManually
        {
            get
            {
                return this.canBeClosedManually;
            }

            set
            {
                if (this.canBeClosedManually != value)
                {
                    this.canBeClosedManually = value;
                    this.OnPropertyChanged("CanBeClosedManually");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is safety.
        /// </summary>
        /// <value><c>true</c> if this instance is safety; otherwise, <c>false</c>.</value>
        public bool IsSafety
        {
            get
            {
                return this.isSafety;
            }

            set
            {
                if (this.isSafety != value)
                {
                    this.isSafety = value;
                    this.OnPropertyChanged("IsSafety");
                }
            }
        }

        /// <summary>
        /// Gets the editor frame.
        /// </summary>
        /// <value>The editor frame.</value>
        internal EditorFrame EditorFrame { get; private set; }

        /// <summary>
        /// Indicates whether this editor data item can be closed.
        /// </summary>
        /// <returns>True if the editor can be closed, false otherwise.</returns>
        public bool CanClose()
        {
            bool retVal = true;
            // An editor that cannot be closed manually refuses without raising Closing.
            if (this.CanBeClosedManually)
            {
                CancelEventArgs e = new CancelEventArgs();

                // Bubble the Closing Event
                if (this.Closing != null)
                {
                    this.Closing(this, e);
                    // Any Closing handler that sets Cancel vetoes the close.
                    if (e.Cancel)
                    {
                        retVal = false;
                    }
                }
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Closes this editor data item
        /// </summary>
        public void Close()
        {
            // Close only raises Closed; it does not check CanClose, so callers must ask first.
            if (this.Closed != null)
            {
                this.Closed(this, new EventArgs());
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose clears the control reference, so a second call returns at once.
            if (editorControl == null)
            {
                return;
            }

            IDisposable disposable = editorControl as IDisposable;

            ActiveXHost host = editorControl as ActiveXHost;

            // An ActiveXHost control is not disposed here, only released from this item.
            if (disposable != null && host == null)
            {
                disposable.Dispose();
            }

            // The property setter is bypassed, so no change notification is raised.
            editorControl = null;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
