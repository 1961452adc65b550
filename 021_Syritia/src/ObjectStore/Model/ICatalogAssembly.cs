using System.Collections.Generic;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The module types that a catalog holds.
	/// </summary>
	public interface ICatalogAssembly : IComposite
	{
		IEnumerable<IModuleType> ModuleTypes { get; }

		IModuleType GetModuleType(string name);
	}
}
