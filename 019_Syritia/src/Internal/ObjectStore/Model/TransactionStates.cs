using System;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Indicates the state of a transaction on a specific transaction domain.
	/// </summary>
  [Serializable]
	public enum TransactionStates
	{
		/// <summary>
		/// Transaction has just been created and is not active yet.
		/// </summary>
		created,
		/// <summary>
		/// Transaction has been set to the state active and accepts changes to the repository. Changes are held in a cache so that they can be rolled back.
		/// </summary>
		active,
		/// <summary>
		/// Transaction has been committed. All changes have been forwarded to the backend so that they are valid also in the persistent repository.
		/// </summary>
		committed,
		/// <summary>
		/// Transaction has failed when trying to be committed to the persistent repository. The transaction will be destroyed afterwards.
		/// </summary>
		failed,
		/// <summary>
		/// Transaction has been destroyed. The accessory objects for this transaction can be removed and for this reason the transaction is not valid any more.
		/// </summary>
		destroyed
	}
}
