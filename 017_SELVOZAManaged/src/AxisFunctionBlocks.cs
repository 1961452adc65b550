/*
 * Declares the managed interface of a set of IEC 61131 function blocks. Each class is tagged as a
 * function block, and each public field is tagged as an input or an output together with an IEC
 * type name, so every pin's IEC type sits beside its CLR type. The module attribute above the
 * namespace gives the module an identifier, a version string, a name and a description. No class
 * refers to another and no static state exists; the blocks have in common only the WORD
 * axis-number inputs a caller writes into each instance. Every __Init and __Process body is empty,
 * so in this code no call order changes any field.
 */
using System;
using stimdr = System.Runtime.InteropServices.DllImportAttribute;
using stiocst = System.Runtime.InteropServices.CallingConvention;

[module: System.Iec61131Lib.MODULE_IDENTIFICATION(Id = 0xDF5A, Version = "1.0.0.0", Name = "SELVOZA", Description = ".NET Framework 2.0 native class")]

namespace SELVOZA.Managed
{
    /// <summary>
    /// Holds axis settings almost entirely as inputs: one WORD axis number, a long run of Single
    /// scaling and tuning values, one BOOL and four WORD settings. Its only output is AXIF_no_out,
    /// and no code here copies AXIF_no into it, so it stays at its CLR default of zero until
    /// something else writes it.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class AXIS_REF 
    {
        /// <summary>
        /// WORD is stored as UInt16, so axis numbers run from 0 to 65535. Every block in this file
        /// takes an axis number of this kind, either as AXIF_no or as AXIF_no_S, with the two-axis
        /// blocks adding AXIF_no_M.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        /// <summary>
        /// This field and the Singles after it are 32-bit floats. They hold whole numbers exactly
        /// only up to 16,777,216, so an assigned 16,777,217 is stored as 16,777,216, while
        /// fractions such as 0.5 are kept.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single sample_time;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single complete_length_P;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single complete_length_N;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single moter_max_V;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single middle_value;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single PPM;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single moter_pulse_per_cycle;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single max_offset_v_P;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single max_offset_v_N;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single PPM_Motor;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_KP_1;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_KP_2;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_KP_3;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_Distance_KP2;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_Distance_KP3;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_KI;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_KD;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_maxError;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_cycleTime;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single pid_deadband;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single FeedForward_KP;
        /// <summary>
        /// The only BOOL input of this block; as a CLR Boolean it reads false until a caller sets
        /// it.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Not_Reversal;
        /// <summary>
        /// This and the next three inputs are WORD settings held as UInt16, so each accepts any
        /// value from 0 to 65535; no code here narrows them to a smaller set of modes.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 close_loop_mode;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 offset_V_Percent;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 DA_Inverse;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Inverse;
        /// <summary>
        /// Starts at zero and is never assigned by this class.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;

        /// <summary>
        /// Empty, so a fresh instance keeps the CLR defaults of its fields: 0 for every UInt16, 0.0
        /// for every Single and false for Not_Reversal.
        /// </summary>
        public void __Init()
        {
        }

        /// <summary>
        /// Reads no input and writes no output, so calling it any number of times leaves the
        /// instance exactly as it was.
        /// </summary>
        public void __Process()
        {
        }

    }  // class AXIS_REF

    /// <summary>
    /// Takes an axis number, an Execute BOOL, a REAL T_sub and a WORD Mode, and exposes
    /// AXIF_no_out, five separate status BOOLs and a WORD ErrorID.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_Halt 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        /// <summary>
        /// Tagged REAL and held as Single, so the IEC tag and the CLR field are both 32-bit
        /// floating point.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "REAL")]
        public System.Single T_sub;
        /// <summary>
        /// A WORD selector; since the empty __Process applies no mode, any value from 0 to 65535 is
        /// simply stored.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        /// <summary>
        /// Done, Busy, Active, CommandAborted and Error are independent fields rather than one
        /// state word, so nothing here keeps them mutually exclusive; all five start false.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Active;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean CommandAborted;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        /// <summary>
        /// Starts at 0, so with Error also false the caller first sees a block reporting no error
        /// code.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        /// <summary>
        /// Nothing is reset here, so a caller that reuses an instance sees whatever values were
        /// last written into its fields.
        /// </summary>
        public void __Init()
        {
        }

        /// <summary>
        /// Performs no work, so Execute going true or false changes none of the outputs.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_MC_Halt

    /// <summary>
    /// Takes two axis numbers, AXIF_no_S and AXIF_no_M, plus ratio, mark, cut, start and window
    /// inputs and a Virtual_Mode flag, and reports StartSync and InSync beside Busy, Active,
    /// CommandAborted, Error and ErrorID; it has no Done output.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_GearInPos 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_S;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_M;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        /// <summary>
        /// Signed 16-bit, so -32768 to 32767, while RatioDenominator is unsigned 0 to 65535; only
        /// the numerator can carry a sign, e.g. -3 over 2 as a quotient is -1.5, and the
        /// denominator's type also admits 0 without any check here.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "INT")]
        public System.Int16 RatioNumerator;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "UINT")]
        public UInt16 RatioDenominator;
        /// <summary>
        /// Mark and cut inputs share one shape: a BOOL valid flag, a WORD input number from 0 to
        /// 65535 and a BOOL edge flag.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Mark_DI_Valid;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mark_DI_No;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Mark_DI_Edge;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Mark_Cut_Pulse;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Cut_DI_Valid;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Cut_DI_No;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Cut_DI_Edge;
        /// <summary>
        /// A lone BOOL with no paired number or edge field, unlike the mark and cut groups above
        /// it.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean First_Cut_Valid;
        /// <summary>
        /// One start value per axis, matching the M and S axis-number inputs; both are Singles and
        /// start at 0.0.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Start_Pulse_M;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Start_Pulse_S;
        /// <summary>
        /// Win_Min and Win_Max are independent Singles, and no code here enforces Win_Min &lt;=
        /// Win_Max, so a swapped pair such as 50 and 10 is stored as given.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Win_Min;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Win_Max;
        /// <summary>
        /// Declared BOOL here, as in NS_MC_CamIn2, whereas NS_MC_CamIn declares its Virtual_Mode as
        /// a WORD; bindings are not interchangeable between those blocks.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Virtual_Mode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        /// <summary>
        /// StartSync and InSync are distinct outputs, and none of the code here sets either one, so
        /// both stay false.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean StartSync;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean InSync;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Active;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean CommandAborted;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        /// <summary>
        /// Leaves every field at its default, including both axis numbers at 0.
        /// </summary>
        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so none of the mark, cut or window inputs has any effect within this class.
        /// </summary>
        public void __Process()
        {
        }

    }  // class MC_GearInPos

    /// <summary>
    /// Takes only the S axis number and Execute, and exposes AXIF_no_out, Done, Busy, Error and
    /// ErrorID; NS_MC_CamOut and NS_MC_CamOut2 declare exactly the same inputs and outputs.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_GearOutPos 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_S;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Does nothing, so Done never becomes true from this class alone.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_MC_GearOutPos

    /// <summary>
    /// Most field names carry an l prefix (lExecute, lPosition, lDone and so on), but AXIF_no,
    /// Mode, AXIF_no_out and ErrorID do not. NS_MC_MoveAbsolute2 has the same fields without the
    /// prefix plus Min_Vel and two Talle_Generator outputs, so moving a caller between the two
    /// means rebinding every prefixed pin.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_MoveAbsolute 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean lExecute;
        /// <summary>
        /// Position and velocity are Singles; a magnitude above 16,777,216 loses whole-number
        /// precision, e.g. 20,000,001 is stored as 20,000,000.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single lPosition;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single lVelocity;
        /// <summary>
        /// lDistance_add and lDistance_sub are separate inputs with no relation or sign rule here;
        /// negative values are representable and are stored as given.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single lDistance_add;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single lDistance_sub;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        /// <summary>
        /// lDone, lBusy, lActive, lCommandAborted and lError are independent BOOLs that all start
        /// false; nothing here sets one and clears another.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean lDone;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean lBusy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean lActive;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean lCommandAborted;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean lError;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so lExecute has no effect here and every output keeps its last value.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_MC_MoveAbsolute

    /// <summary>
    /// Same input and output pattern as NS_MC_MoveAbsolute with unprefixed names, plus a Min_Vel
    /// input and the Talle_Generator_Busy and Talle_Generator_Done outputs.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_MoveAbsolute2 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Position;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Velocity;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Distance_add;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Distance_sub;
        /// <summary>
        /// The input this block adds; nothing here compares it with Velocity, so a Min_Vel larger
        /// than Velocity is kept as written.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Min_Vel;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Active;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean CommandAborted;
        /// <summary>
        /// Talle_Generator_Busy and Talle_Generator_Done are separate from Busy and Done; all four
        /// start false and none is written here.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Talle_Generator_Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Talle_Generator_Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Performs no work, so none of the nine outputs changes when it runs.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_MC_MoveAbsolute2

    /// <summary>
    /// Has an Enable input rather than Execute and reports Valid with a REAL Torque; its pins equal
    /// those of MC_ReadParameter without ParameterNumber, with Torque in place of Value.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_ReadActualTorque 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Enable;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Valid;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;
        /// <summary>
        /// Starts at 0.0 with Valid false, so until something writes both, a reader sees Torque 0.0
        /// alongside Valid false.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "REAL")]
        public System.Single Torque;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so Enable changes neither Valid nor Torque in this class.
        /// </summary>
        public void __Process()
        {
        }

    }  // class MC_ReadActualTorque

    /// <summary>
    /// Beyond AXIF_no_out, Valid, Busy, Error and ErrorID it outputs nine BOOL flags covering
    /// switches, simulation, communication readiness, power, homing and warning.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_ReadAxisInfo 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Enable;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Valid;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;
        /// <summary>
        /// Each of the nine flags is its own field, so any combination can be stored, for example
        /// LimitSwitchPos and LimitSwitchNeg both true; all start false.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean HomeAbsSwitch;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean LimitSwitchPos;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean LimitSwitchNeg;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Simulation;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean CommunicationReady;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean ReadyForPowerOn;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean PowerOn;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean IsHomed;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean AxisWarning;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so Enable leaves every flag at its current value.
        /// </summary>
        public void __Process()
        {
        }

    }  // class MC_ReadAxisInfo

    /// <summary>
    /// Takes an axis number, Enable and a ParameterNumber, and reports Valid, Busy, Error, ErrorID
    /// and a REAL Value.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_ReadParameter 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Enable;
        /// <summary>
        /// Signed INT, so -32768 to 32767; no code here rejects negative numbers.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "INT")]
        public System.Int16 ParameterNumber;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Valid;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;
        /// <summary>
        /// Starts at 0.0, the same value a read of an actual zero would show, so Valid is what
        /// tells the two apart for a caller.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "REAL")]
        public System.Single Value;

        public void __Init()
        {
        }

        public void __Process()
        {
        }

    }  // class MC_ReadParameter

    /// <summary>
    /// Same pins as MC_ReadParameter except that Value is a BOOL instead of a REAL.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_ReadBoolParameter 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Enable;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "INT")]
        public System.Int16 ParameterNumber;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Valid;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;
        /// <summary>
        /// Starts false, so with Valid also false a caller cannot tell this from a read that
        /// returned false without checking Valid.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Value;

        public void __Init()
        {
        }

        public void __Process()
        {
        }

    }  // class MC_ReadBoolParameter

    /// <summary>
    /// Mirrors MC_ReadParameter, but Value becomes an input, Execute replaces Enable and an
    /// ExecutionMode BOOL is added; its outputs are AXIF_no_out, Valid, Busy, Error and ErrorID,
    /// with no Done.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_WriteParameter 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "INT")]
        public System.Int16 ParameterNumber;
        /// <summary>
        /// Held as a 32-bit Single, so a written value keeps about seven significant digits, e.g.
        /// 1.23456789 is stored as roughly 1.2345679.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "REAL")]
        public System.Single Value;
        /// <summary>
        /// A BOOL, so only two execution modes can be expressed.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean ExecutionMode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Valid;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so Value is stored on the instance but not passed anywhere by this code.
        /// </summary>
        public void __Process()
        {
        }

    }  // class MC_WriteParameter

    /// <summary>
    /// Same pins as MC_WriteParameter with Value as a BOOL instead of a REAL.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_WriteBoolParameter 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "INT")]
        public System.Int16 ParameterNumber;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Value;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean ExecutionMode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Valid;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Does no work, so Valid and Busy remain false however often Execute is set.
        /// </summary>
        public void __Process()
        {
        }

    }  // class MC_WriteBoolParameter

    /// <summary>
    /// Takes Count, Velocity, T_add and T_sub as Singles plus a WORD Mode, and reports Done, Busy,
    /// Dir_out, Count_out, Error and ErrorID; it has no Active or CommandAborted outputs.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_SendPulse 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Count;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Velocity;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single T_add;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single T_sub;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        /// <summary>
        /// Dir_out is a separate BOOL and Count_out a Single like Count, so a negative Count_out
        /// and either Dir_out value can be stored together; no code here ties them.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Dir_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "DINT")]
        public System.Single Count_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so Count_out stays 0.0 and Dir_out stays false.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_CC_SendPulse

    /// <summary>
    /// Takes two axis numbers, three distances, mark and input-number fields, a WORD Mode with
    /// Mode2_Distance and a WORD Virtual_Mode, and reports InSync, Busy, Active, CommandAborted,
    /// Error and ErrorID with no Done output.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_CamIn 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_S;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_M;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Distance_1;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Distance_2;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Distance_3;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single PPM_M;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Mark_home_length;
        /// <summary>
        /// Unlike the WORD input numbers in MC_GearInPos and NS_MC_CamIn2, the three DI fields here
        /// are Singles, so a value such as 3.5 can be stored.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single DI_No_mark;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single DI_No;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single DI_No_Distance;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mode;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Mode2_Distance;
        /// <summary>
        /// A WORD here, so it can hold 0 to 65535 rather than just true or false as in the other
        /// two blocks with this name.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Virtual_Mode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean InSync;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Active;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean CommandAborted;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so Mode and Mode2_Distance select nothing within this class.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_MC_CamIn

    /// <summary>
    /// Takes two axis numbers, cutter and pulse geometry, a cut input and a mark input with their
    /// numbers and edges, a mark-to-cut length, a window, Virtual_Mode, First_and_Stop_Valid,
    /// Material_Thickness and Mode, and reports InSync, the usual status BOOLs, Lost_Mark,
    /// No_Lost_Mark and ErrorID.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_CamIn2 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_S;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_M;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Cut_Length;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Cutter_Cir;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Pulse_per_Cir;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Sync_Angle;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single PPM_M;
        /// <summary>
        /// The cut input has a number and an edge but no valid flag, unlike MC_GearInPos, while the
        /// mark input keeps its Mark_DI_Valid flag.
        /// </summary>
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Cut_DI_No;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Cut_DI_Edge;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Mark_DI_Valid;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mark_DI_No;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Mark_DI_Edge;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Mark_Cut_length;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Win_Min;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Win_Max;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Virtual_Mode;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean First_and_Stop_Valid;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Material_Thickness;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mode;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean InSync;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Active;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean CommandAborted;
        /// <summary>
        /// Lost_Mark and No_Lost_Mark are two independent BOOLs, not one flag and its inverse, and
        /// both start false together.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Lost_Mark;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean No_Lost_Mark;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Does no work, so neither mark output is ever set by this class.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_MC_CamIn2

    /// <summary>
    /// Takes one axis number, Execute and Search, cutter geometry, an Inversion flag, Mode and a
    /// REAL Input_Length; it reports Done and Busy, a separately named Search_Done and Search_Busy
    /// pair, Active, CommandAborted, Error, ErrorID and two REAL length outputs.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_Cam2_Table 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_S;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Search;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Cut_Length;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Cutter_Cir;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Pulse_per_Cir;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single Sync_Angle;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single PPM_M;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Inversion;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 Mode;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "REAL")]
        public System.Single Input_Length;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Search_Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Search_Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Active;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean CommandAborted;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;
        /// <summary>
        /// Output_Length_Min and Output_Length_Max both start at 0.0; nothing here keeps Min at or
        /// below Max or relates either one to Input_Length.
        /// </summary>
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "REAL")]
        public System.Single Output_Length_Min;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "REAL")]
        public System.Single Output_Length_Max;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so neither Execute nor Search starts anything in this class.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_MC_Cam2_Table

    /// <summary>
    /// One axis number and Execute in, AXIF_no_out, Done, Busy, Error and ErrorID out.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_CamOut 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_S;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        public void __Process()
        {
        }

    }  // class NS_MC_CamOut

    /// <summary>
    /// Declares exactly the same inputs and outputs as NS_MC_CamOut; the two classes differ only in
    /// name.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_MC_CamOut2 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_S;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        public void __Process()
        {
        }

    }  // class NS_MC_CamOut2

    /// <summary>
    /// Takes an axis number, Execute and a T_sub, the same input name NS_CC_SendPulse uses, and
    /// exposes Done, Busy, Error and ErrorID beside AXIF_no_out.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK]
    [Solvador.Native]
    public class NS_CC_StopSendPulse 
    {
        [System.Iec61131Lib.VAR_INPUT(TypeName = "WORD")]
        public UInt16 AXIF_no;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "BOOL")]
        public System.Boolean Execute;
        [System.Iec61131Lib.VAR_INPUT(TypeName = "DINT")]
        public System.Single T_sub;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 AXIF_no_out;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Done;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Busy;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "BOOL")]
        public System.Boolean Error;
        [System.Iec61131Lib.VAR_OUTPUT(TypeName = "WORD")]
        public UInt16 ErrorID;

        public void __Init()
        {
        }

        /// <summary>
        /// Empty, so a call here leaves Done, Busy and Error false.
        /// </summary>
        public void __Process()
        {
        }

    }  // class NS_CC_StopSendPulse

}  // namespace SELVOZA.Managed
