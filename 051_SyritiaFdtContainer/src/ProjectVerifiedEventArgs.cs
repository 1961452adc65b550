using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ProjectVerified'-event.
	/// </summary>
	public class ProjectVerifiedEventArgs : EventArgs
	{
		#region Variables

		private IList<IDtmProxy> missingDtmProxies;
		private OperationResult operationResult;
		private string errorMessage;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the missing DtmProxy references.
		/// </summary>
		public IList<IDtmProxy> MissingDtmProxies
		{
			get { return missingDtmProxies; }
		}

		/// <summary>
		/// Gets the result of the project verification.
		/// </summary>
		public OperationResult OperationResult
		{
			get { return operationResult; }
		}

		/// <summary>
		/// Gets the error message of the operation.
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ProjectVerifiedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="missingDtmProxies">The missing DtmProxy references.</param>
		/// <param name="operationResult">The result of the operation.</param>
		/// <param name="errorMessage">The error message of the operation.</param>
		public ProjectVerifiedEventArgs(IList<IDtmProxy> missingDtmProxies, OperationResult operationResult, string errorMessage)
		{
			// An empty list is accepted; only null is refused.
			if(missingDtmProxies == null)
			{
				throw new ArgumentNullException("missingDtmProxies");
			}

			this.missingDtmProxies = missingDtmProxies;
			// Result and message are not checked; ErrorMessage may be null.
			this.operationResult = operationResult;
			this.errorMessage = errorMessage;
		}
	}
}
