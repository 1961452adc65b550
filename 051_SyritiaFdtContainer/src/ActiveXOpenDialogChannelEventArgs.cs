using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'OpenDialogChannelRequest'-event.
	/// </summary>
	public class ActiveXOpenDialogChannelEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Unvalidated and writable, same as the open-channel request arguments.
		/// </summary>
		string	channelPath;
		string	functionCall;

		#endregion

		#region Properties

		/// <summary>
		/// Channelpath.
		/// </summary>
		public string ChannelPath
		{
			get { return channelPath; }
			set { channelPath = value; }
		}

		/// <summary>
		/// Function that was executed.
		/// </summary>
		public string FunctionCall
		{
			get { return functionCall; }
			set { functionCall = value; }
		}

		#endregion

		/// <summary>
		/// Creates a new instance of the 'ActiveXOpenDialogChannelEventArgs'-class.
		/// </summary>
		/// <param name="channelPath">Channelpath.</param>
		/// <param name="functionCall">Function call that was executed.</param>
		public ActiveXOpenDialogChannelEventArgs(string channelPath, string functionCall)
		{
			// Stored as given, with no null or empty check.
			this.channelPath = channelPath;
			this.functionCall = functionCall;
		}
	}
}
