using System.Reflection;

#region assembly attributes

#region debug/non debug settings

#if DEBUG
[assembly: AssemblyConfiguration("debug build")]
#else  // not DEBUG
[assembly: AssemblyConfiguration("")]
#endif // not DEBUG

#if IS_OFFICIAL_BUILD
[assembly: AssemblyCopyright("Copyright (c)  2006 - 2018")]
#else  // not IS_OFFICIAL_BUILD
[assembly: AssemblyCopyright("This version is NOT compatible to the official Fdt/Sid version in FDT Versions >= 2.2")]
#endif // not IS_OFFICIAL_BUILD

#endregion debug/non debug settings

[assembly: AssemblyTrademark("Only available for internal or LANDALIA use!")]

// General Information about AF_V2.5.10286_Build270
[assembly: AssemblyDescription("AF")]
[assembly: AssemblyVersion("2.5.10286.0")]  // Assembly versions must have 3 At least major and minors must be supplied
[assembly: AssemblyFileVersion("2.5.10286.0")]

#endregion assembly attributes

/// <summary>Generic assembly informations. <strong>DO NOT MODIFY</strong></summary>
/// <remarks>
/// The build system dynamically changes the information in this file! Any modifications will be lost!
/// </remarks>
internal static class _BuildInfo
{
	/// <summary>
	/// The source control revision/changeset to build from.
	/// </summary>
	internal const int BuildNumber = 270;

	/// <summary>
	/// Product version and build number.
	/// </summary>
	internal const string BuildVersion = "V2.5.10286_Build0270";

	/// <summary>
	/// Product label with version and build number.
	/// </summary>
	internal const string BuildLabel = "AF_V2.5.10286_Build270";

	/// <summary>
	/// The time of the build (UTC).
	/// </summary>
	internal const string BuildTime = "2022-09-09 20:19:56Z";

	/// <summary>
	/// The prefix for the build string. For dev builds this is -DEV.
	/// </summary>
	internal const string BuildPrefix = "";

	/// <summary>
	/// The build number as string.
	/// </summary>
	internal const string BuildString = "270";

	internal const bool IsOfficialBuild = false;

	internal const string ProductName = "AF";

	/// <summary>
	/// Copyright information.
	/// </summary>
	internal const string Copyright = "Copyright (c)  2006 - 2018";

	/// <summary>
	/// The Company of the asset information
	/// </summary>
	internal const string Company = "LANDALIA Roboter GmbH";

	internal const string ProductVersion = "2.5.10286";
}
