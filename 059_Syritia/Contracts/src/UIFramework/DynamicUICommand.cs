/*
 * Holds a command's display name, small image URI and tool tip text. Each setter stores a new
 * value and raises that property's own changed event only when the value actually differs.
 * Initialize writes all three fields directly, so starting values fire no event.
 */
namespace Syritia.UIFramework
{
    using System;
    using Syritia.Components;

    /// <summary>
    /// A command whose display name, small image and tool tip change at run time; its
    /// <see cref="CommandInfo"/> passes the changes on to the menus and toolbars.
    /// </summary>
    public abstract class DynamicUICommand : Command
    {
        private string displayName;
        private string smallImageUri;
        private string toolTipText;

        public event EventHandler DisplayNameChanged;

        public event EventHandler SmallImageUriChanged;

        public event EventHandler ToolTipTextChanged;

        public string DisplayName
        {
            get { return this.displayName; }
            set
            {
                // String != compares by value, so setting "Open" again over "Open" raises nothing.
                // Going from null to "" does count as a change and raises the event.
                if (value != this.displayName)
                {
                    this.displayName = value;
                    Raise(this.DisplayNameChanged);
                }
            }
        }

        public string SmallImageUri
        {
            get { return this.smallImageUri; }
            set
            {
                if (value != this.smallImageUri)
                {
                    this.smallImageUri = value;
                    Raise(this.SmallImageUriChanged);
                }
            }
        }

        public string ToolTipText
        {
            get { return this.toolTipText; }
            set
            {
                if (value != this.toolTipText)
                {
                    this.toolTipText = value;
                    Raise(this.ToolTipTextChanged);
                }
            }
        }

        /// <summary>Sets the values that the configuration gives, without change events.</summary>
        public void Initialize(string smallImageUri, string displayName, string toolTipText)
        {
            this.smallImageUri = smallImageUri;
            this.displayName = displayName;
            this.toolTipText = toolTipText;
        }

        /// <summary>
        /// The event's delegate is passed in as a value, so the null check and the call both use
        /// that same delegate. A null delegate means nobody has subscribed, so nothing is raised.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
