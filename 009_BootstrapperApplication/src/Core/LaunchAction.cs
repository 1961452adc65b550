namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The planned action as the UI names it, numbered as the engine's WixBundleAction variable that
    /// IBootstrapperKnownProperties casts to it: Upgrade is the engine's modify (change), Modify its
    /// repair, PatchUpdate and PatchRemove its two update-replace actions.
    /// </summary>
    public enum LaunchAction
    {
        Uninstall = 3,
        Install = 5,
        Upgrade = 6,
        Modify = 7,
        PatchUpdate = 8,
        PatchRemove = 9
    }
}
