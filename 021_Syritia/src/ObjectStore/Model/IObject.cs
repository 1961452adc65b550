using System;
using System.Collections.Generic;
using System.Globalization;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// An object of the object store: a node of a solution's tree with an id, a name and properties.
	/// </summary>
	public interface IObject
	{
		long Id { get; }

		string Name { get; set; }

		Type InterfaceType { get; }

		IComposite Parent { get; }

		IRoot Root { get; }

		IModule ModuleHead { get; }

		IList<IProperty> Properties { get; }

		bool CanAdd(IComposite parent, CanResult result);

		IList<IObject> GetCustomers();

		IList<IObject> GetCustomers(Type type);

		string[] GetRelativePath(IObject target);

		string[] GetAbsolutePath();

		bool IsDescendant(IObject obj);

		IObject Select(string[] path);

		void Remove();
	}
}
