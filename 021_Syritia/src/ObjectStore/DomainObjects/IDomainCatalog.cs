using System.Collections.Generic;
using System.Globalization;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A catalog: the domain root that holds module types and exemplars in folders.
	/// </summary>
	public interface IDomainCatalog : IDomainRoot
	{
		IList<IDomainCatalogFolder> SubFolders { get; }

		IDomainModuleType GetModuleType(string moduleTypeName);

		CatalogMode Mode { get; }

		bool IsLocal { get; }

		string ContentType { get; set; }

		ImageItem Picture { get; set; }

		IList<IDomainObject> AssignedContents { get; }

		ImageItem GetPicture(CultureInfo culture, bool thumb);

		void SetPicture(CultureInfo culture, ImageItem value);
	}
}
