/*
 * Accepts any domain object except the automation root and catalog folders, as a contents filter.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	using Model;

	internal class ContentsFilter : IFilter
	{
		public bool Match(object item)
		{
			return item is IDomainObject && !(item is AutomationRoot) && !(item is CatalogFolder);
		}
	}
}
