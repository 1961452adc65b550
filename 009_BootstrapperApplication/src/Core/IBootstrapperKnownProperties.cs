/*
 * Typed, read-only access to engine state. The apply and progress pages read WixBundleAction on
 * every text read, so their texts follow the action the engine holds at that moment.
 */
namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The engine's built-in variables.
    /// </summary>
    public interface IBootstrapperKnownProperties
    {
        bool IsBundleInstalled { get; }

        LaunchAction WixBundleAction { get; }

        bool IsRebootPending { get; }

        string WixBundleForcedRestartPackage { get; }

        bool IsWixBundleElevated { get; }

        string WixBundleLog { get; }
    }
}
