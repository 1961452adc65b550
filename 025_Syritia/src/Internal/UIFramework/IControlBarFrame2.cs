using System;
using System.ComponentModel.Design;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// represents a controlbar frame
	/// </summary>
	/// <remarks>
	/// Implementes IServiceProvider because
	/// the framework window lets you add various services. Use AddService and RemoveService to
	/// work with aditional services
	/// </remarks>
	public interface IControlBarFrame2 : IFrameworkWindow2, IServiceContainer
	{
        /// <summary>
		/// the identifier of the controlbarframe
		/// </summary>
        string SystemName { get; }		
		/// <summary>
		/// activates this controlbar
		/// </summary>
		void Activate();
	}
}
