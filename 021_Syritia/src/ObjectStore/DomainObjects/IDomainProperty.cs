namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A property that a domain interface declares, as opposed to an extended property added at run time.
	/// </summary>
	public interface IDomainProperty : Syritia.ObjectStore.Model.IProperty, IDomainObject
	{
	}
}
