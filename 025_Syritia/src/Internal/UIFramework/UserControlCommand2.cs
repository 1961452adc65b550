using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    /// <summary>
    /// Instances of this class present a way to share commands (ICommand) between view's UserControl and
    /// different ui parts of view (menube, toolbars, context menus, ...). 
    /// </summary>
    public abstract class UserControlCommand2
    {
        /// <summary>
        /// Creates instance of UserControlCommand class.
        /// </summary>
        protected UserControlCommand2()
        {
        }

        /// <summary>
        /// Gets UserControl which provides commands.
        /// </summary>
        public abstract object UserControl { get; }
    }
}
