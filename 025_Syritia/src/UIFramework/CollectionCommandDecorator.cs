using System;
using System.Collections;

namespace Syritia.UIFramework {

  /// <summary>
  /// Base class for decorators of a <see cref="Syritia.UIFramework.CollectionCommand"/>.
  /// </summary>
  public abstract class CollectionCommandDecorator : CollectionCommand, Syritia.Components.ICommandDecorator
  {
    private String systemName;
    private CollectionCommand command;

    /// <summary>
    /// Creates a new instance of this command.
    /// </summary>
    /// <returns></returns>
    public abstract Syritia.Components.ICommandDecorator Clone();

    protected CollectionCommandDecorator() { }

    public string SystemName {
      get {
        return systemName;
      }
      set {
        systemName = value;
      }
    }

    public Syritia.Components.Command Command
    {
      get {
        return command;
      }
      set {
        // Anything that is not a CollectionCommand is stored as null, yet it is still dereferenced
        // when the value is non-null. A non-null non-collection command therefore throws.
        command = value as CollectionCommand;
        if (value != null)
          OriginalName = command.OriginalName;
      }
    }

    /// <summary>
    /// Gets the command state of the underlying command.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="parameters">The parameters.</param>
    /// <returns></returns>
    public override Syritia.Components.CommandStates GetCommandState(Object context, params Object[] parameters) {
      return command.GetCommandState(context, parameters);
    }

    /// <summary>
    /// Executes the underlying command.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="parameters">The parameters.</param>
    protected override void OnExecute(Object context, params Object[] parameters)
    {
      command.Execute(context, parameters);
    }

    /// <summary>
    /// Gets the sub command infos of the underlying command.
    /// </summary>
    public override IList SubCommandInfos {
      get {
        return command.SubCommandInfos;
      }
    }
  }
}
