/*
 * Describes a catalog folder as a domain object. Its texts and picture can be read for the current
 * language or for a given culture. It holds Contents and SubFolders lists and a separate
 * AssignedContents list.
 */
using System.Collections.Generic;
using System.Globalization;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A folder of a catalog.
	/// </summary>
	public interface IDomainCatalogFolder : IDomainObject
	{
		string DisplayName { get; set; }

		string Description { get; set; }

		IList<IDomainObject> Contents { get; }

		IList<IDomainCatalogFolder> SubFolders { get; }

		void SetDisplayName(CultureInfo culture, string value);

		string GetDisplayName(CultureInfo culture);

		void SetDescription(CultureInfo culture, string value);

		string GetDescription(CultureInfo culture);

		ImageItem Picture { get; set; }

		IList<IDomainObject> AssignedContents { get; }

		/// <summary>
		/// The thumb flag asks for the thumbnail form instead of the full picture.
		/// </summary>
		ImageItem GetPicture(CultureInfo culture, bool thumb);

		void SetPicture(CultureInfo culture, ImageItem value);
	}
}
