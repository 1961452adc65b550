using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'CatalogUpdated'-event.
	/// </summary>
	public class CatalogUpdatedEventArgs : EventArgs
	{
		#region Variables

		private IList<IDtmProxy> dtmTypes;
		private OperationResult operationResult;
		private string errorMessage;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy references.
		/// </summary>
		public IList<IDtmProxy> DtmTypes
		{
			get { return dtmTypes; }
		}

		/// <summary>
		/// Gets the result of the catalog update.
		/// </summary>
		public OperationResult OperationResult
		{
			get { return operationResult; }
		}

		/// <summary>
		/// Gets the error message of the catalog update.
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'CatalogUpdatedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmTypes">The DtmProxy references.</param>
		/// <param name="operationResult">The result of the operation.</param>
		/// <param name="errorMessage">The error message of the operation.</param>
		public CatalogUpdatedEventArgs(IList<IDtmProxy> dtmTypes, OperationResult operationResult, string errorMessage)
		{
			// The list is assigned before the null check, but a null list still throws, so no
			// instance ever holds one.
			this.dtmTypes = dtmTypes;
			if (this.dtmTypes == null)
			{
				throw new ArgumentNullException("dtmTypes");
			}
			// Neither the result nor the message is checked; ErrorMessage may be null.
			this.operationResult = operationResult;
			this.errorMessage = errorMessage;
		}
	}
}
