/*
 * SimpleNaming returns names unchanged in both directions. SubFolderFilter matches only items that
 * are domain catalog folders.
 */
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	internal class SimpleNaming : Syritia.ObjectStore.INaming
	{
		#region INaming

		public string Complete(string name)
		{
			return name;
		}
	
		public string Extract(string completeName)
		{
			return completeName;
		}

		#endregion // INaming
	}

	internal class SubFolderFilter : IFilter
	{
		#region IFilter

		public bool Match(object item)
		{
			return item is IDomainCatalogFolder;
		}
		#endregion // IFilter
	}
}
