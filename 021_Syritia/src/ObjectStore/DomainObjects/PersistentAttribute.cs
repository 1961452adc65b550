namespace Syritia.ObjectStore.DomainObjects {
	using System;

	/// <summary>
	/// Every property marked with this attribute is persistent. That means, these properties will be serialized and saved.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public sealed class PersistentAttribute : Attribute {
	}
}
