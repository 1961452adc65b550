using System.Collections.Generic;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Lets a domain object hand out its root and children directly, without walking the tree.
	/// </summary>
	public interface IDomainObjectExtra
	{
		IDomainRoot Root { get; }

		IEnumerable<IDomainObject> Children { get; }
	}
}
