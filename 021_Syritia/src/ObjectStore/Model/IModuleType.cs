namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A module type: its member is the exemplar that new modules are copied from.
	/// </summary>
	public interface IModuleType : IComposite
	{
		IModuleType BaseType { get; }

		IModule Member { get; }

		IModule CreateExemplar(IRoot root);

		bool IsExemplarOfType(IModule obj);

		bool IsSubtypeOf(IModuleType type);
	}
}
