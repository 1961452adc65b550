namespace Syritia.ObjectStore.DomainObjects {
	using System;

	/// <summary>
	/// Identifies a static association defined in the element framework. Don't use this attribute for other classes.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
	public sealed class StaticAttribute : Attribute {
	}
}
