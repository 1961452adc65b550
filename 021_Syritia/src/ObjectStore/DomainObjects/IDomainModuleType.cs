using System;
using System.Globalization;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A module type of a catalog: its member is the exemplar that new modules are copied from.
	/// </summary>
	public interface IDomainModuleType : IDomainObject
	{
		string SimpleName { get; set; }

		string DisplayName { get; set; }

		string Description { get; set; }

		bool IsAbstract { get; set; }

		IDomainModuleType BaseType { get; }

		Version Version { get; set; }

		/// <summary>The name of the catalog the type comes from.</summary>
		string SourceCatalogName { get; }

		IDomainModule Member { get; }

		DateTime CreationTime { get; }

		DateTime LastModifyTime { get; }

		ImageItem MemberImage { get; set; }

		bool IsExemplarOfType(IDomainModule obj);

		bool IsSubtypeOf(IDomainModuleType type);

		void SetDisplayName(CultureInfo culture, string value);

		string GetDisplayName(CultureInfo culture);

		void SetDescription(CultureInfo culture, string value);

		string GetDescription(CultureInfo culture);
	}
}
