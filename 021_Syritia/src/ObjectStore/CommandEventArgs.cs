using System;
using System.ComponentModel;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Event data for a command that may still be cancelled.
	/// </summary>
	[Serializable]
	public class CommandCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Cancel comes from CancelEventArgs and starts false; a listener sets it to true to stop
		/// this command.
		/// </summary>
		ICommand command;
		/// <summary>
		/// Creates a new CommandCancelEventArgs instance.
		/// </summary>
		public CommandCancelEventArgs(ICommand command)
		{
			this.command = command;
		}
		public ICommand Command
		{
			get {return command;}
		}
	}

	/// <summary>
	/// Summary description for CommandEventArgs.
	/// </summary>
	[Serializable]
	public class CommandEventArgs : EventArgs
	{
		/// <summary>
		/// Set once by the constructor, never changed, and never checked for null.
		/// </summary>
		ICommand command;
		public ICommand Command
		{
			get {return command;}
		}
		/// <summary>
		/// Creates a new CommandEventArgs instance.
		/// </summary>
		public CommandEventArgs(ICommand command)
		{
			this.command = command;
		}
	}
}
