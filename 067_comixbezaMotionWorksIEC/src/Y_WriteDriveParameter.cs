using Solvador;

using System.Iec61131Lib;

namespace com.ixbeza.MotionWorksIEC
{
	/// <summary>
	/// Writes the specified drive parameter. This function block does not apply
	/// to drives accessed through MECHATROLINK.
	/// </summary>
	[Solvador.Native]
    
	[FUNCTION_BLOCK]
	internal class Y_WriteDriveParameter : NordetraNonGeneric
	{
		/// <summary>
		/// Connected axis
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public System.Iec61131Lib.Any Axis;
		/// <summary>
		/// A TRUE value enables the function block.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;
		/// <summary>
		/// Parameter number
		/// </summary>
		[VAR_INPUT("UINT")]
		public ushort ParameterNumber;
		/// <summary>
		/// Value is retained when TRUE
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Retained;
		/// <summary>
		/// Parameter value
		/// </summary>
		[VAR_INPUT("DINT")]
		public int Value;
		/// <summary>
		/// DataTypeOverride is an IEC INT, a signed 16-bit value from -32768 to 32767.
		/// ParameterNumber is an unsigned UINT.
		/// </summary>
		[VAR_INPUT("INT")]
		public short DataTypeOverride;
		/// <summary>
		/// TRUE when the command has been completed
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Done;
		/// <summary>
		/// Function block is busy when TRUE
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Busy;
		/// <summary>
		/// An error has occured
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Error;
		/// <summary>
		/// The error identifier. Will remain valid until the input is reset
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// After construction every field is false or 0. That includes Retained and
		/// DataTypeOverride.
		/// </summary>
		public Y_WriteDriveParameter()
		{
		}

		~Y_WriteDriveParameter()
		{
		}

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
		/// Prolog ignores o and always returns true. Change and Epilog do nothing here.
		/// </summary>
		public override bool Prolog(object o)
		{
			return true;
		}
	}
}
