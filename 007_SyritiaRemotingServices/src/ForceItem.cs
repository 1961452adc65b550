using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// An entry of the force list: the symbolic variable name and the value it is forced to.
	/// </summary>
	public struct ForceItem
	{
		[SyritiaMarshalAs(SyritiaMarshalType.String)]
		public string VariableName;

		[SyritiaMarshalAs(SyritiaMarshalType.ByteString)]
		public object Value;
	}
}
