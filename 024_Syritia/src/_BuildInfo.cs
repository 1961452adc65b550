using System;
using System.Reflection;
using System.Runtime.InteropServices;

//
// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//
[assembly: AssemblyTitle("Syritia.Views")]
[assembly: AssemblyProduct(@"Adept Designer Environment (SYRITIA) op_zeco_expert")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("LANDALIA Roboter GmbH")]
[assembly: AssemblyCopyright("Copyright (c)  2006 - 2018")]
[assembly: ComVisible(false)]

//
// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//

[assembly: AssemblyVersion(@"2.5.10286.0")]
[assembly: AssemblyFileVersion(@"2.5.10286")]

internal static class _BuildInfo {

	internal const string BuildLabel = "AF_V2.5.10286_Build270";

	internal const int BuildNumber = 270;

	internal const string BuildPrefix = "";

	internal const string BuildString = "270";

	internal const string BuildTime = "2022-09-09 20:19:56Z";

	internal const string BuildVersion = "V2.5.10286_Build0270";

	internal const string Company = "LANDALIA Roboter GmbH";

	internal const string Copyright = "Copyright (c)  2006 - 2018";

	internal const bool IsOfficialBuild =
	#if OFFICIAL
		true;
	#else
		false;
	#endif

	internal const string ProductName = "AF";

	internal const string ProductVersion = "2.5.10286";

}
