using System;
using System.Globalization;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// A domain object: one node of a domain model, named and held by its parent's composition.
	/// </summary>
	public interface IDomainObject
	{
		/// <summary>The domain interface this object implements, e.g. typeof(ISignalPort).</summary>
		Type InterfaceType { get; }

		/// <summary>The object whose composition holds this one; null for a root.</summary>
		IDomainObject Parent { get; }

		/// <summary>The name, unique within the composition that holds the object.</summary>
		string Name { get; set; }

		/// <summary>Removes the object from its parent's composition.</summary>
		void Remove();

		string ToString(CultureInfo culture);

		string ToString(bool fullName);

		string ToString(bool fullName, CultureInfo culture);
	}
}
