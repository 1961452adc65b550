using BootstrapperApplication.Core;
using BootstrapperApplication.UI.Properties;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// Reads the page texts named after the planned action, e.g. "ApplyPageRepairHeader", with the
    /// bundle name as argument {0}.
    /// </summary>
    internal static class ActionTexts
    {
        public static string Get(string page, LaunchAction action, string part, string bundleName)
        {
            return string.Format(Resources.ResourceManager.GetString(page + GetActionName(action) + part, Resources.Culture), bundleName);
        }

        /// <summary>
        /// Mapped as RootWindowViewModel.PlanFinished maps the apply button text; any other action
        /// counts as an installation.
        /// </summary>
        private static string GetActionName(LaunchAction action)
        {
            switch (action)
            {
                case LaunchAction.Upgrade:
                    return "Change";
                case LaunchAction.Modify:
                    return "Repair";
                case LaunchAction.Uninstall:
                    return "Remove";
                case LaunchAction.PatchUpdate:
                case LaunchAction.PatchRemove:
                    return "Update";
                default:
                    return "Install";
            }
        }
    }
}
