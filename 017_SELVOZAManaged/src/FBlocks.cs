/*
 * Declares a set of IEC 61131-style function blocks and one native struct as plain C# types, so
 * other code can see their interfaces. Each block is a class tagged with NativeAttribute and
 * FUNCTION_BLOCK. Its public fields are marked VAR_INPUT, VAR_OUTPUT or VAR_IN_OUT with an IEC
 * type name such as WORD, BOOL, INT, REAL or DINT. Next to the fields, each block has two entry
 * points, __Init and __Process. In this file both methods of every block have empty bodies, so an
 * output field holds only the C# default for a new object (false, 0 or 0.0) or whatever other code
 * assigns to it. No block shares state with another, and each instance keeps its own fields.
 */
using System;
using Solvador;
using System.Iec61131Lib;

namespace SELVOZA.Managed
{
    /// <summary>
    /// Relative-move block with an axis number, an Execute flag, four Single-valued inputs and a
    /// Mode word. Among the blocks here, it is the one that reports Active alongside Done, Busy,
    /// CommandAborted, Error and ErrorID.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_MoveRelative
    {
        /// <summary>
        /// A WORD is held in a UInt16, so the axis number ranges from 0 to 65535. AXIF_no_out is a
        /// separate output of the same type, and nothing in this class copies the input into it.
        /// </summary>
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("DINT")]
        public System.Single Distance;

        [VAR_INPUT("DINT")]
        public System.Single Velocity;

        [VAR_INPUT("DINT")]
        public System.Single Distance_add;

        [VAR_INPUT("DINT")]
        public System.Single Distance_sub;

        [VAR_INPUT("WORD")]
        public System.UInt16 Mode;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Active;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        /// <summary>
        /// Both methods are empty here, so calling __Init or __Process in any order changes no
        /// field. Every output keeps false or 0 until something else assigns it.
        /// </summary>
        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Compared with NS_MC_MoveRelative, the numeric inputs here are declared REAL, there is no
    /// Active output, and a REAL CoveredDistance output is added.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_MoveSuperimposed
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("REAL")]
        public System.Single Distance;

        [VAR_INPUT("REAL")]
        public System.Single VelocityDiff;

        [VAR_INPUT("REAL")]
        public System.Single T_add;

        [VAR_INPUT("REAL")]
        public System.Single T_sub;

        [VAR_INPUT("WORD")]
        public System.UInt16 Mode;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        /// <summary>
        /// Among the NS_MC blocks, only this output and RecordedPosition in NS_MC_TouchProbe are
        /// REAL outputs. Like every output here, it reads 0.0 until something assigns it.
        /// </summary>
        [VAR_OUTPUT("REAL")]
        public System.Single CoveredDistance;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Takes only an axis number, Execute and T_sub, the same REAL input name that
    /// NS_MC_MoveSuperimposed uses. It reports completion flags without Active or a distance.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_HaltSuperimposed
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("REAL")]
        public System.Single T_sub;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// This block has no VAR_OUTPUT fields at all, so a caller cannot learn success, failure or
    /// progress through its own fields. Every input except AXIF_no and Execute is a Single value.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_VirtualAXIS_REF
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("DINT")]
        public System.Single Count_Cycle;

        [VAR_INPUT("DINT")]
        public System.Single Count_Frequency;

        [VAR_INPUT("DINT")]
        public System.Single Count_Offset1;

        [VAR_INPUT("DINT")]
        public System.Single Count_Offset2;

        [VAR_INPUT("DINT")]
        public System.Single Count_Offset3;

        [VAR_INPUT("DINT")]
        public System.Single Max_Frequency;

        [VAR_INPUT("DINT")]
        public System.Single Add_Time;

        [VAR_INPUT("DINT")]
        public System.Single Sub_Time;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Takes three axis numbers, AXIF_no plus AXIF_no_M1 and AXIF_no_M2, and gives each its own
    /// output field. In place of the Done flag that most other blocks carry, it has InSync.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_CombineAxes
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no_M1;

        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no_M2;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("WORD")]
        public System.UInt16 CombineMode;

        /// <summary>
        /// Gear ratio parts are INT fields held in Int16, so each numerator and denominator ranges
        /// from -32768 to 32767. No field in this class is checked, so a zero denominator reaches
        /// __Process unchanged.
        /// </summary>
        [VAR_INPUT("INT")]
        public System.Int16 GearRatioNumeratorM1;

        [VAR_INPUT("INT")]
        public System.Int16 GearRatioDenominatorM1;

        [VAR_INPUT("INT")]
        public System.Int16 GearRatioNumeratorM2;

        [VAR_INPUT("INT")]
        public System.Int16 GearRatioDenominatorM2;

        [VAR_INPUT("WORD")]
        public System.UInt16 MasterValueSourceM1;

        [VAR_INPUT("WORD")]
        public System.UInt16 MasterValueSourceM2;

        /// <summary>
        /// The IN1 group and the IN2 group below have the same shape: a Valid flag, an input
        /// number, an edge flag, and two SetPulse values, each preceded by its own _Valid flag. The
        /// flags are separate Booleans, so only the naming ties a value to its flag.
        /// </summary>
        [VAR_INPUT("BOOL")]
        public System.Boolean IN1_Valid;

        [VAR_INPUT("WORD")]
        public System.UInt16 IN1_No;

        [VAR_INPUT("BOOL")]
        public System.Boolean IN1_Edge;

        [VAR_INPUT("BOOL")]
        public System.Boolean IN1_SetPulse_M_Valid;

        [VAR_INPUT("DINT")]
        public System.Single IN1_SetPulse_M;

        [VAR_INPUT("BOOL")]
        public System.Boolean IN1_SetPulse_S_Valid;

        [VAR_INPUT("DINT")]
        public System.Single IN1_SetPulse_S;

        [VAR_INPUT("BOOL")]
        public System.Boolean IN2_Valid;

        [VAR_INPUT("WORD")]
        public System.UInt16 IN2_No;

        [VAR_INPUT("BOOL")]
        public System.Boolean IN2_Edge;

        [VAR_INPUT("BOOL")]
        public System.Boolean IN2_SetPulse_M_Valid;

        [VAR_INPUT("DINT")]
        public System.Single IN2_SetPulse_M;

        [VAR_INPUT("BOOL")]
        public System.Boolean IN2_SetPulse_S_Valid;

        [VAR_INPUT("DINT")]
        public System.Single IN2_SetPulse_S;

        /// <summary>
        /// Unlike the IN groups, the two Start_Pulse values share this one flag instead of each
        /// having its own.
        /// </summary>
        [VAR_INPUT("BOOL")]
        public System.Boolean First_Cut_Valid;

        [VAR_INPUT("DINT")]
        public System.Single Start_Pulse_M;

        [VAR_INPUT("DINT")]
        public System.Single Start_Pulse_S;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_M1_out;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_M2_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean InSync;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Active;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// The axis input here is named AXIF_no_S rather than AXIF_no, so anything that sets it has to
    /// use that name. Its outputs are the same set as NS_MC_AbortTrigger and
    /// NS_CC_StopSendFrequency: the axis number, Done, Busy, Error and ErrorID.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_CombineAxesOut
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no_S;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Pairs a TriggerInput word with a TriggerEdge Boolean and a Mode word. Apart from the axis
    /// number, the flags and ErrorID, its only output is RecordedPosition.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_TouchProbe
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("WORD")]
        public System.UInt16 TriggerInput;

        [VAR_INPUT("BOOL")]
        public System.Boolean TriggerEdge;

        [VAR_INPUT("WORD")]
        public System.UInt16 Mode;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean CommandAborted;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        [VAR_OUTPUT("REAL")]
        public System.Single RecordedPosition;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Takes the same TriggerInput WORD as NS_MC_TouchProbe but has no edge or mode input. It
    /// reports Done, and no CommandAborted, among its flags.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_AbortTrigger
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("WORD")]
        public System.UInt16 TriggerInput;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// This is the only block here with both Enable and Execute as inputs. Relative is a plain
    /// Boolean next to the REAL Position. DI_Valid, DI_Edge and DI_No have the same valid, edge and
    /// number shape as the IN1 and IN2 fields of NS_MC_CombineAxes.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_MC_SetPosition
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Enable;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("REAL")]
        public System.Single Position;

        [VAR_INPUT("BOOL")]
        public System.Boolean Relative;

        [VAR_INPUT("BOOL")]
        public System.Boolean DI_Valid;

        [VAR_INPUT("BOOL")]
        public System.Boolean DI_Edge;

        [VAR_INPUT("WORD")]
        public System.UInt16 DI_No;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Takes Enable and nine REAL inputs and has a single REAL Output, with no Busy, Error or
    /// ErrorID fields. A failure therefore cannot be reported through this block's own fields.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class MC_PID
    {
        [VAR_INPUT("BOOL")]
        public System.Boolean Enable;

        [VAR_INPUT("REAL")]
        public System.Single Input;

        [VAR_INPUT("REAL")]
        public System.Single Feedback;

        [VAR_INPUT("REAL")]
        public System.Single Kp;

        [VAR_INPUT("REAL")]
        public System.Single Ki;

        [VAR_INPUT("REAL")]
        public System.Single Kd;

        [VAR_INPUT("REAL")]
        public System.Single Bias;

        [VAR_INPUT("REAL")]
        public System.Single Deadband;

        [VAR_INPUT("REAL")]
        public System.Single MaxError;

        [VAR_INPUT("REAL")]
        public System.Single CycleTime;

        [VAR_OUTPUT("REAL")]
        public System.Single Output;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// This is the only block in the file with a VAR_IN_OUT field. Its other fields are one INT
    /// input and five outputs.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class EX_TEST
    {
        [VAR_INPUT("INT")]
        public System.Int16 TEST1;

        /// <summary>
        /// Declared ANY and typed as Any from the imported namespaces, so unlike every other field
        /// here it is not bound to one fixed C# value type.
        /// </summary>
        [VAR_IN_OUT("ANY")]
        public Any TEST2;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean bb;

        [VAR_OUTPUT("INT")]
        public System.Int16 ii;

        [VAR_OUTPUT("INT")]
        public System.Int16 ii2;

        [VAR_OUTPUT("INT")]
        public System.Int16 ii3;

        [VAR_OUTPUT("REAL")]
        public System.Single rr;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Carries NativeAttribute without FUNCTION_BLOCK and has no methods or VAR attributes. All
    /// four fields are private and nothing exposes them, so C# code outside the struct can neither
    /// read nor set them. A default instance holds false, 0, 0 and 0.0.
    /// </summary>
    [NativeAttribute()]
    public struct natStructType
    {
        private System.Boolean boolComponent;

        private System.Byte byteComponent;

        private System.Int16 intComponent;

        private System.Single realComponent;
    }

    /// <summary>
    /// Shares Enable, Add_Dev, Add_Reg and Times with NS_CC_MB_WriteWord, and both report Valid and
    /// Error without an ErrorID. The difference is that Value is an output here and an input there.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_CC_MB_ReadWord
    {
        [VAR_INPUT("BOOL")]
        public System.Boolean Enable;

        [VAR_INPUT("WORD")]
        public System.UInt16 Add_Dev;

        [VAR_INPUT("WORD")]
        public System.UInt16 Add_Reg;

        [VAR_INPUT("WORD")]
        public System.UInt16 Times;

        /// <summary>
        /// As a UInt16, Value holds one unsigned 16-bit number from 0 to 65535.
        /// </summary>
        [VAR_OUTPUT("WORD")]
        public System.UInt16 Value;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Valid;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_CC_MB_WriteWord
    {
        [VAR_INPUT("BOOL")]
        public System.Boolean Enable;

        [VAR_INPUT("WORD")]
        public System.UInt16 Add_Dev;

        [VAR_INPUT("WORD")]
        public System.UInt16 Add_Reg;

        /// <summary>
        /// Assigning a wider integer to this UInt16 needs an explicit cast in C#, which in the
        /// default unchecked context keeps only the low 16 bits. For example, 70000 becomes 70000 -
        /// 65536 = 4464.
        /// </summary>
        [VAR_INPUT("WORD")]
        public System.UInt16 Value;

        [VAR_INPUT("WORD")]
        public System.UInt16 Times;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Valid;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Uses Execute like the NS_MC blocks and adds InVelocity and Dir outputs, which no other block
    /// here has.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_CC_SendFrequency
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_INPUT("DINT")]
        public System.Single Frequency;

        [VAR_INPUT("DINT")]
        public System.Single T_add;

        [VAR_INPUT("DINT")]
        public System.Single T_sub;

        [VAR_INPUT("DINT")]
        public System.Single Max_Frequency;

        [VAR_INPUT("WORD")]
        public System.UInt16 Mode;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean InVelocity;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Dir;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        public void __Init() {
        }

        public void __Process() {
        }
    }

    /// <summary>
    /// Takes only an axis number and Execute, with no frequency or timing inputs. Its outputs match
    /// NS_MC_CombineAxesOut and NS_MC_AbortTrigger.
    /// </summary>
    [NativeAttribute(), FUNCTION_BLOCK()]
    public class NS_CC_StopSendFrequency
    {
        [VAR_INPUT("WORD")]
        public System.UInt16 AXIF_no;

        [VAR_INPUT("BOOL")]
        public System.Boolean Execute;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 AXIF_no_out;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Done;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Busy;

        [VAR_OUTPUT("BOOL")]
        public System.Boolean Error;

        [VAR_OUTPUT("WORD")]
        public System.UInt16 ErrorID;

        public void __Init() {
        }

        public void __Process() {
        }
    }
}
