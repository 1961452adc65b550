namespace Syritia.ObjectStore.DomainObjects {
	/// <summary>
	/// Specifies the role of a composition between two domain objects. A composition can only have a parent or a child.
	/// </summary>
	public enum CompositionRole {
		// The object is the child of a composition (normally part of a container).
		Child,

		// The domain object is the parent of a composition (normally the underlying container).
		Parent
	}
}
