/*
 * Base class for commands whose work runs inside one transaction of the object store's current
 * transaction domain. Execute starts a transaction tagged with this command, runs the subclass's
 * DoExecute, then commits. On any exception it rolls back and asks OnException whether to rethrow.
 * Subclasses supply DoExecute and may override the no-op transaction hooks.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;


namespace Syritia.Internal.ObjectStore.Model
{
	public abstract class HiddenCommand : ICommand
	{
		private ObjectStore objectStore;

		protected ObjectStore ObjectStore
		{
			get { return this.objectStore; }
		}

		protected HiddenCommand(ObjectStore objectStore)
		{
			this.objectStore = objectStore;
		}

		protected abstract void DoExecute();

		#region ICommand Members

		[NoCommandArgument]
		public virtual string CommandName
		{
			// Defaults to the runtime type name, so each subclass is named without overriding.
			get { return this.GetType().Name; }
		}

		[NoCommandArgument]
		public virtual string CommandDescription
		{
			get { return null; }
		}

		public System.Collections.Generic.IList<ICommand> SubCommands
		{
			get { return new ICommand[0]; }
		}



		public virtual void Execute()
		{
			// Held in a local so that start, commit and rollback all reach the same domain object.
			TransactionDomain transactionDomain = this.ObjectStore.CurrentTransactionDomain;
			transactionDomain.InternalStartTransaction(this);

			try
			{
				this.DoExecute();
				// Commit sits inside the try, so an exception from commit also causes a rollback.
				transactionDomain.InternalCommitTransaction();
			}
			catch (Exception exception)
			{
				transactionDomain.InternalRollbackTransaction();

				// Returning false swallows the exception after rollback, and Execute then returns
				// normally.
				if (this.OnException(exception))
				{
					throw;
				}
			}
		}

		protected virtual bool OnException(Exception exception)
		{
			return true;
		}

		public virtual void Undoing(ITransaction transaction)
		{
		}

		public virtual void Undone(ITransaction transaction)
		{
		}

		public virtual void Redoing(ITransaction transaction)
		{
		}

		public virtual void Redone(ITransaction transaction)
		{
		}

		public virtual void Dispose(ITransaction transaction)
		{
		}

		public virtual void Committed(ITransaction transaction)
		{
		}

		public virtual void Aborted(ITransaction transaction)
		{
		}


		public void RegisterSubCommand(ICommand command)
		{
		}


		#endregion

		public override string ToString()
		{
			// Falls back to the default type text only when an override returns null or empty.
			if (!String.IsNullOrEmpty(this.CommandName))
			{
				return this.CommandName;
			}

			return base.ToString();
		}
	}
}
