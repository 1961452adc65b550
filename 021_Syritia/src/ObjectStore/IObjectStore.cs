namespace Syritia.ObjectStore {
	using System;

	using Syritia.ObjectStore.DomainObjects;
	using Syritia.ObjectStore.Model;

	/// <summary>
	/// Represents a service interface for object stores.
	/// </summary>
	public interface IObjectStore : IDisposable {
		/// <summary>
		/// Occurs when an object store is about to change in the background.
		/// </summary>
		event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanging;

		/// <summary>
		/// Occurs when an object store was changed in the background.
		/// </summary>
		event EventHandler<ObjectStoreChangeEventArgs> ObjectStoreChanged;

		/// <summary>
		/// Occurs when a domain object was created.
		/// </summary>
		event EventHandler<CreatingDomainObjectEventArgs> CreatingDomainObject;

		/// <summary>
		/// Occurs if a new transaction domain was added, removed or changed.
		/// </summary>
		event EventHandler<EventArgs> TransactionDomainChanged;

		/// <summary>
		/// Gets the solution of this object store.
		/// </summary>
		ISolution Solution { get; }

		/// <summary>
		/// Gets the global string pool of this object store.
		/// </summary>
		IGlobalStringPool GlobalStringPool { get; }

		/// <summary>
		/// Gets or sets the transaction domain which is assigned to the current context, i.e. thread.
		/// </summary>
		ITransactionDomain CurrentTransactionDomain { get; set; }

		/// <summary>
		/// Gets the specified catalog for this object store.
		/// </summary>
		ICatalogRegistry CatalogRegistry { get; }

		/// <summary>
		/// Gets the configuration of this object store to load the plug- in assemblies.
		/// </summary>
		ObjectStoreConfiguration Configuration { get; }

		/// <summary>
		/// Gets the object manager of this object store.
		/// </summary>
		IObjectManager ObjectManager { get; }
		/// <summary>
		/// Gets the clipboard manager of this object store. The current transaction domain is tied
		/// to the thread, so code on another thread must set CurrentTransactionDomain before
		/// starting transactions. GetService returns null rather than a service when none of type T
		/// is available, so callers must check its result.
		/// </summary>
		IClipboardManager ClipboardManager { get; }

		/// <summary>
		/// Gets the domain object manager which is normally used by the renderer.
		/// </summary>
		IDomainObjectManager DomainObjectManager { get; }

		/// <summary>
		/// Creates a new transaction domain.
		/// </summary>
		/// <returns>The transaction domain created.</returns>
		ITransactionDomain CreateTransactionDomain();

		/// <summary>
		/// Executes the implemented method of a specified service.
		/// </summary>
		/// <typeparam name="T">Specifies the service type.</typeparam>
		/// <returns>Either a service of type T or null if no service is available.</returns>
		T GetService<T>() where T : class;

		/// <summary>
		/// Gets the message handler which is used by object store operations.
		/// </summary>
		IMessageHandler MessageHandler { get; }

		/// <summary>
		/// Gets the command recorder of this object store.
		/// </summary>
		IRecorder Recorder { get; }

		/// <summary>
		/// Checks the loaded object store for problems.
		/// </summary>
		/// <param name="repair"><c>True</c> causes repair of problems without any feedback; otherwise, <c>false</c>.</param>
		void Validate(bool repair);
	}
}
