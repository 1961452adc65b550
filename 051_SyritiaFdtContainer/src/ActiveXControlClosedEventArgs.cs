using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ControlClosed'-event.
	/// </summary>
	public class ActiveXControlClosedEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Guaranteed non-empty by the constructor; handlers can use it as a lookup key directly.
		/// </summary>
		private string invokeId;
		private bool executeClose;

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

		#endregion

		/// <summary>
		/// Creates a new instance of the 'ActiveXControlClosedEventArgs'-class.
		/// </summary>
		/// <param name="invokeId">The invoked ActiveX-Control id.</param>
		/// <param name="executeClose">Information if parameters should be taken over from closing ActiveX-Control.</param>
		public ActiveXControlClosedEventArgs(string invokeId, bool executeClose)
		{
			// Both null and the empty string are rejected, and both surface as
			// ArgumentNullException rather than ArgumentException.
			if (invokeId == null || invokeId.Length <= 0)
			{
				throw new ArgumentNullException("invokeId");
			}
			this.invokeId = invokeId;
            this.executeClose = executeClose;
		}
	}
}
