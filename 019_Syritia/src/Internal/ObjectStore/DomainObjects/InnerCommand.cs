using System;
using Syritia.Internal.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// The base of a command that a domain object's list or property runs: it joins the running
	/// transaction as a sub command of its command, and runs as a transaction of its own when none
	/// is active.
	/// </summary>
	public abstract class InnerCommand : RecorderCommand
	{
		protected InnerCommand(Model.ObjectStore objectStore)
			: base(objectStore)
		{
		}

		public override void Execute()
		{
			TransactionDomain domain = ObjectStore.CurrentTransactionDomain;
			bool created = domain.StartTransactionIf(this);
			try
			{
				DoExecute();
				domain.CommitTransaction(created);
			}
			catch
			{
				domain.RollbackTransaction(created);
				throw;
			}
		}
	}
}
