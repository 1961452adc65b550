namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The top of a tree of a solution: a catalog, lexicon or project.
	/// </summary>
	public interface IRoot : IFolder
	{
		bool IsDirty { get; }

		IObjectManager ObjectManager { get; }
	}
}
