using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Versions of Syritia.Construction code and binary interface.
/// </summary>
[SuppressMessage("Microsoft.Maintainability", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
[SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
[SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed")]
internal static class SyritiaVersion
{
    /// <summary>
    /// The version of the binary interface.
    /// </summary>
    internal const string InterfaceAssemblyVersion = "1.0.0.0";

    /// <summary>
    /// The version of Syritia.Construction code.
    /// </summary>
    internal const string CodeAssemblyVersion = "3.9.166.0";

    /// <summary>
    /// The version of the technology contract.
    /// </summary>
    internal const string SatelliteContractVersion = "2.0.0.0";

    /// <summary>
    /// The file version of Syritia.Construction code.
    /// </summary>
    internal const string AssemblyFileVersion = "3.9.166.0";

    /// <summary>
    /// The informational version of the Syritia.Construction software.
    /// </summary>
    internal const string AssemblyInformationalVersion = "3.9.0.0";

    /// <summary>
    /// The company of the Syritia.Construction software.
    /// </summary>
    internal const string AssemblyCompany = "Example Automation GmbH & Co. KG";

    /// <summary>
    /// The copyright note of the Syritia.Construction software.
    /// </summary>
    internal const string AssemblyCopyright = "Copyright (c) 2022 Example Automation GmbH & Co. KG";

    /// <summary>
    /// The trademark of the Syritia.Construction software.
    /// </summary>
    internal const string AssemblyTrademark = "Example Automation GmbH & Co. KG";

    /// <summary>
    /// The product name of the Syritia.Construction software.
    /// </summary>
    internal const string AssemblyProduct = "PROJECT+";
}
