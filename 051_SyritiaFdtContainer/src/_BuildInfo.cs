/// <summary>
/// Values are compile-time constants, so code that reads them gets them baked in at its own build.
/// </summary>
internal static class _BuildInfo
{
    internal const string BuildLabel = "AF_V2.5.10286_Build270";
    internal const int BuildNumber = 270;
    internal const string BuildPrefix = "";
    internal const string BuildString = "270";
    internal const string BuildTime = "2022-09-09 20:19:56Z";
    internal const string BuildVersion = "V2.5.10286_Build0270";
    internal const string Company = "Example Robotics GmbH";
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    /// <summary>
    /// Being const, changing this requires rebuilding every assembly that reads it.
    /// </summary>
    internal const bool IsOfficialBuild = false;
    internal const string ProductName = "AF";
    internal const string ProductVersion = "2.5.10286";
}
