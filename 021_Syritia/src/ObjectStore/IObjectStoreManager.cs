namespace Syritia.ObjectStore {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Provides methods for the creation and expiration of the services.
	/// </summary>
	public interface IObjectStoreManager {
		/// <summary>
		/// Gets the default <see cref="IObjectStore" /> service.
		/// </summary>
		IObjectStore Default { get; }

		/// <summary>
		/// Gets an array of the services of this domain.
		/// </summary>
		IEnumerable<IObjectStore> Services { get; }

		/// <summary>
		/// Gets the unique value that associates a given object store service in the current domain.
		/// </summary>
		/// <param name="service">The object store service.</param>
		/// <returns>A unique value that associates the object store service.</returns>
		Guid GetId(IObjectStore service);

		/// <summary>
		/// Gets the object store that associates the specified unique value in the current domain.
		/// </summary>
		/// <param name="id">A unique value that associates an object store service.</param>
		/// <returns>Either the specified object store or null if no object store could be associated with the specified unique value.</returns>
		IObjectStore GetObjectStore(Guid id);

		/// <summary>
		/// Creates a new service.
		/// </summary>
		/// <remarks>
		/// This method cares about synchronization among all the computers having access to the
		/// repository.
		/// </remarks>
		/// <returns>The created object store service.</returns>
		IObjectStore Create();
	}
}
