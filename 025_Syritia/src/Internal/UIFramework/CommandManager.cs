/*
 * Registers the commands read from configuration and resolves them at run time. Lookups ignore
 * case because every key is the upper-cased system name. The constructor pulls the services from
 * the provider and then fills the command tables and the decorator map from configuration. Entries
 * that share a system name are merged into one SharedCommandInfo, which picks an entry per window
 * context. ConnectCommandsOfComponent later matches a component's live Command objects to the
 * registered infos by original name, wraps each in its configured decorator chain and announces
 * it. GetCommandState and Execute look a command up by name and pick the command for the given
 * context; GetCommandState also applies the access check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;

using Syritia.Components;
using Syritia.Internal.UIFramework;
using Syritia.UIFramework;
using static Syritia.UIFramework.Tracing;
using System.Diagnostics;

namespace Syritia.Internal.UIFramework
{
    /// <summary>
    /// Collects and manages all registered commands in a SyritiaComponentFramework<br />
    /// This class implements the <see cref="ISyritiaCommandManager"/>.    
    /// </summary>
    public class CommandManager : ISyritiaCommandManager, ISyritiaCommandManagerDecoratorSupport
	{
        /// <summary>
        /// These services stay null when the provider is null or does not supply them. HasAccess
        /// tolerates a missing authorization service, but GetIcon uses the resource service without
        /// a null check.
        /// </summary>
        private ISyritiaConfigurationService       configurationService;
        private ICommonResourceService2        commonResourceService;
        private ISyritiaComponentFramework         componentFramework;
        private IAuthorizationService          authorizationService;



        #region Constructors

		/// <summary>
		/// A null provider leaves every service null and every table empty, so every name lookup
		/// then fails with SyritiaCommandNotInstalledException.
		/// </summary>
		public CommandManager(IServiceProvider serviceProvider)
		{
			if ( serviceProvider != null )
			{
				componentFramework       = serviceProvider.GetService(typeof(ISyritiaComponentFramework))       as ISyritiaComponentFramework;
				configurationService     = serviceProvider.GetService(typeof(ISyritiaConfigurationService))     as ISyritiaConfigurationService;
				commonResourceService    = serviceProvider.GetService(typeof(ICommonResourceService2))      as ICommonResourceService2;
                authorizationService     = serviceProvider.GetService(typeof(IAuthorizationService))        as IAuthorizationService;

                // Both readings are cast with "as", so a missing entry or one of another type
                // arrives as null, and each collect method then returns without changing anything.
                if ( configurationService != null )
				{
                    CollectCommand          (configurationService.ReadConfiguration("Syritia.UIFramework.Commands")          as CommandInfo[]);
                    CollectCommandDecorators(configurationService.ReadConfiguration("Syritia.UIFramework.CommandDecorators") as CommandDecoratorConfiguration[]);
				}
			}
		}
        #endregion Constructors



        #region Public

		/// <summary>
		/// A non-null array replaces all registered commands, because both tables are cleared
		/// first; null keeps the current contents. Each info gets a back-reference to this manager
		/// before it is stored.
		/// </summary>
		internal void CollectCommand(CommandInfo[] cmdInfos)
		{
			if ( cmdInfos != null )
			{
				commands.Clear();
				componentsWithCommands.Clear();

				foreach ( CommandInfo cmdInfo in cmdInfos )
				{
                    cmdInfo.commandManager = this;

					// Available?
					CommandInfo sharedCommandInfo = commands[cmdInfo.SystemName.ToUpperInvariant()] as CommandInfo;
					// A hit means the upper-cased name is already taken. For example, "Save" and
					// later "SAVE" share the key "SAVE". The first info is wrapped in a
					// SharedCommandInfo once and replaces the map entry, and every later duplicate
					// is added to that wrapper.
					if ( sharedCommandInfo != null )
					{
						SharedCommandInfo collection = sharedCommandInfo as SharedCommandInfo;
						if ( collection == null )
						{
							collection = new SharedCommandInfo(sharedCommandInfo);
							commands[cmdInfo.SystemName.ToUpperInvariant()] = collection;
						}

						Hashtable origCommandsOfComponent = componentsWithCommands[cmdInfo.ComponentName] as Hashtable;
						if ( origCommandsOfComponent == null )
						{
							origCommandsOfComponent = new Hashtable(10);
							componentsWithCommands[cmdInfo.ComponentName] = origCommandsOfComponent;
						}
						// Within one component the first info registered for an original name is
						// kept, so ConnectCommandsOfComponent connects only that one. Later infos
						// with the same name reach the shared collection only.
						if ( origCommandsOfComponent[cmdInfo.OriginalName] == null )
						{
							origCommandsOfComponent[cmdInfo.OriginalName] = cmdInfo;
						}

						collection.Add(cmdInfo);
					}
					else
					// Not available
					{
						// The key was just found absent, so this Add cannot hit a duplicate.
						commands.Add(cmdInfo.SystemName.ToUpperInvariant(), cmdInfo);

						Hashtable origCommandsOfComponent = componentsWithCommands[cmdInfo.ComponentName] as Hashtable;
						if ( origCommandsOfComponent == null )
						{
							origCommandsOfComponent = new Hashtable(10);
							componentsWithCommands[cmdInfo.ComponentName] = origCommandsOfComponent;
						}

						// Hashtable.Add throws ArgumentException if this component already holds
						// the same OriginalName under a different system name.
						origCommandsOfComponent.Add(cmdInfo.OriginalName, cmdInfo);
					}
				}
			}
		}

        /// <summary>
        /// Returns all registered command infos
        /// </summary>
		public IEnumerable CommandInfos
		{
			// Yields one value per distinct upper-cased name; a merged name appears as its single
			// SharedCommandInfo, not as its separate entries.
			get { return commands.Values; }
		}

        /// <summary>
        /// Returns the command info for the given command
        /// </summary>
		public CommandInfo GetCommandInfo(string commandName)
		{
            // An empty string passes this check and is looked up like any other name. An unknown
            // name throws instead of returning null.
            if ( commandName == null )
            {
                throw new ArgumentNullException("commandName");
            }

            CommandInfo command = commands[commandName.ToUpperInvariant()] as CommandInfo;

			if ( command == null )
			{
				throw new SyritiaCommandNotInstalledException(String.Format(CultureInfo.CurrentUICulture, "Command '{0}' not found!",commandName));
			}

			return command;
		}

        /// <summary>
        /// Indicates that the given command exists anc can be used
        /// </summary>
		public bool Contains(string commandName)
		{
            if ( commandName == null )
            {
                throw new ArgumentNullException("commandName");
            }

            // Unlike the other lookups, this one reports an unknown name with false and never
            // throws for it.
            return commands.Contains(commandName.ToUpperInvariant());
		}

        /// <summary>
        /// Gets the command state of the command
        /// </summary>
		public CommandStates GetCommandState(string commandName, string windowContext, object activeWindowControl, params object[] parameters)
		{
            // Unlike GetCommandInfo, this method also rejects an empty name.
            if ( string.IsNullOrEmpty(commandName) )
            {
                throw new ArgumentNullException("commandName");
            }

            CommandInfo command = commands[commandName.ToUpperInvariant()] as CommandInfo;

			if ( command == null )
			{
				throw new SyritiaCommandNotInstalledException(String.Format(CultureInfo.CurrentUICulture, "Command '{0}' not found!",commandName));
			}

            bool hasAccess = true;

            // The right checked is AccessRight when one is set, otherwise the system name. The
            // first parameter, if any, is passed as the context. An ArgumentException from the
            // check denies access and clears AccessRight, so later calls check the system name
            // instead.
            try
            {
                if (!string.IsNullOrEmpty(command.AccessRight))
                {
                    hasAccess = this.HasAccess(command.AccessRight, (parameters == null) || (parameters.Length == 0) ? null : parameters[0]);
                }
                else
                {
                    hasAccess = this.HasAccess(command.SystemName, (parameters == null) || (parameters.Length == 0) ? null : parameters[0]);
                }
            }
            catch(ArgumentException e)
            {
                command.AccessRight = "";
                hasAccess = false;
                SyritiaUIFramework.TraceEvent(TraceEventType.Error, 0, e.Message);
            }

			// A SharedCommandInfo picks the entry for this exact context, falls back to the global
			// entry, and throws if it finds neither. A null result throws here.
			Command commandForContext = command.GetCommandForContext(windowContext);

			if ( commandForContext == null )
			{
				throw new SyritiaCommandNotInstalledException(String.Format(CultureInfo.CurrentUICulture, "Cannot find the '{0}' command for the context '{1}'.",command.SystemName,windowContext));
			}

			System.Diagnostics.Debug.Assert(command.SystemName == commandForContext.OriginalName, "CommandInitializer: command with name " + command.SystemName + " not registered as queried command name?");

			// Denied access clears only the Enabled flag, so every other flag the command reports
			// is kept.
			CommandStates state = commandForContext.GetCommandState(activeWindowControl, parameters);

            if (!hasAccess)
            {
                state &= ~CommandStates.Enabled;
            }

            return state;
		}

        /// <summary>
        /// Executes a command with the given name ( command.Name )
        /// </summary>
        /// <param name="commandName">Name of command to execute</param>
        /// <param name="windowContext">Context of command</param>
        /// <param name="activeWindowControl">Additional parameter that is sent to the command when executed</param>
        /// <param name="parameters">Parameters for command execution</param>
        public void Execute(string commandName, string windowContext, object activeWindowControl, params object[] parameters)
		{
            // Unlike GetCommandState, this method makes no access check before running the
            // command.
            if ( string.IsNullOrEmpty(commandName) )
            {
                throw new ArgumentNullException("commandName");
            }

            CommandInfo command = commands[commandName.ToUpperInvariant()] as CommandInfo;

			if ( command == null )
			{
				throw new SyritiaCommandNotInstalledException(String.Format(CultureInfo.CurrentUICulture, "Command '{0}' not found!",commandName));
			}

			// Debug.Assert runs only in debug builds; release builds skip the name comparison.
			Command cmdForCtx = command.GetCommandForContext(windowContext);
			System.Diagnostics.Debug.Assert(command.SystemName == cmdForCtx.OriginalName, "CommandInitializer: command with name " + command.SystemName + " not registered as queried command name?");

			// A command with no window contexts (a null or empty string) runs with a null control,
			// and any activeWindowControl passed in is ignored. Context-bound commands require a
			// control.
			if ( command.WindowContexts == null || command.WindowContexts.Length == 0 )
			{
				cmdForCtx.Execute(null, parameters);
				return;
			}
            
            if ( activeWindowControl == null )
            {
                throw new ArgumentNullException("activeWindowControl", "Parameter missing for " + ToString() + " command.");
            }

            cmdForCtx.Execute(activeWindowControl,parameters);
		}
        #endregion Public



        #region Internal

        /// <summary>
        /// Looks up the icon by the info's IconName in the current UI culture.
        /// </summary>
        internal Icon GetIcon(CommandInfo commandInfo)
        {
            return commonResourceService.GetIcon(commandInfo.IconName, CultureInfo.CurrentUICulture);
        }
        #endregion internal


        #region ISyritiaCommandAccessRightsManager Member

        /// <summary>
        /// Prüft die Berechtigungen des aktuellen Benutzers für den angeforderten Zugriff
        /// </summary>
        /// <param name="accessRight">Zugriffsbezeichnung.</param>
        /// <param name="context">Optionale Komponente, die den Zugriff verwendet. Kann genutzt werden, um die Art der Zugriffsabfrage zu ändern.</param>
        /// <returns>Ob Einsprungspunkt verwendet werden darf</returns>
        public bool HasAccess(string accessRight, object context)
        {
            //authorizationService kann null sein
            return ((authorizationService == null) || authorizationService.HasRight(accessRight, context));
        }

        #endregion


        #region Internal Methods

        /// <summary>
        /// Only non-decorator commands are matched, by OriginalName, against the infos registered
        /// for this component; commands with no registered info are skipped. The component is
        /// queried before the table check, so a component without a command provider throws even
        /// when nothing is registered for it.
        /// </summary>
        internal void ConnectCommandsOfComponent(string componentName)
		{
			IEnumerable<Command> commands = GetCommandsFromComponent(componentName);

			Hashtable origCommandsOfComponent = componentsWithCommands[componentName] as Hashtable;
			if ( origCommandsOfComponent != null )
			{
				foreach ( Command command in commands )
				{
					CommandInfo commandInfo = (CommandInfo)origCommandsOfComponent[command.OriginalName];
					if ( commandInfo != null )
					{
						ConnectCommand(commandInfo,command);
					}
				}
			}
		}
        #endregion Internal Methods



        #region Private Methods

		/// <summary>
		/// Registers every decorator among the component's commands under the key
		/// "SystemName,ComponentName". GetCommandDecorator calls this lazily the first time it
		/// needs a decorator from that component.
		/// </summary>
		private void LoadCommandDecoratorsFromComponent(string componentName)
        {
            ISyritiaCommandProvider commandProvider = componentFramework.GetComponent(componentName) as ISyritiaCommandProvider;
            if ( commandProvider == null )
            {
                throw new GeneralSyritiaException("Cannot access commands of '" + componentName + "' because it does not implement ISyritiaCommandProvider.");
            }

            System.Collections.IEnumerable providedCommands = commandProvider.Commands;
            if ( providedCommands == null )
            {
                throw new GeneralSyritiaException("Cannot access commands of '" + componentName + "' because the 'Commands' property is null.");
            }

            foreach ( Command command in providedCommands )
            {
                ICommandDecorator commandDecorator = command as ICommandDecorator;
                if (commandDecorator != null)
                {
                    commandDecoratorDictionary.Add(GetFullQualifiedName(commandDecorator.SystemName, componentName), commandDecorator);
                }
            }
        }

        /// <summary>
        /// Decorators are filtered out here so that they are never connected as ordinary commands.
        /// The result is a new collection, independent of the provider's enumerable.
        /// </summary>
        private IEnumerable<Command> GetCommandsFromComponent(string componentName)
        {
            ISyritiaCommandProvider commandProvider = componentFramework.GetComponent(componentName) as ISyritiaCommandProvider;
            if ( commandProvider == null )
            {
                throw new GeneralSyritiaException("Cannot access commands of '" + componentName + "' because it does not implement ISyritiaCommandProvider.");
            }

            IEnumerable providedCommands = commandProvider.Commands;
            if ( providedCommands == null )
            {
                throw new GeneralSyritiaException("Cannot access commands of '" + componentName + "' because the 'Commands' property is null.");
            }

            Collection<Command> commands = new Collection<Command>();
            foreach ( Command command in providedCommands )
            {
                if (!(command is ICommandDecorator))
                {
                    commands.Add(command);
                }
            }

            return commands;
        }

        /// <summary>
        /// Each configured decorator wraps the result of the one before it, so the last one
        /// configured is the outermost. For example, with D1 and then D2 configured for
        /// "Save,Editor", D1 wraps the command, D2 wraps D1, and D2 is what gets announced.
        /// </summary>
        private void ConnectCommand(CommandInfo commandInfo, Command command)
        {
            string key = GetFullQualifiedName(commandInfo.SystemName, commandInfo.ComponentName);

            Command decoratedCommand = command;

            if (commandToDecoratorsMap.ContainsKey(key))
            {
                foreach (CommandDecoratorConfiguration decoratorConfig in commandToDecoratorsMap[key])
                {
                    ICommandDecorator commandDecorator = GetCommandDecorator(decoratorConfig);

                    if (commandDecorator != null)
                    {
                        commandDecorator.Command = decoratedCommand;
                        decoratedCommand = commandDecorator as Command;
                    }
                }
            }

            commandInfo.AnnounceCommand(decoratedCommand);
        }

        /// <summary>
        /// Returns a clone because the caller sets Command on it, so one registered decorator can
        /// wrap several commands independently. A key still missing after loading the component is
        /// reported as a configuration error that wraps the KeyNotFoundException.
        /// </summary>
        private ICommandDecorator GetCommandDecorator(CommandDecoratorConfiguration commandDecoratorConfiguration)
        {
            string key = GetFullQualifiedName(commandDecoratorConfiguration.DecoratorSystemName, commandDecoratorConfiguration.DecoratorComponentName);

            if (!commandDecoratorDictionary.ContainsKey(key))
            {
                LoadCommandDecoratorsFromComponent(commandDecoratorConfiguration.DecoratorComponentName);
            }

            ICommandDecorator commandDecorator = null;
            try
            {
                commandDecorator = commandDecoratorDictionary[key];
                commandDecorator = commandDecorator.Clone();
            }
            catch (KeyNotFoundException ex)
            {
                throw new GeneralSyritiaException(string.Format("Error in configuration of CommandDecorators: CommandDecorator " +
                                                            "with SystemName '{0} not found in component '{1}'", commandDecoratorConfiguration.DecoratorSystemName,
                                                            commandDecoratorConfiguration.DecoratorComponentName), ex);
            }

            return commandDecorator;
        }

        /// <summary>
        /// Groups the configurations under the key of the command they decorate, keeping
        /// configuration order, which becomes the wrapping order. Unlike CollectCommand, this map
        /// is never cleared, so a second call appends.
        /// </summary>
        private void CollectCommandDecorators(CommandDecoratorConfiguration[] commandDecoratorConfigurations)
        {
            if (commandDecoratorConfigurations == null) return;

            foreach (CommandDecoratorConfiguration configuration in commandDecoratorConfigurations)
            {
                string key = GetFullQualifiedName(configuration.CommandSystemName, configuration.CommandComponentName);

                if (!commandToDecoratorsMap.ContainsKey(key))
                {
                    commandToDecoratorsMap.Add(key, new Collection<CommandDecoratorConfiguration>());
                }

                commandToDecoratorsMap[key].Add(configuration);
            }
        }

        /// <summary>
        /// For example, "Save" and "Editor" give "Save,Editor". These keys are case-sensitive,
        /// unlike the upper-cased command table.
        /// </summary>
        private static string GetFullQualifiedName(string systemName, string componentName)
        {
            return systemName + "," + componentName;
        }
        #endregion private methodes



        #region Private fields

        /// <summary>
        /// Maps each upper-cased system name to its CommandInfo, or to the SharedCommandInfo that
        /// merges its duplicates.
        /// </summary>
        private Hashtable                                                   commands                 = new Hashtable(200);
        /// <summary>
        /// Maps a component name to a Hashtable of OriginalName to CommandInfo;
        /// ConnectCommandsOfComponent uses it to match live commands.
        /// </summary>
        private Hashtable                                                   componentsWithCommands   = new Hashtable(200);
        /// <summary>
        /// Maps a command key to its decorator configurations in configuration order.
        /// </summary>
        private Dictionary<string, Collection<CommandDecoratorConfiguration>> commandToDecoratorsMap = new Dictionary<string, Collection<CommandDecoratorConfiguration>>();
        /// <summary>
        /// Filled lazily, one component at a time, by LoadCommandDecoratorsFromComponent.
        /// </summary>
        private Dictionary<string, ICommandDecorator>                    commandDecoratorDictionary        = new Dictionary<string, ICommandDecorator>(); // Full qualified name is key

        #endregion Private fileds


        #region ISyritiaCommandManagerDecoratorSupport Member

        /// <summary>
        /// Decorates a command
        /// </summary>
        /// <param name="commandInfo">commandInfo</param>
        public void DecorateCommand(CommandInfo commandInfo)
        {
            // Only names containing '@' get decorators. Other names return without announcing
            // anything, and a warning is traced unless DisplayName is "-".
            if (commandInfo == null)
            {
                throw new ArgumentNullException("commandInfo");
            }

            // Only commmands with @ will be called
            if (!commandInfo.SystemName.Contains("@"))
            {
                if (commandInfo.DisplayName != "-")
                {
                    string error = String.Format("The collection subcommand '{0}' does not contain a '@' delimiter.", commandInfo.SystemName);
                    SyritiaUIFramework.TraceEvent(TraceEventType.Warning, 0, error);
                }
                return;
            }

            // key format
            // *@MyCommandDecorator,MyComponentname
            int lastIndexOfAt = commandInfo.SystemName.LastIndexOf('@');
            // The key is "*" plus the text from the last '@' onward. For example, "Open@Recent" in
            // component "Files" gives "*@Recent,Files". Decorators configured for that key wrap
            // the command's current Command in configuration order.
            string key = GetFullQualifiedName("*" + commandInfo.SystemName.Substring(lastIndexOfAt), commandInfo.ComponentName);
            Command decoratedCommand = commandInfo.Command;

            if (commandToDecoratorsMap.ContainsKey(key))
            {
                foreach (CommandDecoratorConfiguration decoratorConfig in commandToDecoratorsMap[key])
                {
                    ICommandDecorator commandDecorator = GetCommandDecorator(decoratorConfig);

                    if (commandDecorator != null)
                    {
                        commandDecorator.Command = decoratedCommand;
                        decoratedCommand = commandDecorator as Command;
                    }
                }
            }

            commandInfo.AnnounceCommand(decoratedCommand);
        }
        #endregion
    }
}
