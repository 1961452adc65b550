/*
 * Adapts the Burn engine held by ManagedBootstrapperApplication to IBootstrapperEngine. Detect,
 * Plan and Apply forward to the engine, passing the optional native UI's window handle as the
 * parent. Plan actions are translated to and from the WiX LaunchAction enum. The folder and
 * language properties are stored in Burn string variables, so setting them affects later engine
 * steps that read those variables. Burn expects Detect, then Plan, then Apply; nothing here
 * enforces that order.
 */
using BootstrapperApplication.Core;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace BootstrapperApplication
{
    [Export(typeof(IBootstrapperEngine))]
    public sealed class BootstrapperEngine : IBootstrapperEngine
    {
        /// <summary>
        /// Burn variable names read and written by the path and language properties below.
        /// </summary>
        private const string DefaultInstallationFolderVariableName = @"DefaultInstallationFolder";
        private const string InstallationFolderVariableName = @"InstallationFolder";
        private const string SelectedLanguageVariableName = @"SelectedLanguage";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        /// <summary>
        /// AllowDefault lets composition succeed without any IBootstrapperNativeUI export, in which
        /// case this stays null.
        /// </summary>
        [Import(AllowDefault = true)]
        public IBootstrapperNativeUI NativeUI { get; set; }

        public BootstrapperEngine(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        public void Detect()
        {
            // Without a native UI, IntPtr.Zero is passed as the parent window handle.
            var nativeHwnd = NativeUI?.WindowHandle ?? IntPtr.Zero;
            bootstrapperApplication.Engine.Detect(nativeHwnd);
        }

        public void Plan(PlanAction? action = null)
        {
            // Defaults to the action the bundle was launched with; an explicit argument overrides
            // it. Example: Plan(PlanAction.Repair) plans a repair even when the bundle was
            // launched to install.
            var bootstrapperAction = bootstrapperApplication.Command.Action;
            if (action != null)
            {
                // A PlanAction that Translate doesn't map, such as Unknown, becomes
                // LaunchAction.Unknown.
                bootstrapperAction = Translate(action.Value);
            }
            bootstrapperApplication.Engine.Plan(bootstrapperAction);
        }

        /// <summary>
        /// Launch actions other than the four mapped ones, such as Layout or Help, report as
        /// PlanAction.Unknown.
        /// </summary>
        public PlanAction Command => Translate(bootstrapperApplication.Command.Action);

        public string DefaultInstallationPath
        {
            get => bootstrapperApplication.Engine.GetStringVariableValue(DefaultInstallationFolderVariableName, "");
            set => bootstrapperApplication.Engine.SetStringVariableValue(DefaultInstallationFolderVariableName, value);
        }

        public string InstallationPath
        {
            get => bootstrapperApplication.Engine.GetStringVariableValue(InstallationFolderVariableName, "");
            set => bootstrapperApplication.Engine.SetStringVariableValue(InstallationFolderVariableName, value);
        }

        public string SelectedLanguage
        {
            get => bootstrapperApplication.Engine.GetStringVariableValue(SelectedLanguageVariableName, "");
            set => bootstrapperApplication.Engine.SetStringVariableValue(SelectedLanguageVariableName, value);
        }

        public void Apply()
        {
            var nativeHwnd = NativeUI?.WindowHandle ?? IntPtr.Zero;
            bootstrapperApplication.Engine.Apply(nativeHwnd);
        }

        /// <summary>
        /// Unlike GetVersionVariableValue, this doesn't catch anything, so whatever the indexer
        /// throws for an unknown variable reaches the caller; the numeric getter below behaves the
        /// same way.
        /// </summary>
        public string GetStringVariableValue(string variableName) => bootstrapperApplication.Engine.StringVariables[variableName];

        public long GetNumericVariableValue(string variableName) => bootstrapperApplication.Engine.NumericVariables[variableName];

        /// <summary>
        /// Any exception from the indexer, for example for an unknown variable, is swallowed and
        /// null is returned.
        /// </summary>
        public Version GetVersionVariableValue(string variableName)
        {
            try
            {
                return bootstrapperApplication.Engine.VersionVariables[variableName];
            }
            catch (Exception)
            {
            }

            return null;
        }

        public void SetStringVariableValue(string variableName, string value) => bootstrapperApplication.Engine.SetStringVariableValue(variableName, value);

        /// <summary>
        /// Forwards to the engine and returns the engine's result unchanged.
        /// </summary>
        public bool Elevate(IntPtr hwndParent) => bootstrapperApplication.Engine.Elevate(hwndParent);

        public bool EvaluateCondition(string condition) => bootstrapperApplication.Engine.EvaluateCondition(condition);

        /// <summary>
        /// Maps Install, Uninstall, Modify and Repair one to one; every other value falls through
        /// to LaunchAction.Unknown.
        /// </summary>
        private static Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction Translate(PlanAction action)
        {
            var result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Unknown;

            switch (action)
            {
                case PlanAction.Install:
                    result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install;
                    break;
                case PlanAction.Uninstall:
                    result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall;
                    break;
                case PlanAction.Modify:
                    result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Modify;
                    break;
                case PlanAction.Repair:
                    result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Repair;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The reverse mapping; launch actions without a case return PlanAction.Unknown.
        /// </summary>
        private static PlanAction Translate(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction action)
        {
            var result = PlanAction.Unknown;

            switch (action)
            {
                case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install:
                    result = PlanAction.Install;
                    break;
                case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall:
                    result = PlanAction.Uninstall;
                    break;
                case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Modify:
                    result = PlanAction.Modify;
                    break;
                case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Repair:
                    result = PlanAction.Repair;
                    break;
            }

            return result;
        }
    }
}
