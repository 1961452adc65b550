namespace Syritia.ObjectStore.DomainObjects {
	using System;

	/// <summary>
	/// The C# interface modeling mechanism mostly regenerates each element completely.
	/// All properties and methods you add have to be tagged with this attribute if you want to keep them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class KeepImplementationAttribute : Attribute {
	}
}
