using System;
using System.Collections.Generic;

namespace Syritia.Solvador.CilGenerator
{
	/// <summary>
	/// Collects the errors and warnings of one generator run and hands them out again, one per
	/// plcScgGetError call, between plcScgBeginErrReport and plcScgEndErrReport.
	/// </summary>
	public class MSILv2ErrorManager : MarshalByRefObject
	{
		// Variables
		private List<MSILv2Error> m_pErrors = new List<MSILv2Error>();
		private Int32 m_nReportPosition = -1;

		// Methods
		public void AddError (String sErrorMessage, String sWorksheetName, String sSourceLabel, UInt32 nHelpId, Boolean bIsWarning)
		{
			MSILv2Error error = new MSILv2Error();
			error.sErrorMessage = sErrorMessage;
			error.sWorksheetName = sWorksheetName;
			error.sSourceLabel = sSourceLabel;
			error.nHelpId = nHelpId;
			error.nIsWarning = bIsWarning ? 1 : 0;
			this.m_pErrors.Add(error);
		}

		public Int32 ErrorCount
		{
			get
			{
				return this.m_pErrors.FindAll(temp => temp.nIsWarning == 0).Count;
			}
		}

		public void plcScgBeginErrReport ()
		{
			this.m_nReportPosition = 0;
		}

		/// <summary>
		/// Copies the next error into pMSILv2Error and returns 1, or returns 0 when none is left
		/// or no report was begun.
		/// </summary>
		public Int32 plcScgGetError (MSILv2Error pMSILv2Error)
		{
			if (this.m_nReportPosition < 0 || this.m_nReportPosition >= this.m_pErrors.Count)
			{
				return 0;
			}
			MSILv2Error error = this.m_pErrors[this.m_nReportPosition++];
			pMSILv2Error.sErrorMessage = error.sErrorMessage;
			pMSILv2Error.sWorksheetName = error.sWorksheetName;
			pMSILv2Error.sSourceLabel = error.sSourceLabel;
			pMSILv2Error.nHelpId = error.nHelpId;
			pMSILv2Error.nIsWarning = error.nIsWarning;
			return 1;
		}

		public void plcScgEndErrReport ()
		{
			this.m_nReportPosition = -1;
		}

		public override Object InitializeLifetimeService ()
		{
			return null;
		}
	}
}
