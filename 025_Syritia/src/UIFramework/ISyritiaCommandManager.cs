using System.Collections;
using Syritia.Components;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Provides methods to execute and monitor commands.
	/// </summary>
	/// <remarks>
	/// See <see cref="Syritia.UIFramework.ICommand" /> for a more detailed description
	/// of the command interface.
	/// </remarks>
	public interface ISyritiaCommandManager {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Retrieves information about a command.
		/// </summary>
		/// <param name="commandName">System name (locale independent) of the command.</param>
		/// <returns>
		/// The <see cref="Syritia.UIFramework.CommandInfo" /> instance which stores the command
		/// information.
		/// </returns>
		CommandInfo GetCommandInfo( string commandName );

		/// <summary>
		/// Enumerates CommandInfo entries for all registered commands.
		/// </summary>
		IEnumerable CommandInfos { get; }

		/// <summary>
		/// Checks by the locale-independent system name, so it can be tested before calling
		/// GetCommandInfo.
		/// </summary>
		bool Contains(string commandName);

		////--------------------------------------------------------------------------------
		///// <summary>
		///// Queries the status of the specified command.
		///// </summary>
		///// <param name="commandName">System name (locale independent) of the command.</param>
		///// <param name="windowContext">
		///// Name of the window context in which the command is used.
		///// </param>
		///// <param name="activeWindowControl">
		///// Active control in which the command is used.
		///// </param>
		///// <param name="parameters">The parameters of the command.</param>
		///// <returns>Current <see cref="Syritia.UIFramework.CommandStates" /> of the command.</returns>
		CommandStates GetCommandState( string commandName, string windowContext,
			object activeWindowControl, params object[] parameters );

		////--------------------------------------------------------------------------------
		///// <summary>
		///// Executes the command.
		///// </summary>
		///// <param name="commandName">System name (locale independent) of the command.</param>
		///// <param name="windowContext">
		///// Name of the window context in which the command is used.
		///// </param>
		///// <param name="activeWindowControl">
		///// Active control in which the command is used.
		///// </param>
		///// <param name="parameters">The parameters of the command.</param>
		void Execute( string commandName, string windowContext,
			object activeWindowControl, params object[] parameters );
		////--------------------------------------------------------------------------------
	}
}
