namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A catalog of a solution.
	/// </summary>
	public interface ICatalog : IRoot, Syritia.ObjectStore.DomainObjects.IDomainRoot
	{
		ICatalogAssembly CatalogAssembly { get; }

		IModuleType GetModuleType(string name);
	}
}
