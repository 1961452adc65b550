/*
 * Marker attribute that can be applied only to enums; it is not inherited and carries no data.
 */
namespace System
{
	[AttributeUsage(AttributeTargets.Enum, Inherited=false)]
	public class FlagsAttribute : Attribute
	{
		public FlagsAttribute()
		{
		}
	}
}
