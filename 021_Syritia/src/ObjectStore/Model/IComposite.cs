/*
 * Extends IObject with an ordered list of children that can be reached by name, and with checks
 * and operations for adding, moving, overriding and removing children.
 */
using System;
using System.Collections.Generic;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// An object that holds children.
	/// </summary>
	public interface IComposite : IObject
	{
		IList<IObject> Children { get; }

		/// <summary>The child of that name, or null.</summary>
		IObject this[string name] { get; set; }

		IObject Add(IObject obj);

		bool Contains(string name);

		IEnumerable<T> GetChildren<T>() where T : class;

		/// <summary>
		/// The type parameter lets the value keep its static type; the result is the new IProperty.
		/// </summary>
		IProperty CreateProperty<T>(string name, T value);

		IObject AddNew(Type type, string name);

		/// <summary>
		/// Each Can method reports through the CanResult it is handed.
		/// </summary>
		bool CanAdd(IObject obj, CanResult reason);

		/// <summary>
		/// index is a position in the new parent's Children list.
		/// </summary>
		bool CanMove(IObject obj, IComposite newParent, int index, CanResult reason);

		bool CanOverride(IObject source, IObject target, CanResult reason);

		bool CanRemove(IObject obj, CanResult reason);

		void Move(IObject obj, IComposite newParent, int index);

		void Override(IObject source, IObject target);
	}
}
