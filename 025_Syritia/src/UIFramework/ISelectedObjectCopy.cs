/*
 * Exposes the current selection as a selected object, a focused object, a property name and a
 * context string.
 */
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace Syritia.UIFramework
{
	public interface ISelectedObject
	{
		object SelectedObject { get; }

		/// <summary>
		/// Hidden from IntelliSense but still callable; it is the only member typed as a
		/// non-generic sequence.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		IEnumerable SelectedObjects { get; }
		object FocusedObject { get; }
		string PropertyName { get; }
		string SelectionContext { get; }
	}
}
