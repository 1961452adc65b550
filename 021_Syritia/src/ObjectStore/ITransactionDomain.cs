namespace Syritia.ObjectStore {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Holds an undo stack and a redo stack of transactions and at most one current transaction. A
	/// transaction opened with StartTransaction must end with exactly one CommitTransaction or
	/// RollbackTransaction. StartTransactionIf returns false instead of starting, so callers should
	/// commit or roll back only when it returned true. Each domain is bound to a thread through
	/// IObjectStore.CurrentTransactionDomain. UndoRedoChanged reports changes to either stack. The
	/// Undoing and Redoing events come before each step, and Undone and Redone come after it.
	/// </summary>
	public interface ITransactionDomain {
		/// <summary>
		/// Occurs if the Undo stack or the Redo stack have been changed by operations or the
		/// command assigned to a transaction.
		/// </summary>
		event EventHandler<UndoRedoChangedEventArgs> UndoRedoChanged;

		/// <summary>
		/// Occurs if an transaction shall be undone.
		/// </summary>
		event EventHandler<UndoRedoEventArgs> UndoingTransaction;
		/// <summary>
		/// Occurs if an transaction shall be redone.
		/// </summary>
		event EventHandler<UndoRedoEventArgs> RedoingTransaction;
		/// <summary>
		/// Occurs after a transaction was undone.
		/// </summary>
		event EventHandler<UndoRedoEventArgs> UndoneTransaction;
		/// <summary>
		/// Occurs after a transaction was redone.
		/// </summary>
		event EventHandler<UndoRedoEventArgs> RedoneTransaction;

		/// <summary>
		/// Gets the name of the transaction domain.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the current transaction.
		/// </summary>
		ITransaction CurrentTransaction { get; }

		/// <summary>
		/// Gets the undo stack containing the transactions which can be undone.
		/// </summary>
		IList<ITransaction> UndoStack { get; }

		/// <summary>
		/// Gets the redo stack containing the transactions which can be redone.
		/// </summary>
		IList<ITransaction> RedoStack { get; }

		/// <summary>
		/// Gets a value that specifies whether the transaction domain is active.
		/// </summary>
		bool IsTransactionActive { get; }

		/// <summary>
		/// Gets the transaction which will usually be undone by the next call of Undo().
		/// </summary>
		ITransaction NextUndo { get; }

		/// <summary>
		/// Gets the transaction which will usually be redone by the next call of Redo().
		/// </summary>
		ITransaction NextRedo { get; }

		/// <summary>
		/// Gets whether commands are pending within this transaction domain.
		/// </summary>
		bool CommandsPending { get; }

		/// <summary>
		/// Begins a new transaction with a specified name.
		/// </summary>
		/// <param name="name">The specified name of the transaction.</param>
		void StartTransaction(string name);

		/// <summary>
		/// Begins a new transaction with a specified command.
		/// </summary>
		/// <param name="command">The specified command.</param>
		void StartTransaction(ICommand command);

		/// <summary>
		/// Tries to begin a new transaction with a specified name.
		/// </summary>
		/// <param name="name">The specified name of the transaction.</param>
		/// <returns><c>true</c>if the start was successful; otherwise, <c>false</c>.</returns>
		bool StartTransactionIf(string name);

		/// <summary>
		/// Tries to begin a new transaction with a specified command.
		/// </summary>
		/// <param name="command">The specified command.</param>
		/// <returns><c>true</c>if the start was successful; otherwise, <c>false</c>.</returns>
		bool StartTransactionIf(ICommand command);

		/// <summary>
		/// Commits the current transaction.
		/// </summary>
		void CommitTransaction();

		/// <summary>
		/// Commits the current transaction.
		/// </summary>
		/// <param name="created">Specifies whether the transaction found has created any domain object.</param>
		void CommitTransaction(bool created);

		/// <summary>
		/// Undoes the current transaction.
		/// </summary>
		void RollbackTransaction();

		/// <summary>
		/// Undoes the current transaction.
		/// </summary>
		/// <param name="created">Specifies whether this method has created any domain object.</param>
		void RollbackTransaction(bool created);

		/// <summary>
		/// Undoes the topmost transaction in the Undo stack.
		/// </summary>
		void Undo();

		/// <summary>
		/// Undoes the specified transaction in the Undo stack.
		/// </summary>
		/// <param name="transaction">The specified transaction.</param>
		void Undo(ITransaction transaction);

		/// <summary>
		/// Redoes the topmost transaction in the Redo stack.
		/// </summary>
		void Redo();

		/// <summary>
		/// Redoes the specified transaction in the Redo stack.
		/// </summary>
		/// <param name="transaction">The specified transaction.</param>
		void Redo(ITransaction transaction);

		/// <summary>
		/// Removes all transactions from Undo stack and the Redo stack.
		/// </summary>
		void ClearTransactions();

		/// <summary>
		/// Closes the current transaction domain.
		/// </summary>
		void Close();
	}
}
