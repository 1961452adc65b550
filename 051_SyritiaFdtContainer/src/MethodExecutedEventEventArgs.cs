using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'MethodExecuted'-event.
	/// </summary>
	public class MethodExecutedEventEventArgs : EventArgs
	{
		#region Variables

		object returnValue;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the return value of the called method.
		/// </summary>
		public object ReturnValue
		{
			get { return returnValue; }
		}

		#endregion

		/// <summary>
		/// Creates a new instance of the 'MethodExecutedEventEventArgs'-class with given parameters..
		/// </summary>
		/// <param name="returnValue">The return value of the called method.</param>
		public MethodExecutedEventEventArgs(object returnValue)
		{
			// Stored as given; null is a valid return value.
			this.returnValue = returnValue;
		}
	}
}
