namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Chooses the items a list shows.
	/// </summary>
	public interface IFilter
	{
		bool Match(object item);
	}
}
