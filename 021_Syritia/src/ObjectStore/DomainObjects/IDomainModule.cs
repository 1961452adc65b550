namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A module: a domain object made from a module type.
	/// </summary>
	public interface IDomainModule : IDomainObject
	{
		IDomainModuleType ModuleType { get; }

		object Image { get; set; }

		bool IsExemplarHead { get; }

		bool IsModuleHead { get; }
	}
}
