using System.IO;

using Solvador;

using System.Iec61131Lib;

namespace com.ixbeza.MotionWorksIEC
{
	/// <summary>
	/// Verifies that the Ixbeza-specific axis parameters defined in the specified
	/// parameter file match the values currently stored in the drive.
	/// </summary>
	[Solvador.Native]
    
	[FUNCTION_BLOCK]
	internal class Y_VerifyParameters : NordetraNonGeneric
	{
		/// <summary>
		/// Axis whose parameters to verify
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public System.Iec61131Lib.Any Axis;
		/// <summary>
		/// TRUE to indicate the start of the verification operation
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;
		/// <summary>
		/// Name of the file containing the parameters to verify
		/// </summary>
		[VAR_INPUT("STRING")]
		public System.Iec61131Lib.IecString80 File;
		/// <summary>
		/// TRUE if the verification operation has completed successfully
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Done;
		/// <summary>
		/// TRUE while the verification operation is in progress
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Busy;
		/// <summary>
		/// TRUE if an error was detected during the verification operation
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Error;
		/// <summary>
		/// ID of the error that was detected
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		/// <summary>
		/// TRUE if the stored value of the specified parameter matched the value
		/// defined in the specified file.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Matches;
		/// <summary>
		/// If a parameter did not match, InvalidParameter will contain its identifier.
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort InvalidParameter;
        /// <summary>
        /// The expected value of the first mismatched parameter found.
        /// </summary>
        [VAR_OUTPUT("DINT")]
        public int Expected;
        /// <summary>
        /// The actual value of the first mismatched parameter found.
        /// </summary>
        [VAR_OUTPUT("DINT")]
        public int Actual;

		/// <summary>
		/// Outputs start at their C# defaults (false or 0) after construction. File is an
		/// IecString80, so it holds at most 80 characters.
		/// </summary>
		public Y_VerifyParameters()
		{
		}

		~Y_VerifyParameters()
		{
		}

		[Solvador.Managed]
		public void __Init()
		{
		}

		public void __Process()
		{
		}

		/// <summary>
		/// Change, Epilog, __Init and __Process have empty bodies here, so none of them sets Done,
		/// Busy, Error, Matches, InvalidParameter, Expected or Actual.
		/// </summary>
		public override void Change(object o)
		{
		}

		public override void Epilog(object o)
		{
		}

		/// <summary>
		/// Prolog never reads o, so it returns true for any argument, null included.
		/// </summary>
		public override bool Prolog(object o)
		{
			return true;
		}
    }
}
