namespace Syritia.Internal.ObjectStore.Model
{
  using System;
  using System.Globalization;
  using System.Security.Principal;
  using System.Collections;
  using System.Collections.Generic;
  using Syritia.ObjectStore;
  using Syritia.Internal.ObjectStore.Common;

  /// <summary>Implements the <see cref="Syritia.ObjectStore.ITransactionDomain"/> interface.</summary>
  internal sealed class TransactionDomain : ITransactionDomain
  {
    /// <summary>Called after <see cref="UndoRedo"/> is changed.</summary>
    /// <remarks>The event handlers must not access a <see cref="UndoRedo"/> object.</remarks>
    public event EventHandler<UndoRedoChangedEventArgs> UndoRedoChanged;

    /// <summary>Called before command is redone, see <see cref="UndoRedo.Redo"/>.</summary>
    /// <remarks>The event handlers must not access a <see cref="UndoRedo"/> object.</remarks>
    public event EventHandler<UndoRedoEventArgs> RedoingTransaction;

    /// <summary>Called after a command is redone, see <see cref="UndoRedo.Redo"/>.</summary>
    /// <remarks>The event handlers must not access a <see cref="UndoRedo"/> object.</remarks>
    public event EventHandler<UndoRedoEventArgs> RedoneTransaction;

    /// <summary>Called after a command is undone, see <see cref="UndoRedo.Undo"/>.</summary>
    /// <remarks>The event handlers must not access a <see cref="UndoRedo"/> object.</remarks>
    public event EventHandler<UndoRedoEventArgs> UndoneTransaction;

    /// <summary>Called before a command is undone, see <see cref="UndoRedo.Undo"/>.</summary>
    /// <remarks>The event handlers must not access a <see cref="UndoRedo"/> object.</remarks>
    public event EventHandler<UndoRedoEventArgs> UndoingTransaction;

    /// <summary>Represents state of a transaction domain.</summary>
    enum State
    {
      idle,
      StartTransaction,
      CommitTransaction,
      RollbackTransaction,
      Undo,
      Redo
    }

    /// <summary>The <see cref="ContextData"/>(the principal and the culture) of this transaction domain.</summary>
    ClientCallContextData contextData;

    /// <summary>The index of the current <see cref="Transaction"/>.</summary>
    int position = -1;

    /// <summary>The <see cref="ObjectStore"/> this transaction domain belongs to.</summary>
    ObjectStore objectStore;

    /// <summary>The list of <see cref="Transaction"/> objects.</summary>
    List<Transaction> transactions;

    /// <summary>
    /// Guards against reentrancy; every public operation throws InvalidOperationException unless
    /// the state is idle, which also stops event handlers from starting an undo, redo or
    /// transaction while one is running.
    /// </summary>
    State state;

    readonly object lockObject = new object();

    internal TransactionDomain(ObjectStore objectStore, ClientCallContextData contextData)
    {
      if (objectStore == null)
        throw new ArgumentNullException("objectStore");
      if (contextData == null)
        throw new ArgumentNullException("contextData");
      this.objectStore = objectStore;
      this.contextData = contextData;
      transactions = new List<Transaction>(64);
    }

    /// <summary>Gets the <see cref="ObjectStore"/> this <see cref="TransactionDomain"/> belongs to.</summary>
    public ObjectStore ObjectStore
    {
      get { return objectStore; }
    }

    /// <summary>Gets the <see cref="ObjectManager"/> this <see cref="TransactionDomain"/> belongs to.</summary>
    public ObjectManager ObjectManager
    {
      get { return objectStore.ObjectManager; }
    }

    #region ITransactionDomain Members
    /// <summary>Gets the name of this <see cref="TransactionDomain"/>.</summary>
    /// <value>The name of this <see cref="TransactionDomain"/>.</value>
    public string Name
    {
      get
      {
        if (contextData != null && contextData.Principal != null && contextData.Principal.Identity != null)
        {
          return contextData.Principal.Identity.Name;
        }
        return null;
      }
    }

    /// <summary>Gets the call dependent context data.</summary>
    /// <value>The call dependent context data.</value>
    public ClientCallContextData ContextData
    {
      get { return contextData.Clone() as ClientCallContextData; }
    }

    /// <summary>Gets or sets the undo capacity, the number of commands to be saved.</summary>
    /// <value>The undo capacity, the number of commands to be saved.</value>
    public int UndoCapacity
    {
      get { return transactions.Capacity; }
      set
      {
        if (value < 1)
          throw new ArgumentOutOfRangeException("value");
        // Drops the oldest entries first, so the newest history survives a smaller capacity; for
        // example, with 10 entries and a new capacity of 6, entries 0 to 3 are destroyed.
        if (value < transactions.Count)
        {
          while (transactions.Count > value)
          {
            transactions[0].Destroy();
            transactions.RemoveAt(0);
            // This code has been placed in the loop, to ensure consistency of internal variables in case of any exception, especially the objects being destroyed.
            if (position >= 0)
              position--;
          }
        }
        // Setting the capacity below Count would throw, so it happens only after the list has been
        // trimmed.
        transactions.Capacity = value;
        if (UndoRedoChanged != null)
        {
          UndoRedoChangedEventArgs e = new UndoRedoChangedEventArgs(position, transactions.Count, transactions.Capacity, GetHistory());
          UndoRedoChanged(this, e);
        }
      }
    }

    /// <summary>Gets the current <see cref="Transaction"/> object.</summary>
    /// <value>The current <see cref="Transaction"/> object, or <c>null</c> if there is none.</value>
    public Transaction CurrentTransaction
    {
      get { return objectStore.CurrentTransaction; }
    }

    /// <summary>Gets a boolean indicating whether a <see cref="Transaction"/> is active.</summary>
    /// <value>The content of this property is <c>true</c>, if a <see cref="Transaction"/> is active. Otherwise, it is <c>false</c>.</value>
    public bool IsTransactionActive
    {
      get { return objectStore.IsTransactionActive; }
    }

    /// <summary>Gets the next <see cref="Transaction"/> object that will be undone.</summary>
    public Transaction NextUndo
    {
      get
      {
        // Starts at position and walks backwards, skipping hidden transactions, so it returns null
        // when only hidden ones remain below position.
        for (int i = position; i >= 0; i--)
        {
          Transaction t = transactions[i];
          if (!t.Hidden)
            return t;
        }
        return null;
      }
    }

    /// <summary>Gets the next <see cref="Transaction"/> object that will be redone.</summary>
    public Transaction NextRedo
    {
      get
      {
        // Reads transactions[i + 1], so the scan covers only entries above position; it returns
        // null when position is already the last index.
        for (int i = position; i < transactions.Count - 1; i++)
        {
          Transaction t = transactions[i + 1];
          if (!t.Hidden)
            return t;
        }
        return null;
      }
    }

    /// <summary>Gets a boolean indicating, if there are any open recordings.</summary>
    /// <value>The content of this property is <c>true</c>, if there are any <see cref="Recording"/> objects open. Otherwise, it is <c>false</c>.</value>
    /// <remarks>If there are objects that have not been added to any <see cref="Recording"/> object, this method returns <c>false</c>.</remarks>
    public bool CommandsPending
    {
      // Always returns false, whatever recordings exist.
      get { return false; }
    }

    /// <summary>Undoes the last <see cref="Transaction"/>.</summary>
    /// <exception cref="InvalidOperationException">Another operation of this transaction domain is in progress.</exception>
    /// <remarks>
    /// <para>Some commands are not added to the undo stack and are called hidden commands.</para>
    /// <para>The caller must successfully call <see cref="CommitTransaction()"/> to get the command added to the undo stack.</para>
    /// </remarks>
    public void Undo()
    {
      if (state != State.idle)
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Undo: {0} in progress.", state));
      state = State.Undo;
      try
      {
      // Undoes hidden transactions in turn until one visible transaction has been undone, so a
      // single call also reverses the hidden steps committed after it.
      while (position >= 0)
      {
        Transaction t = transactions[position];
        t.Undoing();
        if (!t.Hidden)
        {
          Helper.RaiseEvent(UndoingTransaction, this, new UndoRedoEventArgs(t));
        }
        // Restores created and removed objects before the originators' mementos are reapplied, so
        // the mementos can refer to those objects again.
        objectStore.ObjectManager.OnUndo(t.CreatedObjects, t.RemovedObjects);
        foreach (AutomationObject originator in t.Originators)
        {
          originator.SetMemento(t);
        }
        objectStore.OnTransactionCommitted(t, true);
        // The position is decremented before Undone and before the events are raised, so handlers
        // see the new position in UndoRedoChangedEventArgs.
        position--;
        t.Undone();
        // Keeps the macro recorder in step by rewinding the command the recorder took while the
        // transaction ran.
        if (objectStore.Recorder.State == RecorderStates.Recording && t.Command != null)
        {
          objectStore.Recorder.Rewind(t.Command);
        }
        if (!t.Hidden)
        {
          Helper.RaiseEvent(UndoRedoChanged, this, new UndoRedoChangedEventArgs(position, transactions.Count, transactions.Capacity, GetHistory()));
          Helper.RaiseEvent(UndoneTransaction, this, new UndoRedoEventArgs(t));
          break;
        }
      }
      }
      finally
      {
        // Reset also when a handler or memento throws, so later operations are still accepted.
        state = State.idle;
      }

      Solution solution = this.ObjectManager.ObjectStore.Solution;

      // set the Solution.IsDirty property to true
      if (!solution.IsDirty)
      {
        if (solution.WorkingProject != null)
        {
          solution.WorkingProject.SetChanged();
        }
        else if (solution.WorkingCatalog != null)
        {
          solution.WorkingCatalog.SetChanged();
        }
        else if (solution.WorkingLexicon != null)
        {
          solution.WorkingLexicon.SetChanged();
        }
      }
    }

    public void Undo(Transaction transaction)
    {
      // Check the validity of input
      if (transaction == null)
        throw new ArgumentNullException("transaction");
      bool matched = false;
      // Only entries at or below position are undoable; a transaction on the redo side is rejected
      // with ArgumentException.
      int i = position;
      for (; i >= 0; i--)
      {
        if (transaction == transactions[i])
        {
          matched = true;
          break;
        }
      }
      if (!matched)
        throw new ArgumentException("Invalid transaction.", "transaction");

      // Solve till transaction
      // Each Undo call may step across several hidden entries, so the loop runs until position
      // has moved below the index i of the target.
      while (position >= i)
      {
        Undo();
      }
    }

    /// <summary>Redoes the last <see cref="Transaction"/>.</summary>
    /// <exception cref="InvalidOperationException">Another operation of this transaction domain is in progress.</exception>
    public void Redo()
    {
      if (state != State.idle)
        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Redo: {0} in progress.", state));
      state = State.Redo;
      try
      {
      bool visibleRedone = false;
      // Redoes hidden transactions until one visible transaction has been redone, and also redoes
      // the hidden transactions that directly follow it, as Undo undid them with it.
      while (position < transactions.Count - 1)
      {
        position++;
        Transaction t = transactions[position];
        t.Redoing();
        if (!t.Hidden)
        {
          Helper.RaiseEvent(RedoingTransaction, this, new UndoRedoEventArgs(t));
        }
        objectStore.ObjectManager.OnRedo(t.CreatedObjects, t.RemovedObjects);
        foreach (AutomationObject originator in t.Originators)
        {
          // Applies the post-change memento, the counterpart of SetMemento used by Undo.
          originator.SetPostMemento(t);
        }
        // Recorder calls wrap Redone and the committed notification, in the same order as a fresh
        // commit.
        if (objectStore.Recorder.State == RecorderStates.Recording && t.Command != null)
        {
          objectStore.Recorder.Recording(t.Command);
        }
        t.Redone();
        objectStore.OnTransactionCommitted(t, false);
        if (objectStore.Recorder.State == RecorderStates.Recording && t.Command != null)
        {
          objectStore.Recorder.Recorded(t.Command);
        }
        if (!t.Hidden)
        {
          Helper.RaiseEvent(UndoRedoChanged, this, new UndoRedoChangedEventArgs(position, transactions.Count, transactions.Capacity, GetHistory()));
          Helper.RaiseEvent(RedoneTransaction, this, new UndoRedoEventArgs(t));
          visibleRedone = true;
        }
        // Stops before the next visible transaction or at the end of the list.
        if (visibleRedone && ((position + 1) >= transactions.Count || !transactions[position + 1].Hidden))
          break;
      }
      }
      finally
      {
        // Reset also when a handler or memento throws, so later operations are still accepted.
        state = State.idle;
      }

      Solution solution = this.ObjectManager.ObjectStore.Solution;

      // set the Solution.IsDirty property to true
      if (!solution.IsDirty)
      {
        if (solution.WorkingProject != null)
        {
          solution.WorkingProject.SetChanged();
        }
        else if (solution.WorkingCatalog != null)
        {
          solution.WorkingCatalog.SetChanged();
        }
        else if (solution.WorkingLexicon != null)
        {
          solution.WorkingLexicon.SetChanged();
        }
      }
    }

    public void Redo(Transaction transaction)
    {
      // Check the validity of input
      if (transaction == null)
        throw new ArgumentNullException("transaction");
      bool matched = false;
      int i = position;
      // Searches only above position, so only redoable transactions are accepted.
      while (i < transactions.Count - 1)
      {
        i++;
        if (transactions[i] == transaction)
        {
          matched = true;
          break;
        }
      }
      if (!matched)
        throw new ArgumentException("Invalid transaction.", "transaction");

      // Solve till transaction
      // Each Redo call may step across several hidden entries, so the loop runs until position
      // has reached the index i of the target.
      while (position < i)
      {
        Redo();
      }
    }


    /// <summary>Resets this transaction domain.</summary>
    /// <remarks>All higher level objects belonging to this transaction domain will be invalidated.</remarks>
    public void Reset()
    {
      InternalReset();
    }

    public void Close()
    {
      // The default domain must outlive its store, so only other domains may be closed.
      if (objectStore.DefaultTransactionDomain == this)
        throw new InvalidOperationException("The default transaction domain can't be deleted.");
      InternalReset();
      objectStore.OnApplicationDomainClosed(this);
    }

    /// <summary>Starts a <see cref="Transaction"/> with the given name.</summary>
    /// <param name="name">The name, the user will see in "Undo" and "Redo" menus.</param>
    /// <exception cref="InvalidOperationException">There is a  <see cref="Transaction"/> in progress, or <see cref="RecorderState"/> is <see cref="State.recording"/>.</exception>
    public void StartTransaction(string name)
    {
      // Checked before taking the lock, so this overload refuses to start a transaction while
      // recording; the ICommand overload allows it and informs the recorder.
      if (objectStore.Recorder.State == RecorderStates.Recording)
        throw new InvalidOperationException("Recording in progress.");
      Transaction transaction;
      lock (lockObject)
      {
        if (state != State.idle)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Start Transaction: {0} in progress.", state));
        state = State.StartTransaction;
        // A null name becomes "<Command n>", where n is Count + 1; with 3 stored transactions it
        // is "<Command 4>". An empty string is kept as given.
        if (name == null)
          name = string.Format(CultureInfo.InvariantCulture, "<Command {0}>", transactions.Count + 1);
        transaction = objectStore.CreateTransaction(this, name);
        transaction.Start();
        state = State.idle;
      }
      Tracing.TraceInformation("Transaction {0} started.", transaction);
    }

    /// <summary>Starts a <see cref="Transaction"/> with the given <see cref="ICommand"/> object.</summary>
    /// <param name="command">The object to be transacted.</param>
    /// <exception cref="InvalidOperationException">There is a  <see cref="Transaction"/> in progress.</exception>
    public void StartTransaction(ICommand command)
    {
      Transaction transaction;
      lock (lockObject)
      {
        if (state != State.idle)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Start Transaction: {0} in progress.", state));
        state = State.StartTransaction;
        transaction = objectStore.CreateTransaction(this, command);
        transaction.Start();
        if (objectStore.Recorder.State == RecorderStates.Recording)
        {
          objectStore.Recorder.Recording(command);
        }
        state = State.idle;
      }
      Tracing.TraceInformation("Transaction {0} started.", transaction);
    }

    /// <summary>Starts a <see cref="Transaction"/> with the given name.</summary>
    /// <param name="name">Name of the command, the user will see in "Undo" and "Redo" menus.</param>
    /// <returns><c>true</c> if a new transaction has been started, <c>false</c> if there was already another active <see cref="Transaction"/>.</returns>
    /// <exception cref="InvalidOperationException">There is a  <see cref="Transaction"/> in progress, or <see cref="RecorderState"/> is <see cref="State.recording"/>.</exception>
    public bool StartTransactionIf(string name)
    {
      // Nests rather than fails: an active transaction of this domain makes the call return false,
      // and the caller passes that value to CommitTransaction(bool) or RollbackTransaction(bool).
      Transaction transaction = objectStore.CurrentTransaction;
      if (transaction != null)
      {
        if (transaction.State != TransactionState.active)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current transaction {0} is in an invalid state.", transaction));
        if (transaction.Domain != this)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current transaction {0} does not belong to this domain.", transaction));
        return false;
      }
      if (objectStore.Recorder.State == RecorderStates.Recording)
        throw new InvalidOperationException("Invalid call during recording.");
      lock (lockObject)
      {
        if (state != State.idle)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Start Transaction If: {0} in progress.", state));
        state = State.StartTransaction;
        // Unlike StartTransaction(string), an empty name is also replaced with the default.
        if (string.IsNullOrEmpty(name))
          name = string.Format(CultureInfo.InvariantCulture, "<Command {0}>", transactions.Count + 1);
        transaction = objectStore.CreateTransaction(this, name);
        transaction.Start();
        state = State.idle;
      }
      Tracing.TraceInformation("Transaction {0} started.", transaction.Name);
      return true;
    }

    /// <summary>Starts a <see cref="Transaction"/> with the given <see cref="ICommand"/> object.</summary>
    /// <param name="command">The <see cref="ICommand"/> object to be transacted.</param>
    /// <returns><c>true</c> if a new transaction has been started, <c>false</c> if there was already another active <see cref="Transaction"/>.</returns>
    /// <exception cref="InvalidOperationException">There is a  <see cref="Transaction"/> in progress.</exception>
    public bool StartTransactionIf(ICommand command)
    {
      Transaction transaction = objectStore.CurrentTransaction;
      if (transaction != null)
      {
        if (transaction.State != TransactionState.active)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current transaction {0} is in an invalid state.", transaction));
        if (transaction.Domain != this)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Current transaction {0} does not belong to this domain.", transaction));
        // A nested command is registered with the outer command instead of starting a transaction
        // of its own.
        if (transaction.Command != null)
        {
          transaction.Command.RegisterSubCommand(command);
        }
        return false;
      }
      lock (lockObject)
      {
        if (state != State.idle)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Start Transaction If: {0} in progress.", state));
        state = State.StartTransaction;
        transaction = objectStore.CreateTransaction(this, command);
        transaction.Start();
        if (objectStore.Recorder.State == RecorderStates.Recording)
        {
          objectStore.Recorder.Recording(command);
        }
        state = State.idle;
      }
      Tracing.TraceInformation("Transaction {0} started.", transaction.Name);
      return true;
    }

    /// <summary>Commits the current <see cref="Transaction"/>.</summary>
    /// <exception cref="InvalidOperationException">There is no  <see cref="Transaction"/>, or another operation of this transaction domain is in progress.</exception>
    public void CommitTransaction()
    {
      Transaction transaction = this.CurrentTransaction;
      if (transaction == null)
      {
        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, ModelResources.ErrorNoActiveTransaction));
      }
      Tracing.TraceInformation("Committing transaction {0}.", transaction);

      string transactionName = null;
      lock (lockObject)
      {
        if (state != State.idle)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Commit Transaction: {0} in progress.", state));
        state = State.CommitTransaction;
        // An empty transaction is committed and cleared but never added to the history, so no undo
        // entry and no UndoRedoChanged event are produced.
        if (transaction.IsEmpty)
        {
          transaction.Commit();
          // transactionName stays null on the non-empty path, so the trace after the lock logs a
          // null name there.
          transactionName = transaction.Name;
          ObjectStore.ClearCurrentTransaction(this);
          Tracing.TraceInformation("Transaction {0} committed.", transactionName);
        }
        else
        {
          if (!transaction.Hidden)
          {
            // A failing committing notification restores idle before rethrowing, so the
            // transaction stays current and can still be rolled back.
            try
            {
              objectStore.OnCommittingTransaction(transaction, false);
            }
            catch
            {
              state = State.idle;
              throw;
            }
          }
          CommitTransaction(transaction);
        }
        state = State.idle;
      }
      Tracing.TraceInformation("Transaction {0} committed.", transactionName);
    }

    /// <summary>Commits the current <see cref="Transaction"/> if it has been created by the caller.</summary>
    /// <param name="created">if true commits, otherwise nothing is done.</param>
    /// <exception cref="InvalidOperationException">There is no  <see cref="Transaction"/>, or another operation of this transaction domain is in progress.</exception>
    public void CommitTransaction(bool created)
    {
      if (created)
      {
        CommitTransaction();
      }
    }

    /// <summary>Aborts a <see cref="Transaction"/> after an exception has occurred.</summary>
    /// <exception cref="InvalidOperationException">Another operation of this transaction domain is in progress.</exception>
    /// <remarks>
    /// <para>After rollback, the highest level state of this transaction domain is restored. 
    /// All the authorative instances(could be retrieved by IO.SelectObjects({class}, true)) of the objects have been updated 
    /// with their state before the transaction has been started. References to these objects in more high level (application) 
    /// objects are now invalid because the references have to be redirected to their new (authorative) instances.</para>
    /// <para>The highest level objects have to run it's own transactions that need rollback, in their catch blocks.</para>
    /// </remarks>
    public void RollbackTransaction()
    {
      string name = null;
      lock (lockObject)
      {
        if (state != State.idle)
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Rollback Transaction: {0} in progress.", state));
        Transaction transaction = CurrentTransaction;
        if (transaction == null)
          return;
        // A transaction in any other state cannot be rolled back; it is only detached from the
        // store.
        if (transaction.State != TransactionState.active && transaction.State != TransactionState.committed)
        {
          objectStore.ClearCurrentTransaction(this);
          return;
        }
        state = State.RollbackTransaction;
        name = transaction.Name;
        RollbackTransaction(CurrentTransaction);
        state = State.idle;
      }
      Tracing.TraceError("Transaction {0} aborted.", name);
    }

    /// <summary>Aborts the current <see cref="Transaction"/> if it has been created by the caller.</summary>
    /// <param name="created">if true aborts, otherwise nothing is done.</param>
    /// <exception cref="InvalidOperationException">Another operation of this transaction domain is in progress.</exception>
    public void RollbackTransaction(bool created)
    {
      if (created)
      {
        RollbackTransaction();
      }
    }

    /// <summary>Clears all <see cref="Transaction"/> objects.</summary>
    public void ClearTransactions()
    {
      // Same effect as InternalReset.
      foreach (Transaction transaction in transactions)
        transaction.Destroy();
      transactions.Clear();
      position = -1;
      if (UndoRedoChanged != null)
      {
        UndoRedoChangedEventArgs e = new UndoRedoChangedEventArgs(position, transactions.Count, transactions.Capacity, GetHistory());
        UndoRedoChanged(this, e);
      }
    }

    /// <summary>Determines whether the specified <see cref="AutomationObject"/> is registered to any <see cref="Transaction"/> as originator.</summary>
    /// <param name="obj">The <see cref="AutomationObject"/> to check.</param>
    /// <returns><c>true</c> if the specified <see cref="AutomationObject"/> is registered to any <see cref="Transaction"/> originator; otherwise, <c>false</c>.</returns>
    public bool IsRegisteredOriginator(AutomationObject obj)
    {
      foreach (Transaction transaction in transactions)
      {
        if (transaction.ContainsOriginator(obj))
          return true;
      }
      return false;
    }

    /// <summary>Returns a <see cref="String"/> with the <see cref="Name"/> member of this instance.</summary>
    /// <returns>The <see cref="Name"/> member of this instance, if not null.</returns>
    public override string ToString()
    {
      string name = Name;
      if (!string.IsNullOrEmpty(name))
        return name;
      return base.ToString();
    }
    #endregion

    #region Helper
    /// <summary>Registers an <see cref="AutomationObject"/> after it has been created by the user.</summary>
    /// <param name="obj">The <see cref="AutomationObject"/> to be registered.</param>
    internal void OnObjectCreated(AutomationObject obj)
    {
      Transaction transaction = objectStore.CurrentTransaction;
      if (transaction != null)
      {
        transaction.OnObjectCreated(obj);
      }
    }

    /// <summary>Notifies the overriden object after a new instance has been created by the user.</summary>
    /// <param name="oldObj">The overriden <see cref="AutomationObject"/>.</param>
    /// <param name="newObj">The overriding <see cref="AutomationObject"/>.</param>
    internal void OnOverride(AutomationObject oldObj, AutomationObject newObj)
    {
      CurrentTransaction.OnOverride(oldObj, newObj);
    }

    /// <summary>Notifies the original repository, that an <see cref="AutomationObject"/> has been removed by the user.</summary>
    /// <param name="obj">The removed <see cref="AutomationObject"/> instance.</param>
    internal void OnObjectRemoved(AutomationObject obj)
    {
      CurrentTransaction.OnObjectRemoved(obj);
    }

    internal void Unlock(AutomationObject obj)
    {
      // Finds the newest transaction that references obj as originator.
      int i = transactions.Count - 1;
      for (; i >= 0; i--)
      {
        if (transactions[i].ContainsOriginator(obj))
          break;
      }
      if (i >= 0)
      {
        // When that transaction lies on the undo side, it and all older entries are dropped so obj
        // is no longer held; otherwise the whole history is cleared.
        if (position >= i)
        {
          for (int j = 0; j <= i; j++)
          {
            transactions[0].Destroy();
            transactions.RemoveAt(0);
            position--;
          }
        }
        else
        {
          ClearTransactions();
        }
      }
    }

    internal void InternalStartTransaction(HiddenCommand command)
    {
      StartTransaction(command);
      // Marks the transaction hidden after it has started, so commit skips the committing
      // notification and no visible history entry appears.
      CurrentTransaction.Hidden = true;
    }

    internal void InternalRollbackTransaction()
    {
      RollbackTransaction();
    }

    internal void InternalCommitTransaction()
    {
      CommitTransaction();
    }

    /// <summary>Register a <see cref="AutomationObject"/> after it has been changed it's system name.</summary>
    /// <param name="obj">The object that changed it's system name.</param>
    /// <param name="oldName">The old system name of <paramref name="obj"/>.</param>
    internal void OnSystemNameChanged(AutomationObject obj, string oldName)
    {
      Transaction transaction = objectStore.CurrentTransaction;
      if (transaction != null)
      {
        transaction.OnRenamed(obj, oldName);
      }
    }

    internal void Validate(ValidationReport report)
    {
      if (contextData == null || contextData.Principal == null || contextData.Principal.Identity == null)
        report.ReportError(this, "Invalid context data!");
      foreach (Transaction transaction in transactions)
      {
        if (transaction == null)
          report.ReportError(this, "Transaction list contains an invalid transaction (null reference)!");
      }
    }

    internal void OnPropertyChanged(AutomationObject obj, string propertyName)
    {
      Transaction transaction = objectStore.CurrentTransaction;
      if (transaction != null)
      {
        transaction.OnPropertyChanged(obj, propertyName);
      }
    }

    internal void UpdatePosition()
    {
      // Discards the redo entries above position, from the top down.
      while ((position + 1) < transactions.Count)
      {
        transactions[transactions.Count - 1].Destroy();
        transactions.RemoveAt(transactions.Count - 1);
      }
    }
    #endregion

    #region private and internal functions
    /// <summary>Commits the transaction.</summary>
    private void CommitTransaction(Transaction transaction)
    {
      transaction.Commit();
      // The parameterless store notification fires for every commit, including hidden ones; the
      // notification with arguments fires only for visible commits.
      this.objectStore.OnTransactionCommitted();
      // call TransactionCommitted(transaction, false) unless transaction is hidden
      if (!transaction.Hidden)
      {
        objectStore.OnTransactionCommitted(transaction, false);
      }
      ObjectStore.ClearCurrentTransaction(this);
      // keep the number of transactions constant to the value of the UndoCapacity property
      if (transactions.Count >= transactions.Capacity)
      {
        transactions[0].Destroy();
        transactions.RemoveAt(0);
      }
      transactions.Add(transaction);
      // A commit after undo keeps the entries above position and moves position to the end;
      // UpdatePosition removes those redo entries.
      position = transactions.Count - 1;
      // finally notify the command if any, and handle the recording
      if (transaction.Command != null)
      {
        transaction.Command.Committed(transaction);
        if (objectStore.Recorder.State == RecorderStates.Recording)
        {
          objectStore.Recorder.Recorded(transaction.Command);
        }
      }
      if (!transaction.Hidden && UndoRedoChanged != null)
      {
        UndoRedoChangedEventArgs e = new UndoRedoChangedEventArgs(position, transactions.Count, transactions.Capacity, GetHistory());
        UndoRedoChanged(this, e);
      }
    }

    /// <summary>Aborts a transaction after an exception has occurred.</summary>
    /// <remarks>After rollback, the highest level state of this transaction domain is restored. 
    /// All the authorative instances of the objects have been updated 
    /// with their state before the transaction has been started. References to these objects in more high level (application) 
    /// objects are now invalid because the references have to be redirected to their new (authorative) instances.
    /// The highest level objects have to run it's own transactions that need rollback, in their catch blocks.</remarks>
    private void RollbackTransaction(Transaction transaction)
    {
      try
      {
        transaction.Rollback();
        objectStore.ObjectManager.OnUndo(transaction.CreatedObjects, transaction.RemovedObjects);
        // Copies the originators before iterating, because SetMemento may change the collection.
        AutomationObject[] originators = new AutomationObject[transaction.Originators.Count];
        transaction.Originators.CopyTo(originators, 0);
        foreach (AutomationObject obj in originators)
        {
          obj.SetMemento(transaction);
        }
        objectStore.OnRollbackTransaction();
        // tell the command that it can take actions in case of failure
        if (transaction.Command != null)
        {
          transaction.Command.Aborted(transaction);
        }
        transaction.Destroy();
        objectStore.ClearCurrentTransaction(this);
      }
      catch (Exception exception)
      {
        ObjectStore.WriteError(ModelResources.ErrorRollbackTransaction, exception.ToString());
        transaction.Destroy();
        objectStore.ClearCurrentTransaction(this);
      }
    }

    /// <summary>Resets this transaction domain.</summary>
    /// <remarks>All higher level objects belonging to this transaction domain will be invalidated.</remarks>
    private void InternalReset()
    {
      foreach (Transaction transaction in transactions)
        transaction.Destroy();
      transactions.Clear();
      position = -1;
      if (UndoRedoChanged != null)
      {
        UndoRedoChangedEventArgs e = new UndoRedoChangedEventArgs(position, transactions.Count, transactions.Capacity, GetHistory());
        UndoRedoChanged(this, e);
      }
    }

    /// <summary>Collects all visible transaction names.</summary>
    /// <returns>string array of visible transaction names</returns>
    private string[] GetHistory()
    {
      // Hidden transactions are left out, so indexes in this array do not match position.
      ArrayList list = new ArrayList(transactions.Count);
      foreach (Transaction transaction in transactions)
      {
        if (!transaction.Hidden)
          list.Add(transaction.Name);
      }
      return list.ToArray(typeof(string)) as string[];
    }
    #endregion

    #region ITransactionDomain Members
    /// <summary>The current <see cref="ITransaction"/> object.</summary>
    /// <value>The current <see cref="ITransaction"/> object, or <c>null</c> if there is none.</value>
    ITransaction ITransactionDomain.CurrentTransaction
    {
      get { return CurrentTransaction; }
    }

    /// <summary>Gets the list of strored <see cref="Transaction"/> objects that can be undone.</summary>
    IList<ITransaction> ITransactionDomain.UndoStack
    {
      get
      {
        List<ITransaction> undoStack = new List<ITransaction>();
        // Walks down from position and inserts at the front, so the list runs from oldest to
        // newest.
        for (int i = position; i >= 0; i--)
        {
          Transaction t = transactions[i];
          if (!t.Hidden)
            undoStack.Insert(0, t);
        }
        return undoStack.AsReadOnly();
      }
    }

    /// <summary>Gets the list of strored <see cref="Transaction"/> objects that can be redone.</summary>
    IList<ITransaction> ITransactionDomain.RedoStack
    {
      get
      {
        List<ITransaction> redoStack = new List<ITransaction>();
        for (int i = position; i < transactions.Count - 1; i++)
        {
          Transaction t = transactions[i + 1];
          if (!t.Hidden)
            redoStack.Add(t);
        }
        return redoStack.AsReadOnly();
      }
    }

    /// <summary>Undoes the <see cref="Transaction"/> objects in <see cref="ITransactionDomain.UndoStack"/> up to the given one.</summary>
    /// <exception cref="ArgumentNullException"><paramref name="transaction"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">The <see cref="Transaction"/> is not in the undo stack of this <see cref="ITransactionDomain"/>.</exception>
    void ITransactionDomain.Undo(ITransaction transaction)
    {
      // An ITransaction that is not a Transaction becomes null here and throws
      // ArgumentNullException.
      this.Undo(transaction as Transaction);
    }

    /// <summary>Redoes the <see cref="Transaction"/> objects in <see cref="ITransactionDomain.RedoStack"/> up to the given one.</summary>
    /// <exception cref="ArgumentNullException"><paramref name="transaction"/> is <c>null</c>.</exception>
    /// <exception cref="ArgumentException">The <see cref="Transaction"/> is not in the redo stack of this <see cref="ITransactionDomain"/>.</exception>
    void ITransactionDomain.Redo(ITransaction transaction)
    {
      this.Redo(transaction as Transaction);
    }

    /// <summary>Gets the most recent <see cref="Transaction"/> object that will be undone.</summary>
    ITransaction ITransactionDomain.NextUndo
    {
      get { return NextUndo; }
    }

    /// <summary>Gets the next <see cref="Transaction"/> object that will be redone.</summary>
    ITransaction ITransactionDomain.NextRedo
    {
      get { return NextRedo; }
    }

    #endregion
  }
}
