using System;
using System.Collections;

namespace Syritia.UIFramework {
	/// <summary>
	/// Obsolete; replaced by a generic dictionary.
	/// </summary>
	[Obsolete("Use generic implementation instead", true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IControlBarFrameDictionary : IDictionary {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Gets the instance representing the control bar frame which has the
		/// specified system name (locale independent).
		/// </summary>
		/// <param name="key">
		/// System name (locale independent) of the control bar frame.
		/// </param>
		/// <value>
		/// The <see cref="Syritia.UIFramework.IControlBarFrame" /> instance with the
		/// specified key or <c>null</c> if it could not be found.
		/// </value>
		IControlBarFrame this[ string key ] { get; }
		//--------------------------------------------------------------------------------
	}
}
