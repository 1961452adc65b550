namespace Syritia.UIFramework
{
  using System;
  using System.ComponentModel;

  using Syritia.Components;

  /// <summary>
  /// <see cref="Syritia.UIFramework.DynamicUICommand"/> is the abstract base class for commands that
  /// support change of icon, display name or tool tip text.
  /// </summary>
  public abstract class DynamicUICommand : Syritia.Components.Command
  {
    /// <summary>
    /// If set to the string value of the command's icon name this event is raised.
    /// </summary>
    public event EventHandler IconNameChanged;

    /// <summary>
    /// Null until Initialize or the setter assigns a value.
    /// </summary>
    private String iconName;

    /// <summary>
    /// Name of the icon (or empty string).
    /// </summary>
    public String IconName
    {
      get
      {
        return iconName;
      }
      set
      {
        // The event fires only on a real change. Setting an equal string raises nothing.
        if (value != iconName)
        {
          iconName = value;
          if (IconNameChanged != null)
            IconNameChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// If set to the string value of the command's small image URI this event is raised.
    /// </summary>
    public event EventHandler SmallImageUriChanged;

    private String smallImageUriPath;

    /// <summary>
    /// Name of the icon URI (or empty string).
    /// </summary>
    public String SmallImageUri
    {
      get
      {
        return smallImageUriPath;
      }
      set
      {
        if (value != smallImageUriPath)
        {
          smallImageUriPath = value;
          if (SmallImageUriChanged != null)
            SmallImageUriChanged(this, EventArgs.Empty);
        }
      }
    }


    /// <summary>
    /// If set to the string value of the command's display name this event is raised.
    /// </summary>
    public event EventHandler DisplayNameChanged;

    private String displayName;

    /// <summary>
    /// Display name (or empty string).
    /// </summary>
    public String DisplayName
    {
      get
      {
        return displayName;
      }
      set
      {
        if (value != displayName)
        {
          displayName = value;
          if (DisplayNameChanged != null)
            DisplayNameChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// If set to the string value of the command's tool tip text this event is raised.
    /// </summary>
    public event EventHandler ToolTipTextChanged;

    private String toolTipText;

    /// <summary>
    /// Tool tip text (or empty string).
    /// </summary>
    public String ToolTipText
    {
      get
      {
        return toolTipText;
      }
      set
      {
        if (value != toolTipText)
        {
          toolTipText = value;
          if (ToolTipTextChanged != null)
            ToolTipTextChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Initializes the command.
    /// </summary>
    /// <param name="iconName"></param>
    /// <param name="displayName"></param>
    /// <param name="toolTipText"></param>
    public void Initialize(string iconName, string displayName, string toolTipText)
    {
      // Writes the fields directly, so no change events are raised during initialization.
      this.iconName = iconName;
      this.displayName = displayName;
      this.toolTipText = toolTipText;
    }

    /// <summary>
    /// Like the other overload, it also sets the small image URI without raising events.
    /// </summary>
    public void Initialize(string iconName, string smallImageUri, string displayName, string toolTipText)
    {
      this.iconName = iconName;
      this.smallImageUriPath = smallImageUri;
      this.displayName = displayName;
      this.toolTipText = toolTipText;
    }
  }
}
