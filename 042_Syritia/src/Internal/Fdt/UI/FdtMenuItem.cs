namespace Syritia.Internal.Fdt.UI
{
    using System;
    using System.Windows.Forms;

    using Syritia.Fdt.Container;

    /// <summary>
    /// FdtMenuItem derives from MenuItem
    /// and contains additional information 
    /// for communication between technologys
    /// </summary>
    public class FdtMenuItem : MenuItem
    {
        /// <summary>
        /// ID of application that has registered the command
        /// </summary>
        private ApplicationID _appID;

        /// <summary>
        /// Self defined, provides additional information about command
        /// </summary>
        private object _tag;

        /// <summary>
        /// Flag to force the deactivation of the menu item.
        /// </summary>
        private bool forceDeactivate;

        /// <summary>
        /// Gets or sets the Id of the Application, that registered the menu item.
        /// </summary>
        /// <value>The app id.</value>
        public ApplicationID AppId
        {
            get { return this._appID; }
            set { this._appID = value; }
        }

        /// <summary>
        /// Gets or sets the Tag.
        /// </summary>
        /// <value>The tag.</value>
        public new object Tag
        {
            // This hides MenuItem.Tag rather than overriding it, so code that sees the item as a
            // plain MenuItem reads the base Tag and not this field.
            get { return this._tag; }
            set { this._tag = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FdtMenuItem"/> will be forcefully deactivated.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if force deactivate; otherwise, <c>false</c>.
        /// </value>
        public bool ForceDeactivate
        {
            // Only stored here; nothing in this class reads it to change Enabled.
            get { return this.forceDeactivate; }
            set { this.forceDeactivate = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtMenuItem"/> class.
        /// </summary>
        public FdtMenuItem()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtMenuItem"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        public FdtMenuItem(string caption)
            : base(caption)
        {
            // Every constructor that takes a caption starts the item disabled, so it has to be
            // enabled explicitly before use. The parameterless constructor is the only one that
            // keeps the MenuItem default of enabled.
            this.Enabled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtMenuItem"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="appId">The app id.</param>
        public FdtMenuItem(string caption, ApplicationID appId)
            : base(caption)
        {
            // The application ID is kept so a handler can tell which registering application owns
            // the command.
            this._appID = appId;
            this.Enabled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtMenuItem"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="appId">The app id.</param>
        public FdtMenuItem(string caption, EventHandler eventHandler, ApplicationID appId)
            : base(caption, eventHandler)
        {
            this._appID = appId;
            this.Enabled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtMenuItem"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="eventHandler">The event handler.</param>
        public FdtMenuItem(string caption, EventHandler eventHandler)
            : base(caption, eventHandler)
        {
            this.Enabled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtMenuItem"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="appId">The app id.</param>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="shortcut">An enumeration value that specifies the shortcut key associated with the menu item.</param>
        public FdtMenuItem(string caption, ApplicationID appId, EventHandler eventHandler, Shortcut shortcut)
            : base(caption, eventHandler, shortcut)
        {
            // Caption, ID, handler and shortcut, in that order. The overload without an ID takes
            // the same arguments minus that one.
            this._appID = appId;
            this.Enabled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtMenuItem"/> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="shortcut">An enumeration value that specifies the shortcut key associated with the menu item.</param>
        public FdtMenuItem(string caption, EventHandler eventHandler, Shortcut shortcut)
            : base(caption, eventHandler, shortcut)
        {
            this.Enabled = false;
        }
    }
}
