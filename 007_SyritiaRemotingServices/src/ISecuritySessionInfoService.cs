using System;
using System.ComponentModel;

using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// Provides security role management informations.
	/// </summary>
	/// <remarks>
	/// This interface is for internal use only.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface ISecuritySessionInfoService
	{
		/// <summary>
		/// Returns the management role of the current session.
		/// </summary>
		[RemotingMethod(1)]
		[return: SyritiaMarshalAs(SyritiaMarshalType.String)]
		string GetRoleName();

		/// <summary>
		/// Determines whether a service is allowed.
		/// </summary>
		/// <param name="provider">The service provider.</param>
		/// <param name="service">The service identifier.</param>
		/// <param name="methodHandle">The method handle.</param>
		/// <param name="args">The arguments.</param>
		/// <returns>
		/// <c>true</c> if the service call is allowed; otherwise, <c>false</c>.
		/// </returns>
		[RemotingMethod(2)]
		bool IsServiceCallAllowed([SyritiaMarshalAs(SyritiaMarshalType.String)] string provider, [SyritiaMarshalAs(SyritiaMarshalType.String)] string service, int methodHandle, params object[] args);
	}
}
