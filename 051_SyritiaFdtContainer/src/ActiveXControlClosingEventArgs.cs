using System;
using System.ComponentModel;


namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ControlClosing'-event.
	/// </summary>
	public class ActiveXControlClosingEventArgs: CancelEventArgs
	{
		#region Variables

		/// <summary>
		/// Cancel is inherited from CancelEventArgs, so a handler can veto the close by setting it
		/// to true.
		/// </summary>
		string invokeId;
		bool executeClose;
		/// <summary>
		/// The only writable value besides Cancel; handlers report back through it, and it starts
		/// at zero.
		/// </summary>
		int openEditors;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the invoked ActiveX-Control id.
		/// </summary>
		public string InvokeId
		{
			get { return invokeId; }
		}

		/// <summary>
		/// Gets the information if parameters should be taken over from closing ActiveX-Control.
		/// </summary>
		public bool ExecuteClose
		{
			get { return executeClose; }
		}

		/// <summary>
		/// Gets the number of open editors.
		/// </summary>
		public int OpenEditors
		{
			get { return openEditors; }
			set { openEditors = value; }
		}

		#endregion

		/// <summary>
		/// Creates a new instance of the 'ActiveXControlClosingEventArgs'-class.
		/// 
		/// Sets the invoked ActiveX-Control id.
		/// Sets the information if parameters should be taken over from closing ActiveX-Control.
		/// </summary>
		/// <param name="invokeId">The invoked ActiveX-Control id.</param>
		/// <param name="executeClose">Information if parameters should be taken over from closing ActiveX-Control.</param>
		public ActiveXControlClosingEventArgs(string invokeId, bool executeClose)
		{
			// Null and empty ids both throw ArgumentNullException, matching the closed event's
			// rule.
			if (invokeId == null || invokeId.Length <= 0)
			{
				throw new ArgumentNullException("invokeId");
			}
			this.invokeId = invokeId;
			this.executeClose = executeClose;
			// Explicitly zero so that a handler which never touches OpenEditors reports none open.
			this.openEditors = 0;
		}
	}
}
