namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Components;
    using Syritia.UIFramework;

    /// <summary>
    /// The <see cref="ICommandManager"/> of the UI framework: it holds the commands that the configuration
    /// lists (section "Syritia.UIFramework.Commands") by system name, connects each to the command object
    /// of its component on first use, and checks the access rights of the current user.
    /// </summary>
    public class CommandManager : ICommandManager
    {
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly IAuthorizationService authorizationService;
        private readonly Dictionary<string, CommandInfo> commands = new Dictionary<string, CommandInfo>();

        public CommandManager(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.componentFramework = serviceProvider.GetService(typeof(ISyritiaComponentFramework)) as ISyritiaComponentFramework;
            this.authorizationService = serviceProvider.GetService(typeof(IAuthorizationService)) as IAuthorizationService;
            ISyritiaConfigurationService configurationService = serviceProvider.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            if (configurationService != null)
            {
                this.CollectCommands(configurationService.ReadConfiguration("Syritia.UIFramework.Commands") as CommandInfo[]);
            }
        }

        /// <summary>Adds the commands; a system name that is already there keeps its first command.</summary>
        internal void CollectCommands(CommandInfo[] commandInfos)
        {
            if (commandInfos == null)
            {
                return;
            }

            foreach (CommandInfo commandInfo in commandInfos)
            {
                string key = commandInfo.SystemName.ToUpperInvariant();
                if (!this.commands.ContainsKey(key))
                {
                    commandInfo.commandManager = this;
                    this.commands.Add(key, commandInfo);
                }
            }
        }

        public IEnumerable CommandInfos
        {
            get { return this.commands.Values; }
        }

        public CommandInfo GetCommandInfo(string commandName)
        {
            if (commandName == null)
            {
                throw new ArgumentNullException("commandName");
            }

            CommandInfo commandInfo;
            this.commands.TryGetValue(commandName.ToUpperInvariant(), out commandInfo);
            return commandInfo;
        }

        public bool Contains(string commandName)
        {
            if (commandName == null)
            {
                throw new ArgumentNullException("commandName");
            }

            return this.commands.ContainsKey(commandName.ToUpperInvariant());
        }

        /// <summary>Tells whether the current user holds the access right; without an authorization service every right is held.</summary>
        public bool HasAccess(string accessRight, object context)
        {
            return this.authorizationService == null || this.authorizationService.HasRight(accessRight, context);
        }

        /// <summary>
        /// Connects the configured commands of a component to the command objects that the component offers,
        /// matched by original name.
        /// </summary>
        internal void ConnectCommandsOfComponent(string componentName)
        {
            if (this.componentFramework == null)
            {
                return;
            }

            ISyritiaCommandProvider commandProvider = this.componentFramework.GetComponent(componentName) as ISyritiaCommandProvider;
            if (commandProvider == null)
            {
                throw new GeneralSyritiaException("Cannot access commands of '" + componentName + "' because it does not implement ISyritiaCommandProvider.");
            }

            IEnumerable componentCommands = commandProvider.Commands;
            if (componentCommands == null)
            {
                throw new GeneralSyritiaException("Cannot access commands of '" + componentName + "' because the 'Commands' property is null.");
            }

            List<CommandInfo> commandInfosOfComponent = this.commands.Values.Where(info => info.ComponentName == componentName).ToList();
            foreach (Command command in componentCommands)
            {
                foreach (CommandInfo commandInfo in commandInfosOfComponent.Where(info => info.OriginalName == command.OriginalName))
                {
                    commandInfo.AnnounceCommand(command);
                }
            }
        }
    }
}
