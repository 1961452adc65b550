/*
 * Sealed marker attribute for fields; it is not inherited and carries no data.
 */
namespace System
{
	using System;

	[AttributeUsage(AttributeTargets.Field, Inherited = false)]
	public sealed class NonSerializedAttribute : Attribute {
		public NonSerializedAttribute() {
		}
	}
}
