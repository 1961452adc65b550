/* Generated file. Do not change, all changes will be overwritten.*/
internal static class _BuildInfo
{
    internal const string BuildPrefix = "";
    /// <summary>
    /// Numeric build counter; BuildString holds the same number as text.
    /// </summary>
    internal const int BuildNumber = 270;
    /// <summary>
    /// BuildVersion and BuildLabel combine the product version with the build number.
    /// </summary>
    internal const string BuildVersion = "V2.5.10286_Build0270";
    internal const string BuildTime = "2022-09-09 20:19:56Z";
    internal const string BuildLabel = "AF_V2.5.10286_Build270";
    internal const string BuildString = "270";
    internal const string Company = "Sample Automation Corp";
    internal const string ProductName = "AF";
    internal const string ProductVersion = "2.5.10286";
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    /// <summary>
    /// False marks this as not an official build.
    /// </summary>
    internal const bool IsOfficialBuild = false;
    
}
