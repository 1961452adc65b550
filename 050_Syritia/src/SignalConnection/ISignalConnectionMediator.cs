#pragma warning disable 0108, 0114, 1591 //new keyword hiding, describe member
using System;
using System.ComponentModel;

namespace Syritia.SignalConnection
{
	/// <summary>
	/// Used by HWC.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
    public interface ISignalConnectionMediator
    {
		/// <summary>
		/// Event used from HWC Engine.
		/// </summary>
		bool NewProject();

		/// <summary>
		/// Event used from HWC Engine.
		/// </summary>
		bool OpenProject( Uri uri );

		/// <summary>
		/// Event used from HWC Engine.
		/// </summary>
		bool SaveProject();

		/// <summary>
		/// Event used from HWC Engine.
		/// </summary>
		bool CloseProject();
	}
}
