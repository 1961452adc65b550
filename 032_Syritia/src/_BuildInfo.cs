/*
 * This source has been compiled with build label AF_V2.5.10286_Build270 for release.
 */

internal static class _BuildInfo {
	internal const string BuildLabel = "AF_V2.5.10286_Build270";
	internal const string BuildTime = "2022-09-09 20:19:56Z";
	internal const int BuildNumber = 270;
	/// <summary>
	/// Same number as BuildNumber, but as a string.
	/// </summary>
	internal const string BuildString = "270"; // without prefix
	/// <summary>
	/// The build number here is padded to four digits.
	/// </summary>
	internal const string BuildVersion = "V2.5.10286_Build0270"; // with prefix
	internal const string ProductVersion = "2.5.10286";
	internal const string ProductName = "AF";
	internal const string Copyright = "Copyright (c)  2006 - 2018";
	internal const string Company = "LANDALIA Roboter GmbH";
	internal const string BuildPrefix = "";
	internal const bool IsOfficialBuild = false;
}
