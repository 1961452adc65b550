/*
 * Declares a set of function block classes in one namespace, each deriving from NordetraNonGeneric
 * and marked NativeAttribute and FUNCTION_BLOCK. A block's whole interface is its public fields,
 * each tagged VAR_INPUT, VAR_OUTPUT or VAR_IN_OUT with an IEC 61131-3 type name, and the C# type
 * always matches that name: BOOL as bool, INT as short, UINT as ushort, DINT as int, LREAL as
 * double and ANY as Any. Every class repeats one lifecycle shape: a constructor, a finalizer,
 * __Init under ManagedAttribute, __Process, and overrides of Change, Epilog and Prolog, none of
 * which holds a statement except Prolog's return true. The classes share no fields or static
 * state, so each instance carries only its own inputs, outputs and in-out references.
 */
using Solvador;
using System.Iec61131Lib;

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_GearIn
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_GearIn : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// The caller sets MC_GearIn's parameters by writing these public fields; the string in
		/// each VAR_INPUT tag is the IEC type that the C# type mirrors, so BOOL becomes bool here.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;

		/// <summary>
		/// DINT is the IEC 32-bit signed integer, held as int, so the numerator spans -2147483648
		/// to 2147483647.
		/// </summary>
		[VAR_INPUT("DINT")]
		public int RatioNumerator;

		/// <summary>
		/// The ratio is kept as two separate integers rather than one LREAL, so numerator 3 and
		/// denominator 2 stay 3 and 2 in these fields and are neither reduced nor turned into 1.5
		/// by this class.
		/// </summary>
		[VAR_INPUT("DINT")]
		public int RatioDenominator;

		[VAR_INPUT("LREAL")]
		public double Acceleration;

		[VAR_INPUT("LREAL")]
		public double Deceleration;

		[VAR_INPUT("LREAL")]
		public double Jerk;

		/// <summary>
		/// INT is the IEC 16-bit signed type, so BufferMode is a short in -32768 to 32767; an
		/// unchecked cast of the int 40000 into it yields -25536 (40000 minus 65536).
		/// </summary>
		[VAR_INPUT("INT")]
		public short BufferMode;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool InGear;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool CommandAborted;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		/// <summary>
		/// UINT maps to ushort, so ErrorID holds 0 to 65535 and cannot be negative.
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		/// <summary>
		/// MC_GearIn, MC_GearInPos and MC_AbortTrigger are the only blocks here with two in-out
		/// fields; here they are Master and Slave, both tagged ANY and typed Any.
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public Any Master;

		[VAR_IN_OUT("ANY")]
		public Any Slave;
		#endregion

		#region constructors
		/// <summary>
		/// The constructor assigns nothing, so each field begins at its C# default: false for bool,
		/// 0 for the integer types, 0.0 for double and default(Any) for the in-out fields.
		/// </summary>
		public MC_GearIn() {
		}

		/// <summary>
		/// Because a finalizer is declared, the runtime registers each instance for finalization
		/// even though the body has no statements.
		/// </summary>
		~MC_GearIn() {
		}

		/// <summary>
		/// Of the lifecycle methods only __Init carries ManagedAttribute; __Init and __Process have
		/// no statements here, so calling them in either order leaves every field as it was.
		/// </summary>
		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		/// <summary>
		/// Change and Epilog override base members with empty bodies and ignore their argument o.
		/// </summary>
		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			// Prolog returns true for every argument, null included, without reading o or any
			// field.
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_GearOut
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_GearOut : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// MC_GearOut takes Execute as its only input, with no ratio, dynamics or BufferMode
		/// fields.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;
		#endregion

		#region outputs
		/// <summary>
		/// This block reports completion through Done, where MC_GearIn has InGear, and it declares
		/// no Active or CommandAborted output.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		/// <summary>
		/// Slave is its only in-out; no Master field exists on this class.
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public Any Slave;
		#endregion

		#region constructors
		public MC_GearOut() {
		}

		~MC_GearOut() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_MoveAbsolute
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_MoveAbsolute : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// MC_MoveAbsolute pairs a target Position with Velocity, Acceleration, Deceleration and
		/// Jerk, all LREAL held as double.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;

		[VAR_INPUT("LREAL")]
		public double Position;

		[VAR_INPUT("LREAL")]
		public double Velocity;

		[VAR_INPUT("LREAL")]
		public double Acceleration;

		[VAR_INPUT("LREAL")]
		public double Deceleration;

		[VAR_INPUT("LREAL")]
		public double Jerk;

		/// <summary>
		/// Direction is an INT held as short, separate from BufferMode, so the two are read and
		/// written independently.
		/// </summary>
		[VAR_INPUT("INT")]
		public short Direction;

		[VAR_INPUT("INT")]
		public short BufferMode;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool CommandAborted;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		/// <summary>
		/// Axis is the block's single ANY in-out; every block below except MC_GearInPos uses a
		/// field of this name for its axis.
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_MoveAbsolute() {
		}

		~MC_MoveAbsolute() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_MoveRelative
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_MoveRelative : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Execute;

		/// <summary>
		/// MC_MoveRelative takes Distance where MC_MoveAbsolute takes Position, and it has no
		/// Direction input.
		/// </summary>
		[VAR_INPUT("LREAL")]
		public double Distance;

		[VAR_INPUT("LREAL")]
		public double Velocity;

		[VAR_INPUT("LREAL")]
		public double Acceleration;

		[VAR_INPUT("LREAL")]
		public double Deceleration;

		[VAR_INPUT("LREAL")]
		public double Jerk;

		[VAR_INPUT("INT")]
		public short BufferMode;
		#endregion

		#region outputs

		/// <summary>
		/// The six outputs match MC_MoveAbsolute's set in name, order and type.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool CommandAborted;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_MoveRelative() {
		}

		~MC_MoveRelative() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_MoveSuperImposed
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_MoveSuperImposed : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// MC_MoveSuperImposed has no BufferMode input, unlike the other motion commands with
		/// Acceleration and Deceleration.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;

		[VAR_INPUT("LREAL")]
		public double Distance;

		/// <summary>
		/// VelocityDiff stands where the other moves declare Velocity; it is an LREAL held as
		/// double.
		/// </summary>
		[VAR_INPUT("LREAL")]
		public double VelocityDiff;

		[VAR_INPUT("LREAL")]
		public double Acceleration;

		[VAR_INPUT("LREAL")]
		public double Deceleration;

		[VAR_INPUT("LREAL")]
		public double Jerk;
		#endregion

		#region outputs

		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool CommandAborted;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_MoveSuperImposed() {
		}

		~MC_MoveSuperImposed() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_MoveVelocity
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_MoveVelocity : NordetraNonGeneric {
		#region inputs

		[VAR_INPUT("BOOL")]
		public bool Execute;

		/// <summary>
		/// MC_MoveVelocity takes no Position or Distance; Velocity and Direction are its motion
		/// inputs.
		/// </summary>
		[VAR_INPUT("LREAL")]
		public double Velocity;

		[VAR_INPUT("LREAL")]
		public double Acceleration;

		[VAR_INPUT("LREAL")]
		public double Deceleration;

		[VAR_INPUT("LREAL")]
		public double Jerk;

		[VAR_INPUT("INT")]
		public short Direction;

		[VAR_INPUT("INT")]
		public short BufferMode;
		#endregion

		#region outputs
		/// <summary>
		/// InVelocity takes the place that Done holds in the position moves.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool InVelocity;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool CommandAborted;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_MoveVelocity() {
		}

		~MC_MoveVelocity() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_Power
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_Power : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// MC_Power is driven by Enable rather than Execute, and the two directional enables are
		/// separate bool fields that no code here ties together.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Enable;

		[VAR_INPUT("BOOL")]
		public bool Enable_Positive;

		[VAR_INPUT("BOOL")]
		public bool Enable_Negative;

		[VAR_INPUT("INT")]
		public short BufferMode;
		#endregion

		#region outputs
		/// <summary>
		/// Status is a bool output alongside Busy, Active and Error; this block declares no
		/// CommandAborted field.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Status;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_Power() {
		}

		~MC_Power() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_ReadActualPosition
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_ReadActualPosition : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// MC_ReadActualPosition and the other read blocks take Enable instead of Execute and
		/// report Valid in place of Done.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Enable;
		#endregion

		#region outputs		
		[VAR_OUTPUT("BOOL")]
		public bool Valid;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// Position here is a VAR_OUTPUT, while in MC_MoveAbsolute the same name is a VAR_INPUT.
		/// </summary>
		[VAR_OUTPUT("LREAL")]
		public double Position;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_ReadActualPosition() {
		}

		~MC_ReadActualPosition() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_ReadActualTorque
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_ReadActualTorque : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Enable;
		#endregion

		#region outputs		
		[VAR_OUTPUT("BOOL")]
		public bool Valid;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// ActualTorque is this block's only value output, an LREAL held as double.
		/// </summary>
		[VAR_OUTPUT("LREAL")]
		public double ActualTorque;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_ReadActualTorque() {
		}

		~MC_ReadActualTorque() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_ReadActualVelocity
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_ReadActualVelocity : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Enable;
		#endregion

		#region outputs		
		[VAR_OUTPUT("BOOL")]
		public bool Valid;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// ActualVelocity is likewise a single LREAL output read by the caller.
		/// </summary>
		[VAR_OUTPUT("LREAL")]
		public double ActualVelocity;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_ReadActualVelocity() {
		}

		~MC_ReadActualVelocity() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_ReadAxisError
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_ReadAxisError : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Enable;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Valid;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// AxisErrorID is a separate UINT from ErrorID, so the block's own error code and the axis
		/// error code sit in distinct fields.
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort AxisErrorID;

		/// <summary>
		/// ErrorClass is a third UINT output, each of the three ranging over 0 to 65535.
		/// </summary>
		[VAR_OUTPUT("UINT")]
		public ushort ErrorClass;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_ReadAxisError() {
		}

		~MC_ReadAxisError() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_ReadBoolParameter
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_ReadBoolParameter : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Enable;

		/// <summary>
		/// ParameterNumber is UINT as ushort, so only 0 to 65535 fit; an unchecked cast of 70000
		/// gives 4464 (70000 minus 65536).
		/// </summary>
		[VAR_INPUT("UINT")]
		public ushort ParameterNumber;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Valid;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// Value is a VAR_OUTPUT of type BOOL here, whereas MC_ReadParameter declares Value as
		/// LREAL.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Value;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_ReadBoolParameter() {
		}

		~MC_ReadBoolParameter() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_ReadParameter
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_ReadParameter : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Enable;

		[VAR_INPUT("UINT")]
		public ushort ParameterNumber;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Valid;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// Value is the LREAL counterpart of the bool Value in MC_ReadBoolParameter; both blocks
		/// share the same ParameterNumber input.
		/// </summary>
		[VAR_OUTPUT("LREAL")]
		public double Value;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_ReadParameter() {
		}

		~MC_ReadParameter() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_ReadStatus
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_ReadStatus : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Enable;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Valid;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;

		/// <summary>
		/// MC_ReadStatus reports eleven state flags after the four common outputs, each its own
		/// bool field that the class ties to no other.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Disabled;

		[VAR_OUTPUT("BOOL")]
		public bool ErrorStop;

		[VAR_OUTPUT("BOOL")]
		public bool Stopping;

		[VAR_OUTPUT("BOOL")]
		public bool StandStill;

		[VAR_OUTPUT("BOOL")]
		public bool DiscreteMotion;

		[VAR_OUTPUT("BOOL")]
		public bool ContinuousMotion;

		[VAR_OUTPUT("BOOL")]
		public bool SynchronizedMotion;

		[VAR_OUTPUT("BOOL")]
		public bool Homing;

		[VAR_OUTPUT("BOOL")]
		public bool ConstantVelocity;

		[VAR_OUTPUT("BOOL")]
		public bool Accelerating;

		/// <summary>
		/// Accelerating, Decelerating and ConstantVelocity are three independent fields; nothing in
		/// this class sets one from another.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Decelerating;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_ReadStatus() {
		}

		~MC_ReadStatus() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_Reset
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_Reset : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// MC_Reset takes only Execute, with the four outputs Done, Busy, Error and ErrorID.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_Reset() {
		}

		~MC_Reset() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_SetPosition
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_SetPosition : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Execute;

		/// <summary>
		/// MC_SetPosition takes Position as an LREAL input together with a BOOL Mode.
		/// </summary>
		[VAR_INPUT("LREAL")]
		public double Position;

		/// <summary>
		/// Mode is a bool, so it selects between two cases only.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Mode;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_SetPosition() {
		}

		~MC_SetPosition() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_Stop
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_Stop : NordetraNonGeneric {
		#region inputs
		/// <summary>
		/// MC_Stop has Deceleration and Jerk but no Acceleration or Velocity input.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Execute;

		[VAR_INPUT("LREAL")]
		public double Deceleration;

		[VAR_INPUT("LREAL")]
		public double Jerk;

		[VAR_INPUT("INT")]
		public short BufferMode;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		/// <summary>
		/// Its six outputs include Active and CommandAborted, as in the move blocks.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool CommandAborted;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_Stop() {
		}

		~MC_Stop() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_WriteBoolParameter
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_WriteBoolParameter : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Execute;

		[VAR_INPUT("UINT")]
		public ushort ParameterNumber;

		/// <summary>
		/// MC_WriteBoolParameter writes a bool Value as an input, the reverse direction of
		/// MC_ReadBoolParameter's Value output.
		/// </summary>
		[VAR_INPUT("BOOL")]
		public bool Value;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_WriteBoolParameter() {
		}

		~MC_WriteBoolParameter() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_WriteParameter
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_WriteParameter : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Execute;

		[VAR_INPUT("UINT")]
		public ushort ParameterNumber;

		/// <summary>
		/// Value is an LREAL input here, paired with a UINT ParameterNumber as in MC_ReadParameter.
		/// </summary>
		[VAR_INPUT("LREAL")]
		public double Value;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;
		#endregion

		#region constructors
		public MC_WriteParameter() {
		}

		~MC_WriteParameter() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_AbortTrigger
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_AbortTrigger : NordetraNonGeneric {
		#region inputs
		[VAR_INPUT("BOOL")]
		public bool Execute;
		#endregion

		#region outputs
		[VAR_OUTPUT("BOOL")]
		public bool Done;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Axis;

		/// <summary>
		/// TriggerInput is a second ANY in-out beside Axis, so the caller supplies both objects to
		/// MC_AbortTrigger.
		/// </summary>
		[VAR_IN_OUT("ANY")]
		public Any TriggerInput;
		#endregion

		#region constructors
		public MC_AbortTrigger() {
		}

		~MC_AbortTrigger() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			return true;
		}
		#endregion
	}
}

namespace com.ixbeza.MotionWorksIEC {
	// <summary>
	//
	// MC_GearInPos 
	//
	// </summary>
	[NativeAttribute, FUNCTION_BLOCK]
	internal class MC_GearInPos : NordetraNonGeneric {
		#region inputs

		[VAR_INPUT("BOOL")]
		public bool Execute;

		[VAR_INPUT("DINT")]
		public int RatioNumerator;

		[VAR_INPUT("DINT")]
		public int RatioDenominator;

		/// <summary>
		/// MC_GearInPos adds synchronisation positions to MC_GearIn's ratio inputs, both LREAL held
		/// as double.
		/// </summary>
		[VAR_INPUT("LREAL")]
		public double MasterSyncPosition;

		[VAR_INPUT("LREAL")]
		public double SlaveSyncPosition;

		/// <summary>
		/// SyncMode is an INT held as short, declared apart from BufferMode.
		/// </summary>
		[VAR_INPUT("INT")]
		public short SyncMode;

		/// <summary>
		/// MasterStartDistance and Velocity are LREAL inputs that MC_GearIn has no counterpart for.
		/// </summary>
		[VAR_INPUT("LREAL")]
		public double MasterStartDistance;

		[VAR_INPUT("LREAL")]
		public double Velocity;

		[VAR_INPUT("LREAL")]
		public double Acceleration;

		[VAR_INPUT("LREAL")]
		public double Deceleration;

		[VAR_INPUT("LREAL")]
		public double Jerk;

		[VAR_INPUT("INT")]
		public short BufferMode;
		#endregion

		#region outputs

		/// <summary>
		/// StartSync and InSync take the place of MC_GearIn's single InGear output.
		/// </summary>
		[VAR_OUTPUT("BOOL")]
		public bool StartSync;

		[VAR_OUTPUT("BOOL")]
		public bool InSync;

		[VAR_OUTPUT("BOOL")]
		public bool Busy;

		[VAR_OUTPUT("BOOL")]
		public bool Active;

		[VAR_OUTPUT("BOOL")]
		public bool CommandAborted;

		[VAR_OUTPUT("BOOL")]
		public bool Error;

		[VAR_OUTPUT("UINT")]
		public ushort ErrorID;
		#endregion

		#region in outs
		[VAR_IN_OUT("ANY")]
		public Any Master;

		[VAR_IN_OUT("ANY")]
		public Any Slave;
		#endregion

		#region constructors
		public MC_GearInPos() {
		}

		~MC_GearInPos() {
		}

		[ManagedAttribute]
		public void __Init() {
		}

		public void __Process() {
		}

		public override void Change(object o) {
		}

		public override void Epilog(object o) {
		}

		public override bool Prolog(object o) {
			// As in every block here, Prolog returns true whatever argument it receives.
			return true;
		}
		#endregion
	}
}
