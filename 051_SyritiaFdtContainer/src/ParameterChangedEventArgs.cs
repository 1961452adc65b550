using System;
using System.Xml.XPath;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ParameterChanged'-event.
	/// </summary>
	public class ParameterChangedEventArgs : EventArgs
	{
		#region Variables

		private string parameter;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the parameter that was changed.
		/// </summary>
		public string Parameter
		{
			get { return parameter; }
		}

		#endregion

		/// <summary>
		/// Intitializes a new instance of the 'ParameterChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="parameter">The parameter that was changed.</param>
		public ParameterChangedEventArgs(string parameter)
		{
			// Stored as given and may be null.
			this.parameter = parameter;
		}
	}
}
