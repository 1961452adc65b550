using System;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Tci.FdtConnector
{
	#region ErrorOccuredEventArgs

	/// <summary>
	/// Event Arguments for the Error occurred Event.
	/// </summary>
	public class ErrorOccurredEventArgs : EventArgs
	{

		/// <summary>
		/// Only the constructor assigns these fields, so an instance carries the same error for its
		/// whole life even though the fields are not readonly.
		/// </summary>
		private string errorTitle;

		private string errorText;

		/// <summary>
		/// Null when the two-argument constructor was used; handlers must allow for a missing debug
		/// text.
		/// </summary>
		private string errorDebugText;

		/// <summary>
		/// Error Title.
		/// </summary>
		public string ErrorTitle
		{
			get{ return errorTitle;}
		}

		/// <summary>
		/// Error Text.
		/// </summary>
		public string ErrorText
		{
			get{ return errorText;}
		}

		/// <summary>
		/// Debug text message.
		/// </summary>
		public string ErrorDebugText
		{
			get{ return errorDebugText;}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="errorTitle"></param>
		/// <param name="errorText"></param>
		/// <param name="errorDebugText"></param>
		public ErrorOccurredEventArgs(string errorTitle, string errorText, string errorDebugText)
		{
			// None of the three values is checked, so title and text may also be null.
			this.errorTitle = errorTitle;
			this.errorText = errorText;
			this.errorDebugText = errorDebugText;
		}

		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="errorTitle"></param>
		/// <param name="errorText"></param>
		public ErrorOccurredEventArgs(string errorTitle, string errorText) : this(errorTitle, errorText, null)
		{
		}
	}

	#endregion
}
