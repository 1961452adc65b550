/// <summary>
/// Provides Parameters for Syritia Assembly Infos
/// </summary>
internal static class SyritiaVersion
{
    #region Constants

    internal const string InterfaceAssemblyVersion    = "1.0.0.0"         ; // Major, Minor, 0, 0
    internal const string CodeAssemblyVersion         = "3.9.166.0"       ; // Major, Minor, Build, Revision
    internal const string SatelliteContractVersion    = "2.0.0.0"         ; // Always LocalizationVersion, 0, 0, 0
    internal const string AssemblyFileVersion         = "3.9.166.0"       ; // Equal to CodeAssemblyVersion
    internal const string AssemblyInformationalVersion= "3.9.0.0"         ; // like available version on the portal
    internal const string AssemblyCompany             = "Example Corporation";
    internal const string AssemblyCopyright           = "Copyright (c) 2022 Example Corporation";
    internal const string AssemblyTrademark           = "Example Corporation";
    internal const string AssemblyProduct             = "PROJECT+";

    #endregion
}
