/*
 * Test doubles for the installer tests. FakeBurnEngine stands for the native engine under WiX's
 * managed API, and Burn.Start builds the managed application on top of it through reflection.
 * FakeEngine and FakeKnownProperties stand for the UI's engine and properties, and EventRecorder
 * turns plug-in callbacks into strings. The state that tests set and read is FakeBurnEngine's
 * Numbers and Planned, FakeEngine's Strings and InstallationPath, and EventRecorder's Events. Most
 * other members do nothing or return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using BootstrapperApplication;
using BootstrapperApplication.Core;
using Wix = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Syritia.Tests.Installer
{
    /// <summary>
    /// The engine side of the WiX API, as Burn hands it to BootstrapperCore: records what is planned
    /// and serves numeric variables.
    /// </summary>
    internal sealed class FakeBurnEngine : Wix.IBootstrapperEngine
    {
        /// <summary>
        /// Numeric variables by name, filled by a test before the code under test reads them.
        /// </summary>
        public readonly Dictionary<string, long> Numbers = new Dictionary<string, long>();
        public readonly List<Wix.LaunchAction> Planned = new List<Wix.LaunchAction>();

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            // A known name returns 0 with its value. An unknown name returns this failing HRESULT,
            // and TryGetValue has set pllValue to 0.
            return Numbers.TryGetValue(wzVariable, out pllValue) ? 0 : unchecked((int)0x80070490);
        }

        /// <summary>
        /// Every call is appended, so tests can check both the count and the order of planned
        /// actions.
        /// </summary>
        public void Plan(Wix.LaunchAction action) { Planned.Add(action); }
        public void Log(Wix.LogLevel level, string wzMessage) { }
        public void GetPackageCount(out int pcPackages) { pcPackages = 0; }
        /// <summary>
        /// Every string and version lookup fails with the same code as an unknown numeric variable.
        /// </summary>
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) { return unchecked((int)0x80070490); }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return unchecked((int)0x80070490); }
        /// <summary>
        /// Reports success without writing anything into wzOut.
        /// </summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
        /// <summary>
        /// Every condition evaluates to true.
        /// </summary>
        public void EvaluateCondition(string wzCondition, out bool pf) { pf = true; }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { pnResult = 0; }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { pnResult = 0; }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, Wix.UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
        public void SetVariableNumeric(string wzVariable, long llValue) { }
        public void SetVariableString(string wzVariable, IntPtr wzValue) { }
        public void SetVariableVersion(string wzVariable, long qwValue) { }
        public void CloseSplashScreen() { }
        public void Detect(IntPtr hwndParent) { }
        public int Elevate(IntPtr hwndParent) { return 0; }
        public void Apply(IntPtr hwndParent) { }
        public void Quit(int dwExitCode) { }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
    }

    internal static class Burn
    {
        /// <summary>
        /// Creates the bootstrapper application as BootstrapperCore's factory does: Engine wraps the
        /// engine's interface, Command holds the launch action.
        /// </summary>
        public static ManagedBootstrapperApplication Start(FakeBurnEngine burnEngine, Wix.LaunchAction launchAction)
        {
            // Public and NonPublic together let the lookups reach WiX's internal fields,
            // constructors and private setters.
            const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

            // Wix.Command is a value type, so it is boxed first. SetValue on the box changes that
            // box, and the box is what gets passed to the Command setter below. Setting the field
            // on an unboxed copy would be lost.
            object command = default(Wix.Command);
            typeof(Wix.Command).GetField("action", Internal).SetValue(command, launchAction);

            // The Engine wrapper is built through its non-public constructor, which takes the
            // native engine interface.
            var engine = Activator.CreateInstance(typeof(Wix.Engine), Internal, null, new object[] { burnEngine }, null);
            var application = new ManagedBootstrapperApplication();
            // GetSetMethod(true) returns the non-public setters of Engine and Command.
            typeof(Wix.BootstrapperApplication).GetProperty("Engine").GetSetMethod(true).Invoke(application, new[] { engine });
            typeof(Wix.BootstrapperApplication).GetProperty("Command").GetSetMethod(true).Invoke(application, new[] { command });
            return application;
        }
    }

    /// <summary>
    /// The engine as the UI sees it, with string variables kept in a dictionary.
    /// </summary>
    internal sealed class FakeEngine : IBootstrapperEngine
    {
        /// <summary>
        /// Variables set through SetStringVariableValue. GetStringVariableValue uses the indexer,
        /// so reading an unset name throws KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<string, string> Strings = new Dictionary<string, string>();

        public string InstallationPath { get; set; }
        public string DefaultInstallationPath { get; set; }
        public string SelectedLanguage { get; set; }
        /// <summary>
        /// Command is always Unknown, whatever was planned.
        /// </summary>
        public PlanAction Command => PlanAction.Unknown;
        public void SetStringVariableValue(string variableName, string value) { Strings[variableName] = value; }
        public string GetStringVariableValue(string variableName) { return Strings[variableName]; }
        public void Detect() { }
        public void Plan(PlanAction? action = null) { }
        public void Apply() { }
        /// <summary>
        /// Numeric variables always read 0 and versions null. Elevate and every condition always
        /// succeed.
        /// </summary>
        public long GetNumericVariableValue(string variableName) { return 0; }
        public Version GetVersionVariableValue(string variableName) { return null; }
        public bool Elevate(IntPtr hwndParent) { return true; }
        public bool EvaluateCondition(string condition) { return true; }
    }

    internal sealed class FakeKnownProperties : IBootstrapperKnownProperties
    {
        public bool IsBundleInstalled { get; set; }
        /// <summary>
        /// LaunchAction here is the UI's own type from BootstrapperApplication.Core, not the WiX
        /// one.
        /// </summary>
        public LaunchAction WixBundleAction { get; set; }
        public bool IsRebootPending { get; set; }
        public string WixBundleForcedRestartPackage { get; set; }
        public bool IsWixBundleElevated { get; set; }
        public string WixBundleLog { get; set; }
    }

    /// <summary>
    /// Records the engine events forwarded to the UI's plug-ins.
    /// </summary>
    internal sealed class EventRecorder : IBootstrapperDetect, IBootstrapperApply, IBootstrapperError
    {
        public readonly List<string> Events = new List<string>();

        public void DetectStarting() { }
        /// <summary>
        /// The text is "Related " followed by the enum name, such as "Related Downgrade", which the
        /// tests compare against.
        /// </summary>
        public void DetectRelatedBundle(RelatedOperation relatedOperation) { Events.Add("Related " + relatedOperation); }
        public void DetectFinished() { }
        public void ApplyStarting() { }
        /// <summary>
        /// Records "Applied " and the restart value, such as "Applied RestartRequired".
        /// </summary>
        public void ApplyFinished(ApplyRestart applyRestart) { Events.Add("Applied " + applyRestart); }
        /// <summary>
        /// Error carries no details, so only its place among the events can be checked.
        /// </summary>
        public void Error() { Events.Add("Error"); }
    }
}
