using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    /// <summary>
    /// Internal derivation of CommandInfo class. If a command with the same name is registered multiple times. 
    /// Internally a collection object with this derived class is created to collect all relevant information.
    /// </summary>
    internal class SharedCommandInfo : CommandInfo
    {
        /// <summary>
        /// An empty context key acts as the fallback when no specific window context matches.
        /// </summary>
        private const string globalContext  = "";
        private static readonly char[] spaceDelim = new char[] { ' ' };

        private Dictionary<string, CommandInfo> commandInfos = new Dictionary<string, CommandInfo>();


        /// <summary>
        /// The shared entry takes its display data from the first registration. Data from later
        /// registrations is not copied.
        /// </summary>
        internal SharedCommandInfo(CommandInfo commandInfo)
        {
            this.commandManager = commandInfo.commandManager;

            this.DisplayName     = commandInfo.DisplayName;
            this.ToolTipText     = commandInfo.ToolTipText;
            this.IconName        = commandInfo.IconName;
            this.SmallImageUri   = commandInfo.SmallImageUri;
            this.LargeImageUri   = commandInfo.LargeImageUri;
            this.SystemName      = commandInfo.SystemName;
            this.Category        = commandInfo.Category;
            this.CommandType     = commandInfo.CommandType;
            this.ComponentName   = commandInfo.ComponentName;

            Add(commandInfo);
        }



        #region Internal Methods

        /// <summary>
        /// When two registrations come from the same component, they are merged into the first one
        /// by concatenating their contexts. Entries from different components own their contexts
        /// separately.
        /// </summary>
        internal void Add(CommandInfo commandInfo)
        {
            CommandInfo shared = commandInfo;

            //testen, ob unterschiedliche Plugins die gleichnamigen Commands enthalten
            foreach (CommandInfo candidate in commandInfos.Values)
            {
                if (commandInfo.ComponentName == candidate.ComponentName)
                {
                    shared = candidate;
                    shared.WindowContexts = shared.WindowContexts + " " + commandInfo.WindowContexts;
                    break;
                }
            }

            //Handling in GetCommandForContext geht davon aus, dass mindestens die Commands aus verschiedenen
            //Plugins in vernünftigen WindowContexts aufgeführt sind, ansonsten sind ihre Commands
            //u.U. überhaupt nicht mehr zu erreichen
            //Selbstverständlich kann es vorkommen, dass es Plugins gibt, bei denen die Commands nicht definiert
            //werden, aber gleichzeitig von einem anderen Plugin genutzt werden.
            //Da dies aber (bisher) nur bei Rahmencommands der Fall ist, muss dann in irgendeiner Weise ein
            //Zugriff auf den Rahmencommand ermöglicht werden falls benötigt
            string[] contextsToOverride = commandInfo.WindowContexts.Split(spaceDelim);
            // A later registration overrides earlier ones for each context it lists. An empty
            // WindowContexts string maps to the global "" key.
            foreach (string contextToOverride in contextsToOverride)
            {
                commandInfos[contextToOverride] = shared;
            }

            // The first non-None shortcut wins, and later ones are ignored.
            if (commandInfo.DefaultShortcut != Shortcut.None)
            {
                if (this.DefaultShortcut == Shortcut.None)
                {
                    this.DefaultShortcut = commandInfo.DefaultShortcut;
                }
            }
        }
        #endregion Internal Methods



        #region Public Methods

        /// <summary>
        /// Gets the command for a window context
        /// </summary>
        /// <param name="windowContext">window context</param>
        /// <returns>command</returns>
        public override Command GetCommandForContext(string windowContext)
        {
            return GetCommandInfo(windowContext).Command;
        }

        /// <summary>
        /// Prüft, ob der Command im angegebenen WindowContext verwendet werden kann
        /// </summary>
        /// <param name="windowContext">window context</param>
        /// <returns>ob der command verwendet werden kann</returns>
        public override bool IsAvailable(string windowContext)
        {
            return (commandInfos.ContainsKey(windowContext) || commandInfos.ContainsKey(globalContext));
        }

        /// <summary>
        /// Führt den Command im angegebenen WindowContext aus
        /// </summary>
        /// <param name="windowContext">window context</param>
        /// <param name="activeWindowControl">window control</param>
        /// <param name="parameters">parameters</param>
        public override void Execute(string windowContext, object activeWindowControl, params object[] parameters)
        {
            CommandInfo commandInfo = GetCommandInfo(windowContext);

            commandInfo.Execute(windowContext, activeWindowControl, parameters);
        }

        /// <summary>
        /// Liefert den Commandstatus im angegebenen WindowContext
        /// </summary>
        /// <param name="windowContext">window context</param>
        /// <param name="activeWindowControl">window control</param>
        /// <param name="parameters">parameters</param>
        /// <returns>command</returns>
        public override CommandStates GetCommandState(string windowContext, object activeWindowControl, params object[] parameters)
        {
            return GetCommandInfo(windowContext).GetCommandState(windowContext, activeWindowControl, parameters);
        }
        #endregion Public Methods



        #region Private Methods

        /// <summary>
        /// An exact context match is preferred over the global entry. If neither exists, this
        /// throws SyritiaCommandNotInstalledException.
        /// </summary>
        private CommandInfo GetCommandInfo(string windowContext)
        {
            CommandInfo commandInfo = null;

            if (!commandInfos.TryGetValue(windowContext, out commandInfo))
            {
                if (!commandInfos.TryGetValue(globalContext, out commandInfo))
                {
                    throw new SyritiaCommandNotInstalledException(string.Format(CultureInfo.CurrentUICulture, "Cannot find the {0} command for the context {1}.", this.SystemName, windowContext));
                }
            }

            return (commandInfo);
        }
        #endregion Private Methods
    }
}
