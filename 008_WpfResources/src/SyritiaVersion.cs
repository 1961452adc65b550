/// <summary>
/// Holds assembly metadata as internal compile-time constants, which the language allows as
/// attribute arguments within this assembly.
/// </summary>
internal static class SyritiaVersion
{
    internal const string AssemblyCompany = "Example Industrial GmbH & Co. KG";
    internal const string AssemblyCopyright = "Copyright (c) 2019 Example Industrial GmbH & Co. KG";
    internal const string AssemblyFileVersion = "4.5.211.0";
    internal const string AssemblyInformationalVersion = "4.5.0.0";
    internal const string AssemblyProduct = "SYRITIA";
    internal const string AssemblyTrademark = "Example Industrial Software GmbH";
    /// <summary>
    /// Equal to the file version string above, while the interface and satellite contract versions
    /// below hold separate values.
    /// </summary>
    internal const string CodeAssemblyVersion = "4.5.211.0";
    internal const string InterfaceAssemblyVersion = "1.0.0.0";
    internal const string SatelliteContractVersion = "2.0.0.0";
}
