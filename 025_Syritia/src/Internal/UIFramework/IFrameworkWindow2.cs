using System.ComponentModel.Design;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// defines the base of what a framework window should represent; 
	/// </summary>
	public interface IFrameworkWindow2 : IServiceContainer
	{
		/// <summary>
		/// returns the IControl context
		/// </summary>
		object Control { get; }
		/// <summary>
		/// gets a value that indicates the context of the focused framework window
		/// </summary>
		string WindowContext { get; } 
	}
}
