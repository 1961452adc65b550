using System.Collections.Generic;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// A command that changes the object store in one transaction and is told of its undo and redo.
	/// </summary>
	public interface ICommand
	{
		string CommandName { get; }

		string CommandDescription { get; }

		IList<ICommand> SubCommands { get; }

		void Execute();

		void Undoing(ITransaction transaction);

		void Undone(ITransaction transaction);

		void Redoing(ITransaction transaction);

		void Redone(ITransaction transaction);

		void Dispose(ITransaction transaction);

		void Committed(ITransaction transaction);

		void Aborted(ITransaction transaction);

		void RegisterSubCommand(ICommand command);
	}
}
