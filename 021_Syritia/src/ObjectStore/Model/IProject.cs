namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// A project of a solution.
	/// </summary>
	public interface IProject : IRoot, Syritia.ObjectStore.DomainObjects.IDomainRoot
	{
	}
}
