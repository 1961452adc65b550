using System.Reflection;

using System.Resources;

// Aus Versionskontrollzwecken sollte BuildNumberAttribute auf '$WCREV$' festgelegt werden
[assembly: BuildNumberAttribute("V2.5.10286_Build0270")]

// Aus Versionskontrollzwecken sollte BuildDateAttribute auf '$WCDATE=%Y-%m-%d %H:%M:%SZ$' festgelegt werden
[assembly: BuildDateAttribute("2022-09-09 20:19:56Z")]

// In SVN builds this attribute should indicate whether the build should be official ('True' or 'False')
[assembly: BuildOfficialAttribute("False")]

// Aus Versionskontrollzwecken sollte BuildPrefix aus dem Präfix in der Revisionszeile an SVN-Präfixstämmen gelesen werden ('pre branch  builds' should use a prefix attribute of '')
[assembly: BuildPrefixAttribute("")]

// In SVN builds this attribute should indicate the build string, which will be the revision added to the prefix ('$WCREV$')
[assembly: BuildStringAttribute("270")]

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
#if OfficialBuild
    [assembly: AssemblyTitle("PRODUCTNAME")]
    [assembly: AssemblyDescription("FDT standard")]
    [assembly: AssemblyConfiguration("Official build")]
#else
    [assembly: AssemblyTitle("AF")]
    [assembly: AssemblyDescription("FDT standard")]
    [assembly: AssemblyConfiguration("Not official build")]
#endif

#if !OfficialBuild
    [assembly : SourceTagAttribute( "AF_V2.5.10286_Build270" )]
#endif

[assembly: AssemblyCompany("Example Automation Ltd")]
[assembly: AssemblyProduct("AF")]
[assembly: AssemblyCopyright("Copyright (c)  2006 - 2018")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]	
[assembly: AssemblyVersion("2.5.10286")]
[assembly: AssemblyFileVersion("2.5.10286")]

// some constants for this and other assemblies
internal static class _BuildInfo
{
    internal const string BuildLabel = "AF_V2.5.10286_Build270";    // $WCREV$
    internal const int BuildNumber = 270;     // $WCREV$
    internal const string BuildPrefix = ""; // NO $WCREV$    !!!
    internal const string BuildString = "270"; // $WCREV$
    internal const string BuildTime = "2022-09-09 20:19:56Z";     // $WCDATE=%Y-%m-%d %H:%M:%SZ$
    internal const string BuildVersion = "V2.5.10286_Build0270";  // $WCREV$
    internal const string Company = "Example Automation Ltd";
    internal const string Copyright = "Copyright (c)  2006 - 2018";
    internal const bool IsOfficialBuild = false;
    internal const string ProductName = "AF";
    internal const string ProductVersion = "2.5.10286";
}
