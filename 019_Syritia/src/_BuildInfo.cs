/// <summary>
/// Compile-time build identification. Because these are const, their values are copied into any
/// referencing assembly, so a change reaches that assembly only after it is rebuilt.
/// </summary>
internal static class _BuildInfo
{
    /// <summary>Build label</summary>
    /// <remarks>AF_V2.5.10286_Build270</remarks>
    internal const string BuildLabel = "AF_V2.5.10286_Build270";
    /// <summary>Build number</summary>
    /// <remarks>270</remarks>
    internal const int BuildNumber = 270;
    /// <summary>Build prefix</summary>
    /// <remarks></remarks>
    internal const string BuildPrefix = "";
    /// <summary>Build string</summary>
    /// <remarks>270</remarks>
    internal const string BuildString = "270";
    /// <summary>Build time</summary>
    /// <remarks>2022-09-09 20:19:56Z</remarks>
    internal const string BuildTime = "2022-09-09 20:19:56Z";
    /// <summary>Build version</summary>
    /// <remarks>V2.5.10286_Build0270</remarks>
    internal const string BuildVersion = "V2.5.10286_Build0270";
    /// <summary>Company</summary>
    internal const string Company = "LANDALIA Roboter GmbH";
    /// <summary>Copyright</summary>
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    /// <summary>Official build</summary>
    /// <remarks>false</remarks>
    internal const bool IsOfficialBuild = false;
    /// <summary>Product name</summary>
    /// <remarks>AF</remarks>
    internal const string ProductName = "AF";
    /// <summary>Product version</summary>
    /// <remarks>2.5.10286</remarks>
    internal const string ProductVersion = "2.5.10286";
}
