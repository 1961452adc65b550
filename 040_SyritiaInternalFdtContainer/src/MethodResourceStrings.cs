namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Fixed texts that the project gives the user information it hands to the DTMs.
    /// </summary>
    internal static class MethodResourceStrings
    {
        public const string DefaultSourceNameForProject = "FDT Project";
        public const string DefaultContextForProject = "Project";
    }
}
