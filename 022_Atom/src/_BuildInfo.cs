//!@cond

internal static class _BuildInfo {
public const System.String BuildTime = "2022-09-09 20:19:56Z";
public const System.String Copyright = "Copyright (c)  2006 - 2018";
public const System.String Company = "Example Automation Ltd";
public const System.String BuildLabel = "AF_V2.5.10286_Build270";
public const System.String BuildVersion = "V2.5.10286_Build0270";
/// <summary>
/// BuildString repeats this number as text, and nothing links the two, so they must be changed
/// together.
/// </summary>
public const System.Int32 BuildNumber = 270;
public const System.String BuildString = "270";
public const System.Boolean IsOfficialBuild = false;
public const System.String BuildPrefix = "";
public const System.String ProductName = "AF";
public const System.String ProductVersion = "2.5.10286";
}

//!@endcond
