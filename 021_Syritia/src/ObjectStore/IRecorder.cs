namespace Syritia.ObjectStore {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// Defines the state of a recording mechanism to collect all modifications within a <see cref="IObjectStore" />.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RecorderStates {
		/// <summary>
		/// The default value.
		/// </summary>
		Off,
		/// <summary>
		/// The recording state.
		/// </summary>
		Recording,
		/// <summary>
		/// The playing state.
		/// </summary>
		Playing
	}

	/// <summary>
	/// Hidden from editor completion. The inherited enumeration yields the recorded commands, and
	/// State moves between Off, Recording and Playing.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IRecorder : IEnumerable<ICommand> {
		/// <summary>
		/// Gets the current state of this recording mechanism.
		/// </summary>
		RecorderStates State { get; }

		/// <summary>
		/// Gets a value that specifies whether the recorder contains commands.
		/// </summary>
		bool IsEmpty { get; }

		/// <summary>
		/// Raised for each command captured while recording.
		/// </summary>
		event EventHandler<CommandEventArgs> CommandRecorded;

		/// <summary>
		/// The cancel arguments let a handler stop a command during playback.
		/// </summary>
		event EventHandler<CommandCancelEventArgs> CommandExecuting;

		/// <summary>
		/// Raised after a played command has run.
		/// </summary>
		event EventHandler<CommandEventArgs> CommandExecuted;

		/// <summary>
		/// Starts to collect all commands of the assigned <see cref="IObjectStore" />.
		/// </summary>
		void Start();

		/// <summary>
		/// Stops to collect all commands of the assigned <see cref="IObjectStore" />.
		/// </summary>
		void Stop();

		/// <summary>
		/// Plays all recorded commands in their recording order.
		/// </summary>
		/// <remarks>
		/// This method cares about modifications which caused by all other computers
		/// having access to the repository.
		/// </remarks>
		void Play();

		/// <summary>
		/// Saves the recorded commands to a repository.
		/// </summary>
		/// <param name="fileName">The name of a repository, e.g. a path.</param>
		/// <remarks>
		/// This method cares about synchronization among all the computers having access to the
		/// repository.
		/// </remarks>
		void Save(string fileName);

		/// <summary>
		/// Loads recorded commands from a repository.
		/// </summary>
		/// <param name="fileName">The name of a repository, e.g. a path.</param>
		/// <remarks>
		/// This method cares about synchronization among all the computers having access to the
		/// repository.
		/// </remarks>
		void Load(string fileName);
	}
}
