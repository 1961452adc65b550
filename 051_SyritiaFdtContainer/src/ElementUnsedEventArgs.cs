using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ElementUnsed'-event.
	/// </summary>
	public class ElementUnsedEventArgs : EventArgs
	{
		#region Variables

		private string identifier;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the identifier of the Dtm element.
		/// </summary>
		public string Identifier
		{
			get { return identifier; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ElementUnsedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="identifier">The identifier of the Dtm element.</param>
		public ElementUnsedEventArgs(string identifier)
		{
			this.identifier = identifier;
			// Null and empty identifiers are both rejected.
			if (String.IsNullOrEmpty(this.identifier))
			{
				throw new ArgumentNullException("identifier");
			}
		}
	}
}
