using System;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Gives the wire encoding of a parameter, a return value or a struct field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field)]
	public sealed class SyritiaMarshalAsAttribute : Attribute
	{
		private readonly SyritiaMarshalType marshalType;

		public SyritiaMarshalAsAttribute(SyritiaMarshalType marshalType)
		{
			this.marshalType = marshalType;
		}

		public SyritiaMarshalType MarshalType
		{
			get { return marshalType; }
		}
	}
}
