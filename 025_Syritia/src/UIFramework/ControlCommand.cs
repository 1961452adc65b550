namespace Syritia.UIFramework {
  using System;
  using System.Reflection;
  using Syritia.Components;

  /// <summary>
  /// <see cref="Syritia.UIFramework.ControlCommand"/> is implemented for controls.
  /// It is used by various implementations of <see cref="Syritia.UIFramework.ContainerCommand"/>.
  /// </summary>
  public class ControlCommand : Command
  {
    /// <summary>
    /// Constructor accepting four parameters
    /// </summary>
    /// <param name="originalName">Original name of the command within the underlying view.</param>
    /// <param name="executeMethod">Name of the execute method within the underlying view.</param>
    /// <param name="enabledProperty">Name of the enabled property within the underlying view</param>
    /// <param name="checkedProperty">Name of the checked property within the underlying view.</param>
    public ControlCommand(String originalName, String executeMethod, String enabledProperty, String checkedProperty)
    {
      this.OriginalName = originalName;
      this.executeMethod = executeMethod;
      this.enabledProperty = enabledProperty;
      this.checkedProperty = checkedProperty;
    }
    /// <summary>
    /// Constructor accepting three parameters
    /// </summary>
    /// <param name="originalName">Original name of the command within the underlying view.</param>
    /// <param name="executeMethod">Name of the execute method within the underlying view.</param>
    /// <param name="enabledProperty">Name of the enabled property within the underlying view</param>
    public ControlCommand(String originalName, String executeMethod, String enabledProperty)
    {
      this.OriginalName = originalName;
      this.executeMethod = executeMethod;
      this.enabledProperty = enabledProperty;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="originalName">Original name of the command within the underlying view.</param>
    /// <param name="executeMethod">Name of the execute method within the underlying view.</param>
    public ControlCommand(String originalName, String executeMethod)
    {
      this.OriginalName = originalName;
      this.executeMethod = executeMethod;
    }

    /// <summary>
    /// Gets the state of the command.
    /// </summary>
    public override Syritia.Components.CommandStates GetCommandState(Object context, params Object[] parameters)
    {
      // Returns Enabled and Checked only from the named boolean properties on the context. A
      // property that is missing or unresolved counts as false.
      Syritia.Components.CommandStates result = 0;

      // With neither property name given, the base implementation decides the state.
      if ((enabledProperty == null) && (checkedProperty == null))
        return base.GetCommandState(context, parameters);  // call the default implementation

      bool enabled = false;
      // The PropertyInfo is resolved once from the first non-null context and then cached. Later
      // contexts are assumed to share that type. The value must be a bool or the cast throws.
      if ((this.enabledProperty != null) && (this.piEnabled == null) && context != null)
        this.piEnabled = context.GetType().GetProperty(this.enabledProperty);
      if (this.piEnabled != null)
        enabled = (bool)this.piEnabled.GetValue(context, new Object[] { });
      if (enabled)
        result = result | Syritia.Components.CommandStates.Enabled;

      bool isChecked = false;
      if ((checkedProperty != null) && (this.piChecked == null) && context != null)
        this.piChecked = context.GetType().GetProperty(this.checkedProperty);
      if (this.piChecked != null)
        isChecked = (bool)this.piChecked.GetValue(context, new Object[] { });
      if (isChecked)
        result = result | Syritia.Components.CommandStates.Checked;

      return result;
    }

    /// <summary>
    /// Executes the command.
    /// </summary>
    protected override void OnExecute(Object context, params Object[] parameters)
    {
      // The parameterless execute method is cached from the first non-null context in the same
      // way. If it is not found, execution silently does nothing, and the parameters are never
      // passed on.
      if ((this.miExecute == null) && (context != null))
        this.miExecute = context.GetType().GetMethod(this.executeMethod, Type.EmptyTypes);
      if (this.miExecute != null)
        this.miExecute.Invoke(context, new Object[] { });
    }

    private String executeMethod;
    private String enabledProperty;
    private String checkedProperty;

    private PropertyInfo piEnabled;
    private PropertyInfo piChecked;

    private MethodInfo miExecute;
  }
}
