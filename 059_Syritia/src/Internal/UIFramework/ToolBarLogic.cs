namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Windows.Input;
    using System.Windows.Media;
    using Syritia.Components;
    using Syritia.UIFramework;

    /// <summary>
    /// Provides the logic behind the toolbar control.
    /// </summary>
    internal class ToolBarLogic
    {
        /// <summary>
        /// Both services are resolved lazily on first use and cached; a null result is not cached
        /// and is looked up again next time.
        /// </summary>
        private ICommandManager commandManager;
        private ICommonResourceService commonResourceService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarLogic"/> class.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="uiFramework">The Ui framework.</param>
        internal ToolBarLogic(IComponentFramework componentFramework, WpfUIFramework uiFramework)
        {
            // Both frameworks are required up front because every service lookup and command
            // registration goes through them.
            if (componentFramework == null)
            {
                throw new ArgumentNullException("componentFramework");
            }

            if (uiFramework == null)
            {
                throw new ArgumentNullException("uiFramework");
            }

            this.ComponentFramework = componentFramework;
            this.UIFramework = uiFramework;
        }

        /// <summary>
        /// Gets the ComponentFramework
        /// </summary>
        private IComponentFramework ComponentFramework { get; set; }

        /// <summary>
        /// Gets the WPF UI Framework.
        /// </summary>
        private WpfUIFramework UIFramework { get; set; }

        /// <summary>
        /// Gets the command manager
        /// </summary>
        private ICommandManager CommandManager
        {
            get
            {
                if (this.commandManager == null)
                {
                    this.commandManager = this.ComponentFramework.GetService<ICommandManager>();
                }

                return this.commandManager;
            }
        }

        /// <summary>
        /// Gets the common resource service
        /// </summary>
        private ICommonResourceService CommonResourceService
        {
            get
            {
                if (this.commonResourceService == null)
                {
                    this.commonResourceService = this.ComponentFramework.GetService<ICommonResourceService>();
                }

                return this.commonResourceService;
            }
        }

        /// <summary>
        /// Gets the command info based on the specified command name
        /// </summary>
        /// <param name="commandName">Name of the command</param>
        /// <returns>Command info</returns>
        internal CommandInfo GetCommandInfo(string commandName)
        {
            // A missing command manager surfaces as a service-not-found exception instead of a
            // null reference.
            if (this.CommandManager == null)
            {
                throw new ServiceNotFoundException(typeof(ICommandManager).FullName);
            }

            return this.CommandManager.GetCommandInfo(commandName);
        }

        /// <summary>
        /// Gets the common resource string.
        /// </summary>
        /// <param name="key">The key of the string.</param>
        /// <returns>A string from the common resource service.</returns>
        internal string GetCommonResourceString(string key)
        {
            if (this.CommonResourceService == null)
            {
                throw new ServiceNotFoundException(typeof(ICommonResourceService).FullName);
            }

            // The key is passed as its own fallback, so an unknown key yields the key text itself.
            return UIHelper.GetCommonResourceStringById(this.CommonResourceService, key, key);
        }

        /// <summary>
        /// Gets an image source text from an image uri.
        /// </summary>
        /// <param name="uri">The uri of the image.</param>
        /// <returns>An image source object.</returns>
        internal ImageSource GetImageSourceFromUri(Uri uri)
        {
            // The resource service is required here although the image is loaded through UIHelper
            // and not through the service.
            if (this.CommonResourceService == null)
            {
                throw new ServiceNotFoundException(typeof(ICommonResourceService).FullName);
            }

            return UIHelper.GetImage(uri);
        }

        /// <summary>
        /// Registers the routed command.
        /// </summary>
        /// <param name="commandInfo">The command info.</param>
        /// <returns>A routed command object reference.</returns>
        internal RoutedCommand RegisterRoutedCommand(CommandInfo commandInfo)
        {
            // No extra argument is supplied to the registration; unregistering the returned
            // command is the caller's responsibility.
            return this.UIFramework.RegisterRoutedCommand(commandInfo, null);
        }

        /// <summary>
        /// Unregisters the routed command.
        /// </summary>
        /// <param name="routedCommand">The routed command.</param>
        internal void UnregisterRoutedCommand(RoutedCommand routedCommand)
        {
            this.UIFramework.UnregisterRoutedCommand(routedCommand);
        }
    }
}
