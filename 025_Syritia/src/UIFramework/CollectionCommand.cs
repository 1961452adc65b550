using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>Provides base functionality of grouped commands as shown in a particular context menu.</summary>
    /// <remarks>
    /// Commands derived from <see cref="CollectionCommand"/> can be displayed in context menus as well
    /// as in toolbars.
    /// </remarks>
    public abstract class CollectionCommand : Command
    {
        /// <summary>Default ctor.</summary>
        protected CollectionCommand()
        {
        }

        /// <summary>Returns the list of commands.</summary>
        /// <remarks>
        /// Derived command classes must overwrite this property and provide the list
        /// of <see cref="SyritiaCommandConfiguration"/> objects.
        /// </remarks>
        public abstract System.Collections.IList SubCommandInfos{get;}
    }
}
