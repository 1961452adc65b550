using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// The application IDs of the standard functions that the context menu offers, under the
    /// names that the menu builder uses.
    /// </summary>
    public static class UIApplicationID
    {
        public const ApplicationID ONLINE_PARAMETER = ApplicationID.fdtOnlineParameterize;
        public const ApplicationID OFFLINE_PARAMETER = ApplicationID.fdtOfflineParameterize;
        public const ApplicationID ONLINE_COMPARE = ApplicationID.fdtOnlineCompare;
        public const ApplicationID OFFLINE_COMPARE = ApplicationID.fdtOfflineCompare;
        public const ApplicationID CONFIGURATION = ApplicationID.fdtConfiguration;
        public const ApplicationID OBSERVE = ApplicationID.fdtObserve;
        public const ApplicationID DIAGNOSIS = ApplicationID.fdtDiagnosis;
    }
}
