/*
 * Holds assembly version numbers and assembly metadata text as compile-time constants, with
 * warning CS1591 disabled around the class.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable CS1591

internal static class SyritiaVersion
{
    internal const string InterfaceAssemblyVersion = "1.0.0.0";
    internal const string CodeAssemblyVersion      = "3.9.166.0";
    internal const string SatelliteContractVersion = "2.0.0.0";
    internal const string AssemblyFileVersion = "3.9.166.0";
    internal const string AssemblyInformationalVersion = "3.9.0.0";

    internal const string AssemblyCompany = "RENBETO GmbH & Co. KG";
    internal const string AssemblyCopyright = "Copyright (c) 2022 RENBETO GmbH & Co. KG";
    internal const string AssemblyTrademark = "RENBETO GmbH & Co. KG";
    internal const string AssemblyProduct = "PROJECT+";
}
#pragma warning restore
