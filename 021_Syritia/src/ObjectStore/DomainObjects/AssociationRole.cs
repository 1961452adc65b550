namespace Syritia.ObjectStore.DomainObjects {
	/// <summary>
	/// Consumer is the role used when only a name is given to AssociationAttribute.
	/// </summary>
	public enum AssociationRole {
		Supplier,
		Consumer,
		// The names of another version: the side that holds the references, and the side that sees them.
		Source = Supplier,
		Target = Consumer
	}
}
