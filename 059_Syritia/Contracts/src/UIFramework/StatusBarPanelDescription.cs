namespace Syritia.UIFramework
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// A panel of the status bar: what it shows, where, and in which order. The status bar follows its changes.
    /// </summary>
    public class StatusBarPanelDescription : INotifyPropertyChanged
    {
        private StatusBarPanelType statusBarPanelType;
        private StatusBarPanelDock dock;
        private int mergeOrder;
        private string automationId;
        private bool insertSeparator;
        private string text;
        private string imageUri;
        private string backColorName;
        private string foreColorName;
        private object control;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised when the user clicked the panel.</summary>
        public event EventHandler Click;

        public StatusBarPanelType StatusBarPanelType
        {
            get { return this.statusBarPanelType; }
            set { this.Set(ref this.statusBarPanelType, value, "StatusBarPanelType"); }
        }

        public StatusBarPanelDock Dock
        {
            get { return this.dock; }
            set { this.Set(ref this.dock, value, "Dock"); }
        }

        public int MergeOrder
        {
            get { return this.mergeOrder; }
            set { this.Set(ref this.mergeOrder, value, "MergeOrder"); }
        }

        public string AutomationId
        {
            get { return this.automationId; }
            set { this.Set(ref this.automationId, value, "AutomationId"); }
        }

        /// <summary>Gets or sets whether a separator follows the panel.</summary>
        public bool InsertSeparator
        {
            get { return this.insertSeparator; }
            set { this.Set(ref this.insertSeparator, value, "InsertSeparator"); }
        }

        public string Text
        {
            get { return this.text; }
            set { this.Set(ref this.text, value, "Text"); }
        }

        public string ImageUri
        {
            get { return this.imageUri; }
            set { this.Set(ref this.imageUri, value, "ImageUri"); }
        }

        /// <summary>Gets or sets the name of the background color, e.g. "Red" or "#FF0000".</summary>
        public string BackColorName
        {
            get { return this.backColorName; }
            set { this.Set(ref this.backColorName, value, "BackColorName"); }
        }

        /// <summary>Gets or sets the name of the text color.</summary>
        public string ForeColorName
        {
            get { return this.foreColorName; }
            set { this.Set(ref this.foreColorName, value, "ForeColorName"); }
        }

        /// <summary>Gets or sets the control that a control panel shows, a WPF or a Windows Forms one.</summary>
        public object Control
        {
            get { return this.control; }
            set { this.Set(ref this.control, value, "Control"); }
        }

        /// <summary>Raises <see cref="Click"/>.</summary>
        public void RaiseClick()
        {
            if (this.Click != null)
            {
                this.Click(this, EventArgs.Empty);
            }
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (!Equals(field, value))
            {
                field = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
