namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A folder of a catalog.
	/// </summary>
	public interface ICatalogFolder : IFolder
	{
		new ICatalogFolder AddFolder();

		new ICatalogFolder AddFolder(string name);
	}
}
