/*
 * Declares what sets the top of a domain tree apart from other domain objects. It carries display
 * texts with per-culture overloads, a version and its contents. It also lists the catalogs it uses
 * and reports its connection string and state flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// The top of a domain tree: a catalog or a project.
	/// </summary>
	public interface IDomainRoot : IDomainObject
	{
		string DisplayName { get; set; }

		string Description { get; set; }

		Version Version { get; set; }

		IList<IDomainObject> Contents { get; }

		IList<IDomainCatalog> UsedCatalogs { get; }

		string ConnectionString { get; }

		bool IsWorkingItem { get; }

		bool Released { get; }

		bool IsDirty { get; }

		bool ReadOnly { get; }

		/// <summary>
		/// Per-culture overloads of DisplayName and Description, taking an explicit CultureInfo.
		/// </summary>
		void SetDisplayName(CultureInfo culture, string value);

		string GetDisplayName(CultureInfo culture);

		void SetDescription(CultureInfo culture, string value);

		string GetDescription(CultureInfo culture);
	}
}
