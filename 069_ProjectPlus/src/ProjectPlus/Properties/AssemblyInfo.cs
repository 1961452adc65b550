using System.Reflection;

// The product information that Application and the splash screen read from the entry assembly.
[assembly: AssemblyTitle("ProjectPlus")]
[assembly: AssemblyCompany(SyritiaVersion.AssemblyCompany)]
[assembly: AssemblyProduct(SyritiaVersion.AssemblyProduct)]
[assembly: AssemblyCopyright(SyritiaVersion.AssemblyCopyright)]
[assembly: AssemblyTrademark(SyritiaVersion.AssemblyTrademark)]
[assembly: AssemblyVersion(SyritiaVersion.CodeAssemblyVersion)]
[assembly: AssemblyFileVersion(SyritiaVersion.AssemblyFileVersion)]
[assembly: AssemblyInformationalVersion(SyritiaVersion.AssemblyInformationalVersion)]
