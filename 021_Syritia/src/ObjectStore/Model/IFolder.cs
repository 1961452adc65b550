namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A composite that holds sub folders.
	/// </summary>
	public interface IFolder : IComposite
	{
		IFolder AddFolder();

		IFolder AddFolder(string name);

		string DisplayName { get; set; }

		string Description { get; set; }
	}
}
