using System.Reflection;
using System.Runtime.CompilerServices;

//
// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//
[assembly: AssemblyTitle(".Addons SRK SDK")]
[assembly: AssemblyDescription("Debug / Release")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("SYRITIA GmbH")]
[assembly: AssemblyProduct(".Addons FDT")]
[assembly: AssemblyCopyright("Copyright (c) 2006 SYRITIA GmbH")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		

//
// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("1.1.0.0")]
