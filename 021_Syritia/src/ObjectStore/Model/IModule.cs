namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A module: an object made from a module type.
	/// </summary>
	public interface IModule : IComposite
	{
		IModuleType ModuleType { get; }

		IModule Subject { get; }

		bool IsModuleHead { get; }
	}
}
