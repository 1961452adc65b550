using Solvador;

using System.Iec61131Lib;

namespace com.ixbeza.MotionWorksIEC
{
	/// <summary>
	/// Writes the specified cam tables to the drive.
	/// </summary>
	[Solvador.Native]
    
	[FUNCTION_BLOCK]
	internal class Y_WriteCamTable : NordetraNonGeneric
	{
		/// <summary>
		/// The cam table data
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public System.Iec61131Lib.Any Data;
		/// <summary>
		/// TRUE to cause the command to execute
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;
		/// <summary>
		/// The ID of the cam table to transfer
		/// </summary>
		[VAR_INPUT("UINT")]
		public ushort CamTableID;
		/// <summary>
		/// The first region to store to the drive
		/// </summary>
		[VAR_INPUT("UDINT")]
		public uint StartIndex;
		/// <summary>
		/// The last region to store to the drive
		/// </summary>
		[VAR_INPUT("UDINT")]
		public uint EndIndex;
		/// <summary>
		/// The number of regions to store per execution
		/// </summary>
		[VAR_INPUT("UDINT")]
		public uint BlockSize;
		/// <summary>
		/// The command has been completed
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Done;
		/// <summary>
		/// The command is currently being processed
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Busy;
		/// <summary>
		/// An error has occured
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Error;
		/// <summary>
		/// The error identifier. Will remain valid until the input rises
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// StartIndex, EndIndex and BlockSize are UDINT, so none can be negative. After
		/// construction all three are 0, as are CamTableID and every output.
		/// </summary>
		public Y_WriteCamTable()
		{
		}

		~Y_WriteCamTable()
		{
		}

		/// <summary>
		/// __Init is the only member marked Solvador.Managed. The class itself carries Solvador.Native.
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
		/// Prolog never reads o and returns true for every argument.
		/// </summary>
		public override bool Prolog(object o)
		{
			return true;
		}
	}
}
