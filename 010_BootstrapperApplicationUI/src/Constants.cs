/*
 * String constants for the UI: two metadata keys, "View" and "ViewModel", two window identifiers,
 * and identifiers for ten pages. Because they are const, callers compile the values in, so
 * renaming one means rebuilding every assembly that uses it.
 */
namespace BootstrapperApplication.UI
{
    public static class Constants
    {
        public const string ViewMetadataKey = "View";
        public const string ViewModelMetadataKey = "ViewModel";
        public const string LanguageSelectorWindowId = "LanguageSelectorWindow";
        public const string RootWindowId = "RootWindow";
        public const string MaintenanceWelcomePageId = "MaintenanceWelcomePage";
        public const string MaintenanceTypePageId = "MaintenanceTypePage";
        public const string WelcomePageId = "WelcomePage";
        public const string LicensePageId = "LicensePage";
        public const string SecurityPageId = "SecurityPage";
        public const string NpcapPageId = "NpcapPage";
        public const string PathPageId = "PathPage";
        public const string ApplyPageId = "ApplyPage";
        public const string ProgressPageId = "ProgressPage";
        public const string FinishPageId = "FinishPage";
    }
}
