using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'OpenChannelRequest'-event.
	/// </summary>
	public class ActiveXOpenChannelRequestEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Neither value is validated and both have public setters, so handlers may see or leave
		/// null or empty strings.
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
		/// Creates a new instance of the 'ActiveXOpenChannelRequestEventArgs'-class.
		/// </summary>
		/// <param name="channelPath">Channelpath.</param>
		/// <param name="functionCall">Function call that was executed.</param>
		public ActiveXOpenChannelRequestEventArgs(string channelPath, string functionCall)
		{
			// Stored as given, with no null or empty check.
			this.channelPath = channelPath;
			this.functionCall = functionCall;
		}
	}
}
