namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A project: the domain root that holds the objects a user builds.
	/// </summary>
	public interface IDomainProject : IDomainRoot
	{
	}
}
