/*
 * Holds a transaction and the object state captured before a change; the post-change state starts
 * null and is assigned later through PostState, and the parameterless constructor leaves all three
 * fields null.
 */
namespace Syritia.Internal.ObjectStore.Model
{
	internal sealed class Memento
	{
		private Transaction transaction;
		private AutomationObject preState;
		private AutomationObject postState;

		public AutomationObject PreState { get { return preState; } }
		public AutomationObject PostState { get { return postState; } set { postState = value; } }

		public Transaction Transaction { get { return transaction; } }

		public Memento()
		{
		}

		public Memento(Transaction transaction, AutomationObject preState)
		{
			this.transaction = transaction;
			this.preState = preState;
		}
	}
}
