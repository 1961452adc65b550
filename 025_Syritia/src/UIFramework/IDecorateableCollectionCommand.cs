using System;
using System.Collections.ObjectModel;
using System.Collections;

namespace Syritia.UIFramework {

  /// <summary>
  /// This is the preferred base class for <see cref="Syritia.UIFramework.CollectionCommand"/> 
  /// classes 
  /// The implementation returned by <see cref="Syritia.UIFramework.CollectionCommand.SubCommandInfos"/>
  /// supports decoratable sub commands.
  /// </summary>
  public abstract class DecorateableCollectionCommand : CollectionCommand
  {
    //decorateable sub command info collection
    class SubCommandInfoCollection : Collection<CommandInfo>
    {
      private readonly ISyritiaCommandManagerDecoratorSupport commandManager;

      public SubCommandInfoCollection(ISyritiaCommandManagerDecoratorSupport commandManager)
      {
        this.commandManager = commandManager;
      }

      protected override void InsertItem(int index, CommandInfo item)
      {
        // Inserting goes through InsertItem for both Add and Insert, so every route is decorated.
        // Without the decorator service, items are stored unchanged.
        if (commandManager != null)
        {
          commandManager.DecorateCommand(item);
        }
        base.InsertItem(index, item);
      }
    }

    readonly SubCommandInfoCollection subCommandInfos;

    /// <summary>
    /// Standrad constructor.
    /// </summary>
    /// <param name="serviceProvider"></param>
    protected DecorateableCollectionCommand(IServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
        throw new ArgumentNullException("serviceProvider");

      // The service may be absent, in which case GetService returns null and decoration is
      // skipped. A service of another type would make the cast throw.
      ISyritiaCommandManagerDecoratorSupport commandManager = (ISyritiaCommandManagerDecoratorSupport)serviceProvider.GetService(typeof(ISyritiaCommandManagerDecoratorSupport));
      subCommandInfos = new SubCommandInfoCollection(commandManager);
    }

    /// <summary>
    /// Returns the <see cref="Syritia.UIFramework.CommandInfo"/> list.
    /// </summary>
    public override IList SubCommandInfos
    {
      get
      {
        return subCommandInfos;
      }
    }
  }
}
