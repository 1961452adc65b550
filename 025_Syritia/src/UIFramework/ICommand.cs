using System;
using Syritia.Components;

namespace Syritia.UIFramework
{
  /// <summary>
  /// Describes one configurable command. Several name properties keep an empty backing field
  /// whenever the value equals a default derived from SystemName, so the derived default follows
  /// later renames of SystemName.
  /// </summary>
  public class CommandInfo : SyritiaComponentConfigurationListItem
  {
    private String iconName = "";
    private String smallImageUriPath = "";
    private String largeImageUriPath = "";
    private String toolTipText = "";

    /// <summary>
    /// Splitting only on a single space means two adjacent spaces yield an empty context entry
    /// between them.
    /// </summary>
    private static readonly char[] spaceDelim = new char[] { ' ' };

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public CommandInfo() {
    }

    internal Syritia.Internal.UIFramework.CommandManager commandManager;

    private Syritia.Components.Command command;
    private System.Drawing.Icon icon;
    /// <summary>
    /// A single empty entry means the command is not tied to any window. IsAvailable and Execute
    /// both test this form.
    /// </summary>
    private System.String[] windowContexts = new String[] { "" };
    private System.String displayName = "";
    private System.String systemName = "";
    private System.String wpfCommandName = "";
    private System.String originalName = "";
    private System.String category = "";
    private System.String accessRight = "";
    private CommandType commandType;
    private bool dynamicDisplayName;
    private System.Windows.Forms.Shortcut defaultShortcut;
    private System.String componentName = "";

    /// <summary>
    /// Gets or sets the name of the component that implements this command.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.Description("Name of the component that implements the command.")]
    [SyritiaConfigurationKeyAttribute()]
    public String ComponentName {
      get {
        return this.componentName;
      }
      set {
        this.componentName = value;
      }
    }

    /// <summary>
    /// Gets or sets the system name of the command.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The system name of the command.")]
    public String SystemName {
      get {
        return systemName;
      }
      set {
        systemName = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the corresponding Wpf command.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The name of the corresponding Wpf command.")]
    public String WpfCommandName {
      get
      {
        return wpfCommandName;
      }
      set
      {
        wpfCommandName = value;
      }
    }


    /// <summary>
    /// Gets the display name of the command.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The display name of the command. (Default is SystemName)")]
    public String DisplayName {
      // Returns SystemName while no separate display name is stored. For example, with SystemName
      // "Save" and nothing stored, the result is "Save".
      get {
        if (String.IsNullOrEmpty(displayName))
          return this.systemName;
        return displayName;
      }
      set {
        // Assigning the current SystemName clears the field. A later rename of SystemName then
        // carries the display name along with it.
        if (value == this.systemName)
          displayName = "";
        else
          displayName = value;
      }
    }

    /// <summary>
    /// Gets the original name of the command. If an command is implemented more then one time in an assembly
    /// with different system names the original named is used to distinguish the two instances.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The name of the command as it is defined by the component. (Default is SystemName)")]
    [SyritiaConfigurationKeyAttribute()]
    public String OriginalName {
      // Falls back to SystemName in the same way as DisplayName. This property is also marked as a
      // configuration key, so its effective value takes part in identifying the entry.
      get {
        if (String.IsNullOrEmpty(originalName))
          return this.systemName;
        return originalName;
      }
      set {
        if (value == this.systemName)
          originalName = "";
        else
          originalName = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the category to which the command belongs.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.Description("The category name the command belongs to.")]
    public String Category {
      get {
        return category;
      }
      set {
        category = value;
      }
    }

    /// <summary>
    /// Gets or sets the default shortcut assigned to this command.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue(System.Windows.Forms.Shortcut.None)]
    [System.ComponentModel.Description("The default shortcut for this command.")]
    public System.Windows.Forms.Shortcut DefaultShortcut {
      get {
        return defaultShortcut;
      }
      set {
        defaultShortcut = value;
      }
    }

    /// <summary>
    /// Gets or sets the command type
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue(CommandType.Standard)]
    [System.ComponentModel.Description("The command type.")]
    public CommandType CommandType {
      get {
        return commandType;
      }
      set {
        commandType = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the command name can change during runtime.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [dynamic display name]; otherwise, <c>false</c>.
    /// </value>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Description("Gets or sets a value indicating whether the command name can change during runtime.")]
    public bool DynamicDisplayName {
      get {
        return dynamicDisplayName;
      }
      set {
        dynamicDisplayName = value;
      }
    }

    /// <summary>
    /// Gets or sets the control bar identifier or the document type.
    /// </summary>
    /// <value>The windows context.</value>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.Description("Space separated list of control bar's system names or editor's document types.")]
    [SyritiaConfigurationKeyAttribute()]
    public String WindowContexts {
      // Joins the stored entries with single spaces. The default single empty entry comes back as
      // "".
      get
      {
        return String.Join(" ", this.windowContexts);
      }
      set
      {
        // A null value is ignored and the previous contexts are kept. An empty string becomes the
        // single empty entry, which means "any window".
        if (value != null)
          windowContexts = value.Split(spaceDelim);
      }
    }

    /// <summary>
    /// Gets or sets the tooltip text of the command.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The tool tip text of the command. (Default is SystemName+'.ToolTip')")]
    public String ToolTipText {
      // The default is derived, so SystemName "Save" gives "Save.ToolTip". Setting exactly that
      // text stores "", which keeps the default tied to SystemName.
      get {
        if (String.IsNullOrEmpty(toolTipText))
          return systemName + ".ToolTip";
        return toolTipText;
      }
      set {
        if (value == systemName + ".ToolTip")
          toolTipText = "";
        else
          toolTipText = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the icon that should be found in a common resource file.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The name of the icon that should be found in a common resource file. (Default is SystemName+'.Icon')")]
    public String IconName {
      // The default is derived in the same way as the tooltip, so SystemName "Save" gives
      // "Save.Icon".
      get {
        if (String.IsNullOrEmpty(iconName))
          return systemName + ".Icon";
        return iconName;
      }
      set {
        if (value == systemName + ".Icon")
          iconName = "";
        else
          iconName = value;
      }
    }

    /// <summary>
    /// Follows the XmlSerializer ShouldSerialize naming pattern. It is false whenever the effective
    /// name equals the derived default, so only overrides are written.
    /// </summary>
    internal bool ShouldSerializeIconName() {
      return this.IconName != systemName + ".Icon";
    }

    /// <summary>
    /// Gets or sets the name of the URI for the small image.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The name of the URI for the small image.")]
    public String SmallImageUri {
      get {
        return this.smallImageUriPath;
      }
      set {
        this.smallImageUriPath = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the URI used for the large image. The large image will be found in a global resource file.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
    [System.ComponentModel.Description("The name of the URI used for the large image.")]
    public String LargeImageUri {
      get {
        return this.largeImageUriPath;
      }
      set {
        this.largeImageUriPath = value;
      }
    }

    public event EventHandler IconNameChanged;

    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    /// <summary>
    /// Gets the command's icon.
    /// </summary>
    public System.Drawing.Icon Icon {
      get {
        // Loaded lazily from the command manager on first access and then cached. With no manager
        // attached, the getter stays null unless a value was assigned.
        if ((this.icon == null) && (commandManager != null)) {
            this.icon = commandManager.GetIcon(this);
        }
        return this.icon;
      }
      set {
        this.icon = value;
      }
    }

    /// <summary>
    /// Gets or sets the access right of the command.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.Description("The access right of the command.")]
    public String AccessRight {
      get {
        return accessRight;
      }
      set {
        accessRight = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public Syritia.Components.Command Command {
      get {
        // Asks the manager to connect every command of the component. That process is expected to
        // set this.command, and the property returns whatever is stored afterwards, possibly still
        // null.
        if ((command == null) && (commandManager != null)) {
            commandManager.ConnectCommandsOfComponent(componentName);
        }
        return this.command;
      }
      set {
        this.command = value;
        // Setting the command also hooks the dynamic-UI events. Assigning the same command twice
        // therefore adds the handlers twice.
        this.RegisterDynamicUICommand();
      }
    }

    [System.ComponentModel.Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public ISyritiaCommandManager CommandManager {
        get
        {
            return this.commandManager;
        }
        set
        {
            // Any manager that is not the internal CommandManager type is stored as null. This
            // disables lazy icon and command loading and skips the access checks.
            this.commandManager = value as Syritia.Internal.UIFramework.CommandManager;
        }
    }

    /// <summary>
    /// Gets the state of the command.
    /// </summary>
    public virtual Syritia.Components.CommandStates GetCommandState(System.String windowContext, Object activeWindowControl, params Object[] parameters) {
      // Access defaults to granted. It is checked only when a manager is attached, against
      // AccessRight if one is set, otherwise against SystemName. The first parameter, if any, is
      // passed along with the check.
      bool access = true;
      
      try
      {
          if (this.commandManager != null)
          {
            if (!String.IsNullOrEmpty(accessRight))
                access = commandManager.HasAccess(accessRight, ((parameters != null) && (parameters.Length > 0)) ? parameters[0] : null);
            else
                access = commandManager.HasAccess(this.systemName, ((parameters != null) && (parameters.Length > 0)) ? parameters[0] : null);
          }
      }
      catch (ArgumentException ae) {
          // Clears the access right after an ArgumentException, so later calls check against
          // SystemName instead. Access stays granted for this call.
          accessRight = "";
          Tracing.SyritiaUIFramework.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, ae.Message);
      }
      Syritia.Components.Command command = this.GetCommandForContext(windowContext);
      if (command == null)
          throw new SyritiaCommandNotInstalledException(String.Format(System.Globalization.CultureInfo.CurrentUICulture,
              "Cannot find the '{0}' command for the context '{1}'.", this.SystemName, windowContext));
      Syritia.Components.CommandStates state = command.GetCommandState(activeWindowControl, parameters);
      // Missing access only removes the Enabled flag. Other state flags, such as Checked, are
      // kept.
      if (!access)
      {
          state = state & ~Syritia.Components.CommandStates.Enabled;
      }
      return state;
    }

    public virtual void Execute(String windowContext, Object activeWindowControl, params Object[] parameters) {
        // Availability is not checked here. If the context does not match, command is null and the
        // call below throws NullReferenceException.
        Syritia.Components.Command command = this.GetCommandForContext(windowContext);
        // With no window context configured, the command always runs with a null context, even if
        // an active window control is supplied. Otherwise that control is required.
        if (String.IsNullOrEmpty(windowContexts[0]))
        {
            command.Execute(null, parameters);
        }
        else {
          if (activeWindowControl == null)
              throw new ArgumentNullException("activeWindowControl", "Parameter missing for " + this.ToString() + " command.");
          command.Execute(activeWindowControl, parameters);
        }
    }

    /// <summary>
    /// Sets the field directly instead of going through Command, but registers the dynamic-UI
    /// handlers in the same way.
    /// </summary>
    internal void AnnounceCommand(Syritia.Components.Command command)
    {
      this.command = command;
      this.RegisterDynamicUICommand();
    }

    /// <summary>
    /// Gets the implementation of the command.
    /// </summary>
    /// <param name="windowContext">The window context.</param>
    /// <returns></returns>
    public virtual Syritia.Components.Command GetCommandForContext(String windowContext) {
      if (this.IsAvailable(windowContext))
          return this.Command;
      return null;
    }

    /// <summary>
    /// Returns the command's system name.
    /// </summary>
    public override string ToString()
    {
      if (String.IsNullOrEmpty(SystemName))
        return base.ToString();
      return this.systemName;
    }

    /// <summary>
    /// Gets a value indicating whether this command is available.
    /// </summary>
    public virtual bool IsAvailable(String windowContext) {
      // The single empty entry matches every window context. Otherwise the match is exact and
      // case-sensitive.
      if (this.windowContexts.Length == 1 && String.IsNullOrEmpty(this.windowContexts[0]))
          return true;
      foreach (String window in this.windowContexts)
        if (windowContext == window)
          return true;
      return false;
    }

    /// <summary>
    /// Checks the DynamicUICommand and registers the event handlers.
    /// </summary>
    private void RegisterDynamicUICommand()
    {
      // Passes the effective derived names as the initial values, so the dynamic command starts
      // with the same strings the configuration shows. Its change events are then re-raised with
      // this CommandInfo as the sender.
      if (this.commandType == CommandType.DynamicUI)
      {
        DynamicUICommand dynamicUICommand = this.command as DynamicUICommand;
        if (dynamicUICommand == null)
        {
          throw new SyritiaCommandConfigurationException("The command has the 'CommandType.DynamicUI' but is not derived from the class 'Syritia.UIFramework.DynamicUICommand'!");
        }
        dynamicUICommand.Initialize(this.IconName, this.DisplayName, this.ToolTipText);
        dynamicUICommand.DisplayNameChanged += new EventHandler(this.command_DisplayNameChanged);
        dynamicUICommand.IconNameChanged += new EventHandler(this.command_IconNameChanged);
        dynamicUICommand.ToolTipTextChanged += new EventHandler(this.command_ToolTipTextChanged);
      }
    }

    /// <summary>
    /// Like the other ShouldSerialize methods, this writes the value only when it differs from its
    /// SystemName-derived default.
    /// </summary>
    internal bool ShouldSerializeDisplayName()
    {
      return this.DisplayName != this.systemName;
    }

    internal bool ShouldSerializeOriginalName()
    {
      return this.OriginalName != this.systemName;
    }

    internal bool ShouldSerializeToolTipText()
    {
      return this.ToolTipText != systemName + ".ToolTip";
    }

    public event EventHandler DisplayNameChanged;

    public event EventHandler ToolTipTextChanged;

    private void command_ToolTipTextChanged(object sender, EventArgs e)
    {
      if (ToolTipTextChanged != null)
        ToolTipTextChanged(this, EventArgs.Empty);
    }

    private void command_IconNameChanged(object sender, EventArgs e)
    {
      if (IconNameChanged != null)
        IconNameChanged(this, EventArgs.Empty);
    }

    private void command_DisplayNameChanged(object sender, EventArgs e)
    {
      if (DisplayNameChanged != null)
        DisplayNameChanged(this, EventArgs.Empty);
    }
  }

  /// <summary>
  /// The exception that is thrown when a command is not installed
  /// </summary>
  [Serializable]
  public sealed class SyritiaCommandNotInstalledException : SyritiaException
  {
    /// <summary>
    /// Constructor with a message and an inner exception.
    /// </summary>
    /// <param name="message">Message text</param>
    /// <param name="innerException">Inner exception</param>
    public SyritiaCommandNotInstalledException(
        String message,
        Exception innerException
      ) : base(message, innerException)
    { }

    /// <summary>
    /// Constructor with a message.
    /// </summary>
    /// <param name="message">Message text</param>
    public SyritiaCommandNotInstalledException(
        String message
      ) : base(message)
    { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public SyritiaCommandNotInstalledException() : base()
    {
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
    private SyritiaCommandNotInstalledException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context
      ) : base(info, context)
    {
    }
  }
}
