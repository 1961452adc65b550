/*
 * Builds the View menu's list of workspace entries, one ChangeWorkspaceCommand each, taken from
 * the IWorkspaceManagement service in its enumeration order. The list is built on first read and
 * cached. The framework's site must therefore provide both services by the time the list is first
 * read.
 */
using System.Collections;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using System.Globalization;

namespace Syritia.StandardUI
{
	internal class WorkspaceCollectionCommand : CollectionCommand
	{
        const int HOTKEY_MAX_NUMBER = 9;

        readonly StandardUIFramework framework;
        /// <summary>
        /// Null until SubCommandInfos is first read; never rebuilt afterwards.
        /// </summary>
        ArrayList subCmdInfos; 

		public WorkspaceCollectionCommand(StandardUIFramework framework)
		{
			OriginalName = "View.WorkspaceCollection";
            this.framework = framework;
		}

		public override IList SubCommandInfos
		{
			get
			{
                if (subCmdInfos == null)
                {
                    subCmdInfos = new ArrayList();
                    ICommonResourceService2 commonResourceService = 
                        (ICommonResourceService2)framework.Site.GetService(typeof(ICommonResourceService2));

                    var workspaceManager = (IWorkspaceManagement)framework.Site.GetService(typeof(IWorkspaceManagement));
                    var eum = workspaceManager.Workspaces.GetEnumerator();
                    int count = 1;
                    while (eum.MoveNext())
                    {
                        var cnf = (IWorkspace)eum.Current;
                        // For a SystemName of "Debug" this gives "View.Workspace.Debug".
                        string cmd = "View.Workspace." + cnf.SystemName;
                        Command command = new ChangeWorkspaceCommand(workspaceManager, cnf);

                        CommandInfo ci = new CommandInfo();
                        ci.SystemName = cmd;
                        // The count starts at 1, so the first nine entries get "&1 " to "&9 " and
                        // the rest get no prefix.
                        ci.DisplayName = GetHotkeyForNumber(count++) + cnf.DisplayName;
                        ci.IconName = cnf.IconName;
                        // Without its own icon name, the icon is looked up by the command's system
                        // name, for example "View.Workspace.Debug.Icon".
                        ci.Icon = commonResourceService.GetIcon(string.IsNullOrEmpty(ci.IconName) ? ci.SystemName + ".Icon" : ci.IconName);
                        // The fallback tooltip key uses the workspace's own system name, for
                        // example "Debug.ToolTip", not the command's name.
                        ci.ToolTipText = string.IsNullOrEmpty(cnf.ToolTipText) ? commonResourceService.GetString(cnf.SystemName + ".ToolTip", CultureInfo.CurrentUICulture) : cnf.ToolTipText;
                        ci.Command = command;
                        subCmdInfos.Add(ci);
                    }
                }
                

                return subCmdInfos;
			}
		}

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The parameters are not passed on; the base receives an empty parameter list.
            return base.GetCommandState(context);
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // always 'enabled'; sub commands hold the 'real' commands
        }

        static string GetHotkeyForNumber(int number)
        {
            if (number > HOTKEY_MAX_NUMBER)
                return string.Empty;

            // Yields "&n " with a trailing space, so the number becomes the access key in front of
            // the display name.
            return string.Format(CultureInfo.CurrentCulture, "&{0} ", number);
        }
    }
}
