using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'CatalogUpdating'-event.
	/// </summary>
	public class CatalogUpdatingEventArgs : EventArgs
	{
		#region Variables

		private IList<IDtmProxy> dtmTypes;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy references.
		/// </summary>
		public IList<IDtmProxy> DtmTypes
		{
			get { return dtmTypes; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'CatalogUpdatingEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmTypes">The DtmProxy references.</param>
		public CatalogUpdatingEventArgs(IList<IDtmProxy> dtmTypes)
		{
			// Assigned before the check; a null list throws, an empty list is accepted.
			this.dtmTypes = dtmTypes;
			if (this.dtmTypes == null)
			{
				throw new ArgumentNullException("dtmTypes");
			}
		}
	}
}
