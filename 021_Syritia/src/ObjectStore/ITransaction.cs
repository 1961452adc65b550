namespace Syritia.ObjectStore {
	using System.Collections.Generic;

	using Syritia.ObjectStore.DomainObjects;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// One unit of undoable work inside a transaction domain. Every change set is exposed twice:
	/// the Inverse getters describe the direction of Undo, the plain getters the direction of Redo.
	/// Plain objects and domain objects are reported separately, and the overridden maps pair one
	/// object with another. GetChangedProperties and Select look at changes per property of domain
	/// objects.
	/// </summary>
	public interface ITransaction {
		/// <summary>
		/// Gets the transaction domain.
		/// </summary>
		ITransactionDomain Domain { get; }

		/// <summary>
		/// Gets the name of the transaction.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the <see cref="ICommand" /> assigned to this transaction.
		/// </summary>
		ICommand Command { get; }

		/// <summary>
		/// Gets the changed objects of the direction Undo().
		/// </summary>
		ICollection<IObject> GetInverseChangedObjects();

		/// <summary>
		/// Gets the created objects of the direction Undo().
		/// </summary>
		ICollection<IObject> GetInverseCreatedObjects();

		/// <summary>
		/// Gets the removed objects of the direction Undo().
		/// </summary>
		ICollection<IObject> GetInverseRemovedObjects();

		/// <summary>
		/// Gets the overriden objects of the direction Undo().
		/// </summary>
		IDictionary<IObject, IObject> GetInverseOverridenObjects();

		/// <summary>
		/// Gets the changed objects of the direction Redo().
		/// </summary>
		ICollection<IObject> GetChangedObjects();

		/// <summary>
		/// Gets the created objects of the direction Redo().
		/// </summary>
		ICollection<IObject> GetCreatedObjects();

		/// <summary>
		/// Gets the removed objects of the direction Redo().
		/// </summary>
		ICollection<IObject> GetRemovedObjects();

		/// <summary>
		/// Gets the overriden objects of the direction Redo().
		/// </summary>
		IDictionary<IObject, IObject> GetOverridenObjects();

		/// <summary>
		/// Gets the changed domain objects of the direction Undo().
		/// </summary>
		ICollection<IDomainObject> GetInverseChangedDomainObjects();

		/// <summary>
		/// Gets the created domain objects of the direction Undo().
		/// </summary>
		ICollection<IDomainObject> GetInverseCreatedDomainObjects();

		/// <summary>
		/// Gets the removed domain objects of the direction Undo().
		/// </summary>
		ICollection<IDomainObject> GetInverseRemovedDomainObjects();

		/// <summary>
		/// Gets the overriden domain objects of the direction Undo().
		/// </summary>
		IDictionary<IDomainObject, IDomainObject> GetInverseOverridenDomainObjects();

		/// <summary>
		/// Gets the changed domain objects of the direction Redo().
		/// </summary>
		ICollection<IDomainObject> GetChangedDomainObjects();

		/// <summary>
		/// Gets the created domain objects of the direction Redo().
		/// </summary>
		ICollection<IDomainObject> GetCreatedDomainObjects();

		/// <summary>
		/// Gets the removed domain objects of the direction Redo().
		/// </summary>
		ICollection<IDomainObject> GetRemovedDomainObjects();

		/// <summary>
		/// Gets the overriden domain objects of the direction Redo().
		/// </summary>
		IDictionary<IDomainObject, IDomainObject> GetOverridenDomainObjects();

		/// <summary>
		/// Gets a list of changed properties for a specified domain object.
		/// </summary>
		IList<string> GetChangedProperties(IDomainObject domainObj);

		/// <summary>
		/// Gets all domain objects having a specified changed property.
		/// </summary>
		IList<T> Select<T>(string propertyName) where T : class;
	}
}
