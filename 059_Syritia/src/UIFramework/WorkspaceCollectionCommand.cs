/*
 * Builds the workspace submenu. On the first read it creates one ChangeWorkspaceCommand entry per
 * workspace in IWorkspaceManagement and caches the list. The first nine entries are numbered with
 * access keys. Each tooltip comes from the workspace, or from the resource service when the
 * workspace has none. The collection's own execute does nothing, and its state is delegated to the
 * base class with an empty parameter array.
 */
using System.Collections.Generic;
using Syritia.Components;
using System.Globalization;
using System.Collections;

namespace Syritia.UIFramework
{
    internal class WorkspaceCollectionCommand : CollectionCommand
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceCollectionCommand"/> class.
        /// </summary>
        public WorkspaceCollectionCommand(WpfUIFramework framework)
        {
            this.OriginalName = "View.WorkspaceCollection";
            this.framework = framework;
        }

        #endregion

        #region Constants and Static Fields

        /// <summary>
        /// Limits numbering to single-digit access keys 1 to 9.
        /// </summary>
        private const int HOTKEY_MAX_NUMBER = 9;

        #endregion

        #region Fields

        private readonly WpfUIFramework framework;

        /// <summary>
        /// Built once on the first read, so workspaces added to the manager later do not appear.
        /// </summary>
        private List<CommandInfo> subCmdInfos;

        #endregion

        #region Properties and Indexers

        #region Public Properties

        public override IList SubCommandInfos
        {
            get
            {
                if (this.subCmdInfos == null)
                {
                    this.subCmdInfos = new List<CommandInfo>();
                    ICommonResourceService resourceMgr = 
                        this.framework.GetService<ICommonResourceService>(true);

                    IWorkspaceManagement workspaceManager =
                        this.framework.GetService<IWorkspaceManagement>(true);

                    IEnumerator<IWorkspace> wsEnumerator = workspaceManager.Workspaces.GetEnumerator();
                    int i = 1;

                    while (wsEnumerator.MoveNext())
                    {
                        IWorkspace workspace = wsEnumerator.Current;

                        // Matches the OriginalName that ChangeWorkspaceCommand assigns itself, so
                        // the entry's SystemName and its command's name agree.
                        string cmdName = "View.Workspace." + workspace.SystemName;
                        Command cmd = new ChangeWorkspaceCommand(workspaceManager, workspace);
                        CommandInfo commandInfo = new CommandInfo();

                        commandInfo.SystemName = cmdName;
                        // The counter is incremented after use. For example, the first workspace
                        // "Design" gets "&1 Design", and the tenth gets only its display name.
                        commandInfo.DisplayName = GetHotkeyForNumber(i++) + workspace.DisplayName;
                        commandInfo.SmallImageUri = workspace.SmallImageUri;
                        commandInfo.LargeImageUri = workspace.LargeImageUri;
                        // An empty or null workspace tooltip falls back to a resource string keyed
                        // by SystemName plus ".ToolTip" in the current UI culture. For example,
                        // workspace "Main" looks up "Main.ToolTip".
                        commandInfo.ToolTipText = string.IsNullOrEmpty(workspace.ToolTipText) ? 
                            resourceMgr.GetString(workspace.SystemName + ".ToolTip", CultureInfo.CurrentUICulture) : workspace.ToolTipText;
                        commandInfo.Command = cmd;

                        this.subCmdInfos.Add(commandInfo);
                    }
                }

                return this.subCmdInfos;
            }
        }

        #endregion

        #endregion

        #region Methods

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The caller's parameters are replaced with an empty array before reaching the base
            // implementation.
            return base.GetCommandState(context, new object[0]);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
        }

        /// <summary>
        /// For example, 3 gives "&amp;3 " and 10 gives an empty string, so the display name then
        /// starts directly with the workspace name.
        /// </summary>
        private static string GetHotkeyForNumber(int number)
        {
            if (number > HOTKEY_MAX_NUMBER)
            {
                return string.Empty;
            }

            return string.Format(CultureInfo.CurrentCulture, "&{0} ", number);
        }

        #endregion
    }
}
