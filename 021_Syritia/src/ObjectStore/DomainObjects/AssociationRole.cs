namespace Syritia.ObjectStore.DomainObjects {
	/// <summary>
	/// Consumer is the role used when only a name is given to AssociationAttribute.
	/// </summary>
	public enum AssociationRole {
		Supplier,
		Consumer
	}
}
