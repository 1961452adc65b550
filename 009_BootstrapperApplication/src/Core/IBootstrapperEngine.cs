using System;

namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The engine as the UI sees it: detect, plan and apply, and the bundle's variables.
    /// </summary>
    public interface IBootstrapperEngine
    {
        void Detect();

        /// <summary>
        /// Without an action, the action of the engine's command line is planned.
        /// </summary>
        void Plan(PlanAction? action = null);

        void Apply();

        /// <summary>
        /// The action of the engine's command line.
        /// </summary>
        PlanAction Command { get; }

        string DefaultInstallationPath { get; set; }

        string InstallationPath { get; set; }

        string SelectedLanguage { get; set; }

        string GetStringVariableValue(string variableName);

        long GetNumericVariableValue(string variableName);

        Version GetVersionVariableValue(string variableName);

        void SetStringVariableValue(string variableName, string value);

        bool Elevate(IntPtr hwndParent);

        bool EvaluateCondition(string condition);
    }
}
