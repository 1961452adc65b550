using System.IO;

using Solvador;

using System.Iec61131Lib;

namespace com.ixbeza.MotionWorksIEC
{
	/// <summary>
	/// Writes the Ixbeza-specific axis parameters defined in the specified file to
	/// the drive.
	/// </summary>
	[Solvador.Native]
    
	[FUNCTION_BLOCK]
	internal class Y_WriteParameters : NordetraNonGeneric
	{
		/// <summary>
		/// Axis Reference
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public System.Iec61131Lib.Any Axis;
		/// <summary>
		/// TRUE to command execution
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;
		/// <summary>
		/// Name of the file containing the parameters to send
		/// </summary>
		[VAR_INPUT("STRING")]
		public System.Iec61131Lib.IecString80 File;
		/// <summary>
		/// TRUE to indicate the command has completed successfully
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Done;
		/// <summary>
		/// TRUE to indicate the command is under processing
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Busy;
		/// <summary>
		/// TRUE to indicate the command could not be completed properly
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Error;
		/// <summary>
		/// The ID of the error that occurred
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// File is an IecString80, so a name longer than 80 characters cannot be stored. All
		/// outputs start at false or 0.
		/// </summary>
		public Y_WriteParameters()
		{
		}

		~Y_WriteParameters()
		{
		}

		/// <summary>
		/// Only __Init carries Solvador.Managed. The class is marked Solvador.Native.
		/// </summary>
		[Solvador.Managed]
		public void __Init()
		{
		}

		public void __Process()
		{
		}

		public override void Change(object o)
		{
		}

		public override void Epilog(object o)
		{
		}

		/// <summary>
		/// Prolog returns true whatever o holds, including null.
		/// </summary>
		public override bool Prolog(object o)
		{
			return true;
		}
	}
}
