namespace System
{
/// <summary>
/// Defines <c>SyritiaVersion</c>.
/// </summary>
internal static class SyritiaVersion
{
	/// <summary>AssemblyCompany is <c>Northwind Industrial AG</c>.</summary>
	internal const string AssemblyCompany = "Northwind Industrial AG";

	/// <summary>AssemblyCopyright is <c>Copyright (c) 2019 Northwind Industrial AG</c>.</summary>
	internal const string AssemblyCopyright = "Copyright (c) 2019 Northwind Industrial AG";

	/// <summary>AssemblyFileVersion is <c>4.5.211.0</c>.</summary>
	internal const string AssemblyFileVersion = "4.5.211.0";

	/// <summary>AssemblyInformationalVersion is <c>4.5.0.0</c>.</summary>
	internal const string AssemblyInformationalVersion = "4.5.0.0";

	/// <summary>AssemblyProduct is <c>SYRITIA</c>.</summary>
	internal const string AssemblyProduct = "SYRITIA";

	/// <summary>AssemblyTrademark is <c>Northwind Industrial Tools AG</c>.</summary>
	internal const string AssemblyTrademark = "Northwind Industrial Tools AG";

	/// <summary>CodeAssemblyVersion is <c>4.5.211.0</c>.</summary>
	internal const string CodeAssemblyVersion = "4.5.211.0";

	/// <summary>InterfaceAssemblyVersion is <c>1.0.0.0</c>.</summary>
	internal const string InterfaceAssemblyVersion = "1.0.0.0";

	/// <summary>SatelliteContractVersion is <c>2.0.0.0</c>.</summary>
	internal const string SatelliteContractVersion = "2.0.0.0";
}
}
