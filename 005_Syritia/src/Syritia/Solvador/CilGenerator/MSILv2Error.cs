/*
 * Error or warning record used across remoting boundaries; a null lifetime lease means it never
 * expires.
 */
using System;

namespace Syritia.Solvador.CilGenerator
{
	public class MSILv2Error : MarshalByRefObject
	{
		// Variables
		public String sErrorMessage;
		public String sWorksheetName;
		public String sSourceLabel;
		public UInt32 nHelpId;
		public Int32 nIsWarning;

		// Methods
		public override Object InitializeLifetimeService ()
		{
			return null;
		}
	}
}
