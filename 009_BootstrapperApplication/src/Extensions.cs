/*
 * Helpers for reading and writing the bootstrapper engine's string variables.
 */
namespace BootstrapperApplication
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    public static class Extensions
    {
        public static string GetStringVariableValue(this Engine engine, string variableName, string defaultValue = "")
        {
            // Checking Contains first lets a missing variable fall back to defaultValue, which is
            // empty unless the caller passes one.
            if (engine.StringVariables.Contains(variableName))
            {
                // Formatting the bracketed name through the engine returns the variable's value as
                // the engine formats it.
                return engine.FormatString("[" + variableName + "]");
            }

            return defaultValue;
        }

        public static void SetStringVariableValue(this Engine engine, string variableName, string value)
        {
            // Assigns through the engine's string variable indexer.
            engine.StringVariables[variableName] = value;
        }
    }
}
