/*
 * Holds one configured command and connects it lazily to the command object of its component.
 * Reading Command while none is set asks commandManager to connect every command of ComponentName,
 * which calls AnnounceCommand on each info whose OriginalName matches. Several text properties
 * fall back to a default derived from SystemName and store an empty string when they are set to
 * that default. IsAvailable, GetCommandForContext, GetCommandState and Execute all check the
 * space-separated window contexts, where a single empty entry means every window.
 */
namespace Syritia.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A command as the configuration lists it (section "Syritia.UIFramework.Commands"): the component that
    /// implements it, its names, shortcut, images and the window contexts in which it is offered. The
    /// command object of the component is connected on first use.
    /// </summary>
    [XmlRoot("Command")]
    public class CommandInfo : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Splitting on single spaces keeps empty entries, so "Edit  View" yields three entries:
        /// "Edit", an empty one and "View".
        /// </summary>
        private static readonly char[] spaceDelim = new char[] { ' ' };

        /// <summary>
        /// CollectCommands sets this when the info is registered; while it is null, the Command
        /// getter cannot connect and returns only what was assigned.
        /// </summary>
        internal Syritia.Internal.UIFramework.CommandManager commandManager;

        private Command command;
        /// <summary>
        /// A single empty entry means the command is offered in every window, which both
        /// IsAvailable and Execute rely on.
        /// </summary>
        private string[] windowContexts = new string[] { "" };
        private string displayName = "";
        private string systemName = "";
        private string originalName = "";
        private string toolTipText = "";
        private string smallImageUri = "";
        private string largeImageUri = "";

        [XmlAttribute]
        [Description("Name of the component that implements the command.")]
        [SyritiaConfigurationKey]
        public string ComponentName { get; set; } = "";

        [XmlAttribute]
        [Description("The system name of the command.")]
        public string SystemName
        {
            get { return this.systemName; }
            // Null becomes empty, so the getters that fall back to or build on SystemName never
            // produce null from it.
            set { this.systemName = value ?? ""; }
        }

        [XmlAttribute]
        [Description("The display name of the command. (Default is SystemName)")]
        public string DisplayName
        {
            get { return string.IsNullOrEmpty(this.displayName) ? this.systemName : this.displayName; }
            // Storing empty when the value equals SystemName keeps the display name tied to
            // SystemName; with SystemName "Save", setting "Save" and then renaming SystemName to
            // "Store" reads "Store".
            set { this.displayName = value == this.systemName ? "" : value; }
        }

        [XmlAttribute]
        [Description("The name of the command as the component defines it. (Default is SystemName)")]
        [SyritiaConfigurationKey]
        public string OriginalName
        {
            get { return string.IsNullOrEmpty(this.originalName) ? this.systemName : this.originalName; }
            // ConnectCommandsOfComponent matches component commands by this name, so an empty
            // stored value makes it match by SystemName.
            set { this.originalName = value == this.systemName ? "" : value; }
        }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("The default shortcut, e.g. \"Ctrl+S\".")]
        public string DefaultShortcut { get; set; } = "";

        [XmlAttribute]
        [DefaultValue(CommandType.Normal)]
        [Description("The command type.")]
        public CommandType CommandType { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("Space separated list of control bar system names or editor document types; empty for every window.")]
        [SyritiaConfigurationKey]
        public string WindowContexts
        {
            // An empty list of one entry joins to "", and setting "" splits back to that single
            // empty entry, so the every-window meaning survives a round trip.
            get { return string.Join(" ", this.windowContexts); }
            set
            {
                // Null is ignored and leaves the previous contexts in place.
                if (value != null)
                {
                    this.windowContexts = value.Split(spaceDelim);
                }
            }
        }

        [XmlAttribute]
        [Description("The tool tip text of the command. (Default is SystemName+'.ToolTip')")]
        public string ToolTipText
        {
            get { return string.IsNullOrEmpty(this.toolTipText) ? this.systemName + ".ToolTip" : this.toolTipText; }
            // With SystemName "Save", the default is "Save.ToolTip"; setting exactly that stores
            // empty, as DisplayName does.
            set { this.toolTipText = value == this.systemName + ".ToolTip" ? "" : value; }
        }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("The URI of the small image.")]
        public string SmallImageUri
        {
            get { return this.smallImageUri; }
            set { this.smallImageUri = value; }
        }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("The URI of the large image.")]
        public string LargeImageUri
        {
            get { return this.largeImageUri; }
            set { this.largeImageUri = value; }
        }

        [XmlAttribute]
        [DefaultValue("")]
        [Description("The access right of the command.")]
        public string AccessRight { get; set; } = "";

        /// <summary>Raised when the display name of a dynamic command changed.</summary>
        public event EventHandler DisplayNameChanged;

        /// <summary>Raised when the small image of a dynamic command changed.</summary>
        public event EventHandler SmallImageUriChanged;

        /// <summary>Raised when the tool tip of a dynamic command changed.</summary>
        public event EventHandler ToolTipTextChanged;

        /// <summary>
        /// Gets or sets the command object; a configured command is connected to the command of its
        /// component on first use.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Command Command
        {
            get
            {
                // The connection is tried only while no command is set; if no component command
                // matches, the field stays null and every later read tries again, and a component
                // without a command provider makes it throw GeneralSyritiaException.
                if (this.command == null && this.commandManager != null)
                {
                    this.commandManager.ConnectCommandsOfComponent(this.ComponentName);
                }
                return this.command;
            }
            set
            {
                // Assignment goes through AnnounceCommand, so an assigned dynamic command is
                // initialized and wired like a connected one.
                this.AnnounceCommand(value);
            }
        }

        /// <summary>Gets the state of the command in the window context.</summary>
        public virtual CommandStates GetCommandState(string windowContext, object activeWindowControl, params object[] parameters)
        {
            Command commandForContext = this.GetCommandForContext(windowContext);
            if (commandForContext == null)
            {
                throw new SyritiaCommandNotInstalledException(string.Format(CultureInfo.CurrentUICulture,
                    "Cannot find the '{0}' command for the context '{1}'.", this.SystemName, windowContext));
            }
            return commandForContext.GetCommandState(activeWindowControl, parameters);
        }

        /// <summary>
        /// Executes the command in the window context; a command offered in every window runs without the
        /// window control.
        /// </summary>
        public virtual void Execute(string windowContext, object activeWindowControl, params object[] parameters)
        {
            Command commandForContext = this.GetCommandForContext(windowContext);
            if (commandForContext == null)
            {
                throw new SyritiaCommandNotInstalledException(string.Format(CultureInfo.CurrentUICulture,
                    "Cannot find the '{0}' command for the context '{1}'.", this.SystemName, windowContext));
            }

            // An empty first entry marks the command as window-independent, so it gets null
            // instead of the active control.
            if (string.IsNullOrEmpty(this.windowContexts[0]))
            {
                commandForContext.Execute(null, parameters);
            }
            else
            {
                // A window-bound command needs the active control, so a missing one is rejected
                // here instead of being passed on.
                if (activeWindowControl == null)
                {
                    throw new ArgumentNullException("activeWindowControl", "Parameter missing for " + this.ToString() + " command.");
                }
                commandForContext.Execute(activeWindowControl, parameters);
            }
        }

        /// <summary>Gets the command object when the command is offered in the window context, else null.</summary>
        public virtual Command GetCommandForContext(string windowContext)
        {
            return this.IsAvailable(windowContext) ? this.Command : null;
        }

        /// <summary>Tells whether the command is offered in the window context.</summary>
        public virtual bool IsAvailable(string windowContext)
        {
            // Otherwise the lookup is an exact, case-sensitive string match against each listed
            // context.
            if (this.windowContexts.Length == 1 && string.IsNullOrEmpty(this.windowContexts[0]))
            {
                return true;
            }
            return Array.IndexOf(this.windowContexts, windowContext) >= 0;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(this.SystemName) ? base.ToString() : this.SystemName;
        }

        internal void AnnounceCommand(Command newCommand)
        {
            // The field is replaced even with null or a non-dynamic command; only the Dynamic type
            // combined with a DynamicUICommand gets initialized and wired.
            this.command = newCommand;

            DynamicUICommand dynamicCommand = newCommand as DynamicUICommand;
            if (this.CommandType == CommandType.Dynamic && dynamicCommand != null)
            {
                // The dynamic command starts from the configured image, display name and tool tip,
                // including their SystemName defaults.
                dynamicCommand.Initialize(this.SmallImageUri, this.DisplayName, this.ToolTipText);
                // Each change event of the dynamic command is raised again as the matching event
                // of this info, with this info as the sender.
                dynamicCommand.DisplayNameChanged += (sender, e) => Raise(this.DisplayNameChanged);
                dynamicCommand.SmallImageUriChanged += (sender, e) => Raise(this.SmallImageUriChanged);
                dynamicCommand.ToolTipTextChanged += (sender, e) => Raise(this.ToolTipTextChanged);
            }
        }

        private void Raise(EventHandler handler)
        {
            // The event delegate is passed in, so an event with no subscribers, and thus null, is
            // skipped.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
