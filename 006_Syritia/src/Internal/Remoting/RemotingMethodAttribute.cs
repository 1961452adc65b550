using System;

namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Fixes the wire index of a service method. Methods without it take their 1-based position in
	/// the interface that declares them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RemotingMethodAttribute : Attribute
	{
		private readonly short index;

		public RemotingMethodAttribute(short index)
		{
			this.index = index;
		}

		public short Index
		{
			get { return index; }
		}
	}
}
