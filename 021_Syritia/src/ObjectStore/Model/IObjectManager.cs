using System;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Finds and creates the objects of a solution.
	/// </summary>
	public interface IObjectManager
	{
		IObject GetObject(long id);

		IObject GetObject(string[] path);

		IObject GetObject(string path);

		IObject CreateObject(Type type);

		IObject CreateObject(Type type, string name);

		IObject CreateObject(Type type, IRoot root);

		IObject CreateObject(Type type, IRoot root, string name);
	}
}
