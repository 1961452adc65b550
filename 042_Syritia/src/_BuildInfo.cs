/*
 * Holds build constants for the assembly and feeds them into its attributes. The assembly version
 * and the file version both use ProductVersion. The informational version joins BuildPrefix,
 * ProductVersion, "+Build." and BuildString.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyCompany("LANDALIA Roboter GmbH")]
[assembly: AssemblyCopyright("Copyright (c)  2006 - 2018")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: AssemblyTitle("AF")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]

[assembly: AssemblyVersion(_BuildInfo.ProductVersion)]
[assembly: AssemblyFileVersion(_BuildInfo.ProductVersion)]
[assembly: AssemblyInformationalVersion(_BuildInfo.BuildPrefix + _BuildInfo.ProductVersion + "+Build." + _BuildInfo.BuildString)]

/// <summary>
/// Holds constants only. Because they are const, their values are compiled into each place that
/// uses them.
/// </summary>
internal static class _BuildInfo {
    internal const string BuildLabel = "AF_V2.5.10286_Build270";
    internal const string BuildVersion = "V2.5.10286_Build0270";
    internal const string Company = "LANDALIA Roboter GmbH";
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    internal const int BuildNumber = 270;
    internal const string BuildPrefix = "";
    internal const string BuildString = "270";
    internal const string BuildTime = "2022-09-09 20:19:56Z";
    internal const bool IsOfficialBuild = false;
    internal const string ProductName = "AF";
    internal const string ProductVersion = "2.5.10286";

}
