/*
 * Declares function block interfaces as public fields tagged with IEC 61131 type strings, plus
 * three plain structs, and none of the managed method bodies contain logic. Each class pairs
 * VAR_INPUT fields, which a caller fills, with VAR_OUTPUT fields, and nothing in the shown code
 * writes the outputs or reads the inputs. Every block exposes Error and ErrorID, and most also
 * expose Done and Busy. Blocks and structs in SELVOZA.Managed carry Solvador.Native, while
 * typestruct in SELVOZA.TypeDefine does not. The managed code enforces no order of calls between
 * __Init and __Process.
 */
using System;

using System.Iec61131Lib;
namespace SELVOZA.Managed
{
    //第二类FB块不进行轴组相关设置
    [Solvador.Native]
    [FUNCTION_BLOCK]
    public class MC_CamWritePoint
    {

        #region 连接函数运行
 
        [VAR_INPUT("BOOL")]
        public bool Execute;

        /// <summary>
        /// CamTable is USINT, so it holds table numbers 0 through 255, while CamPointNum is UINT
        /// and covers 0 through 65535; a value such as 256 for CamTable cannot be stored in the
        /// field at all.
        /// </summary>
        [VAR_INPUT("USINT")]
        public byte CamTable;

        [VAR_INPUT("UINT")]
        public ushort CamPointNum;

        /// <summary>
        /// MasterPos, SlavePos, SlaveVel and SlaveAcc are LREAL and map to 64-bit double, unlike
        /// the REAL field in typestruct, which maps to a 32-bit float.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double MasterPos;

        [VAR_INPUT("LREAL")]
        public double SlavePos;

        [VAR_INPUT("LREAL")]
        public double SlaveVel;

        [VAR_INPUT("LREAL")]
        public double SlaveAcc;

        //OUTPUT状态变量
        [VAR_OUTPUT("BOOL")]
        public bool Done;

        [VAR_OUTPUT("BOOL")]
        public bool Busy;

        [VAR_OUTPUT("BOOL")]
        public bool Error;

        /// <summary>
        /// ErrorID is declared WORD but maps to the same ushort as UINT fields such as CamPointNum,
        /// so only the attribute string distinguishes a bit string from a count; change the C# type
        /// and the string together.
        /// </summary>
        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;

        #region 封装接口函数
        /// <summary>
        /// The managed bodies are empty and the class is marked Solvador.Native. Field names, order and
        /// IEC type strings form the interface the runtime binds to, so keep them in step with it.
        /// </summary>
        public void __Init()
        {
            
        }

        public void __Process()
        {
          
        }
     
        #endregion
        #endregion
    }
    /// <summary>
    /// This block takes Enable rather than Execute and reports Valid rather than Done, so code
    /// written against the Done output of the other blocks does not apply here.
    /// </summary>
    [Solvador.Native]
    [FUNCTION_BLOCK]
    public class MC_ReadMotionState
    {
        #region 参数定义

        [VAR_INPUT("USINT")]
        public byte Axis;

        [VAR_INPUT("BOOL")]
        public bool Enable;
        
        /// <summary>
        /// Source is INT and maps to a signed 16-bit short, so negative values from -32768 upward
        /// can be stored.
        /// </summary>
        [VAR_INPUT("INT")]
        public short Source;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("BOOL")]
        public bool Busy;

        [VAR_OUTPUT("BOOL")]
        public bool Error;

        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;

        /// <summary>
        /// The five motion flags are independent BOOL outputs, and nothing in the managed code
        /// keeps them mutually exclusive, for example DirectionPositive and DirectionNegative both
        /// being set.
        /// </summary>
        [VAR_OUTPUT("BOOL")] 
        public bool ConstantVelocity;

        [VAR_OUTPUT("BOOL")]
        public bool Accelerating;

        [VAR_OUTPUT("BOOL")]
        public bool Decelerating;

        [VAR_OUTPUT("BOOL")]
        public bool DirectionPositive;

        [VAR_OUTPUT("BOOL")]
        public bool DirectionNegative;
        #endregion

        #region 功能函数接口

        public void __Init()
        {
          
        }

        public void __Process()
        {
        }
      #endregion
    }
    /// <summary>
    /// The attributes are listed in the opposite order from MC_CamWritePoint, and C# attaches them
    /// the same way whatever the order.
    /// </summary>
    [FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_TouchProbe
    {
        #region 参数定义
        [VAR_INPUT("USINT")]
        public byte Axis;

        [VAR_INPUT("USINT")]
        public byte Active_Axis;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        /// <summary>
        /// ExecuteInput and TriggerInput are 16-bit WORD values, and each is followed by a separate
        /// BOOL input, ExecuteEdge and InputEdge respectively.
        /// </summary>
        [VAR_INPUT("WORD")]
        public ushort ExecuteInput;

        [VAR_INPUT("BOOL")]
        public bool ExecuteEdge;

        [VAR_INPUT("WORD")]
        public ushort TriggerInput;

        [VAR_INPUT("BOOL")]
        public bool InputEdge;

        [VAR_INPUT("LREAL")]
        public double Windowonly;

        [VAR_INPUT("LREAL")]
        public double FirstPosition;

        [VAR_INPUT("LREAL")]
        public double LastPosition;

        [VAR_INPUT("INT")]
        public short Mode;

        /// <summary>
        /// Mask is INT, which is signed, so bit 15 is the sign bit; a bit pattern of 0x8000 reads
        /// back as -32768 in this short field.
        /// </summary>
        [VAR_INPUT("INT")]
        public short Mask;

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

        [VAR_OUTPUT("WORD")] 
        public ushort ErrorID;

        /// <summary>
        /// Touched is an INT output rather than a BOOL, so it can hold any value from -32768 to
        /// 32767, while the two recorded positions are 64-bit doubles.
        /// </summary>
        [VAR_OUTPUT("INT")]
        public short Touched;

        [VAR_OUTPUT("LREAL")]
        public double RecordedPositionUp;

        [VAR_OUTPUT("LREAL")]
        public double RecordedPositionDown;
        #endregion

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }
    [FUNCTION_BLOCK]
    [Solvador.Native]
    public class MC_SpecialMoveAbsolute
    {
        [VAR_INPUT("USINT")]
        public byte Axis;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("LREAL")]
        public double Position;

        [VAR_INPUT("LREAL")]
        public double Velocity;

        /// <summary>
        /// The motion profile is given as Velocity, AccTime, DecTime and Min_Velocity, all LREAL
        /// doubles, with no separate acceleration value.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double AccTime;

        [VAR_INPUT("LREAL")]
        public double DecTime;

        [VAR_INPUT("LREAL")]
        public double Min_Velocity;

        /// <summary>
        /// BufferMode is INT here and on NC_MoveLinear and NC_MoveCircular, so all three blocks use
        /// the same 16-bit signed range.
        /// </summary>
        [VAR_INPUT("INT")]
        public short BufferMode;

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

        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;

        public void __Init()
        {
         
        }

        public void __Process()
        {
        }
    }
    [Solvador.Native]
    [FUNCTION_BLOCK]
    public class NC_CartesianCoordinate
    {
        #region 连接函数运行
        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("BOOL")]
        public bool Pause;

        [VAR_INPUT("BOOL")]
        public bool Stop;

        [VAR_INPUT("LREAL")]
        public double VelOverride;

        /// <summary>
        /// Depth and NCFile are UINT, limited to 0 through 65535.
        /// </summary>
        [VAR_INPUT("UINT")]
        public ushort Depth;

        [VAR_INPUT("UINT")]
        public ushort NCFile;

        [VAR_INPUT("USINT")]
        public byte AxesGroup;

        [VAR_INPUT("LREAL")]
        public double G0_Velocity;

        /// <summary>
        /// Acceleration is given per axis as X, Y and Z, matching the three axis numbers
        /// NC_GroupEnable takes.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double Acceleration_X;

        [VAR_INPUT("LREAL")]
        public double Acceleration_Y;

        [VAR_INPUT("LREAL")]
        public double Acceleration_Z;

        /// <summary>
        /// Junction_Deviation comes before Arc_Tolerance here, but NC_MoveCircular lists them in
        /// the opposite order, so copying a field list between the two blocks would swap them.
        /// </summary>
        [VAR_INPUT("LREAL")]
        public double Junction_Deviation;

        [VAR_INPUT("LREAL")]
        public double Arc_Tolerance;

        [VAR_INPUT("INT")]
        public short Mode;

        //OUTPUT状态变量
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

        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;

        /// <summary>
        /// CurrentLine is UDINT and maps to a 32-bit uint (0 through 4294967295), which is wider
        /// than the UINT NCFile and Depth inputs.
        /// </summary>
        [VAR_OUTPUT("UDINT")]
        public uint CurrentLine;

        #region 封装接口函数
        public void __Init()
        {
         
        }

        public void __Process()
        {
           
        }

        #endregion
        #endregion
    }
    /// <summary>
    /// This block reports Status and Valid and has neither Done nor Busy.
    /// </summary>
    [Solvador.Native]
    [FUNCTION_BLOCK]
    public class NC_GroupEnable
    {
        #region 连接函数运行
        [VAR_INPUT("USINT")]
        public byte AxesGroup;

        [VAR_INPUT("BOOL")]
        public bool Enable;

        /// <summary>
        /// Each axis number is a USINT, 0 through 255, and nothing in the managed code prevents the
        /// same number from being given for two of X, Y and Z.
        /// </summary>
        [VAR_INPUT("USINT")]
        public byte Axis_Num_X;

        [VAR_INPUT("USINT")]
        public byte Axis_Num_Y;

        [VAR_INPUT("USINT")]
        public byte Axis_Num_Z;

        //OUTPUT状态变量
        [VAR_OUTPUT("BOOL")]
        public bool Status;

        [VAR_OUTPUT("BOOL")]
        public bool Valid;

        [VAR_OUTPUT("BOOL")]
        public bool Error;

        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;


        #region 封装接口函数
        public void __Init()
        {
          
        }

        public void __Process()
        {
        }

        #endregion

        #endregion
    }
    [Solvador.Native]
    [FUNCTION_BLOCK]
    public class NC_MoveLinear
    {
        #region 连接函数运行

        /// <summary>
        /// The fields from AxesGroup through Pos_Dis_Z appear with the same names, types and order
        /// as in NC_MoveCircular.
        /// </summary>
        [VAR_INPUT("USINT")]
        public byte AxesGroup;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("BOOL")]
        public bool Stop;

        [VAR_INPUT("BOOL")]
        public bool Pause;

        /// <summary>
        /// MoveMode is BOOL, so it can express only two modes.
        /// </summary>
        [VAR_INPUT("BOOL")]
        public bool MoveMode;

        [VAR_INPUT("LREAL")]
        public double Pos_Dis_X;

        [VAR_INPUT("LREAL")]
        public double Pos_Dis_Y;

        [VAR_INPUT("LREAL")]
        public double Pos_Dis_Z;

        [VAR_INPUT("LREAL")]
        public double Velocity;

        [VAR_INPUT("LREAL")]
        public double Acceleration;

        [VAR_INPUT("LREAL")]
        public double Deceleration;

        [VAR_INPUT("LREAL")]
        public double Jerk;

        [VAR_INPUT("INT")]
        public short CoordSystem;

        [VAR_INPUT("INT")]
        public short BufferMode;

        /// <summary>
        /// TransitionMode is an INT selector paired with the 64-bit TransitionParameter, and the
        /// same pair ends the input list of NC_MoveCircular.
        /// </summary>
        [VAR_INPUT("INT")]
        public short TransitionMode;

        [VAR_INPUT("LREAL")]
        public double TransitionParameter;

        //OUTPUT状态变量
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

        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;

        #region 封装接口函数

        public void __Init()
        {
          
        }

        public void __Process()
        {
        }

        #endregion

        #endregion
    }
    [FUNCTION_BLOCK]
    [Solvador.Native]
    public class NC_MoveCircular
    {
        #region 连接函数运行
        [VAR_INPUT("USINT")]
        public byte AxesGroup;

        [VAR_INPUT("BOOL")]
        public bool Execute;

        [VAR_INPUT("BOOL")]
        public bool Stop;

        [VAR_INPUT("BOOL")]
        public bool Pause;

        [VAR_INPUT("BOOL")]
        public bool MoveMode;

        [VAR_INPUT("LREAL")]
        public double Pos_Dis_X;

        [VAR_INPUT("LREAL")]
        public double Pos_Dis_Y;

        [VAR_INPUT("LREAL")]
        public double Pos_Dis_Z;

        /// <summary>
        /// CircMode and PathChoice are INT selectors, and Param_R, Param_I, Param_J and Param_K are
        /// separate doubles that the managed code does not tie to one another.
        /// </summary>
        [VAR_INPUT("INT")]
        public short CircMode;

        [VAR_INPUT("INT")]
        public short PathChoice;

        [VAR_INPUT("LREAL")]
        public double Param_R;

        [VAR_INPUT("LREAL")]
        public double Param_I;

        [VAR_INPUT("LREAL")]
        public double Param_J;

        [VAR_INPUT("LREAL")]
        public double Param_K;

        [VAR_INPUT("LREAL")]
        public double Arc_Tolerance;

        [VAR_INPUT("LREAL")]
        public double Junction_Deviation;

        [VAR_INPUT("LREAL")]
        public double Velocity;

        [VAR_INPUT("LREAL")]
        public double Acceleration;

        [VAR_INPUT("LREAL")]
        public double Deceleration;

        [VAR_INPUT("LREAL")]
        public double Jerk;

        [VAR_INPUT("INT")]
        public short CoordSystem;

        [VAR_INPUT("INT")]
        public short BufferMode;

        [VAR_INPUT("INT")]
        public short TransitionMode;

        [VAR_INPUT("LREAL")]
        public double TransitionParameter;

        //OUTPUT状态变量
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

        [VAR_OUTPUT("WORD")]
        public ushort ErrorID;

        #region 封装接口函数
        public void __Init()
        {
            
        }

        public void __Process()
        {
          
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// This struct has no VAR attributes, and C# lays structs out sequentially by default, so field
    /// order fixes the offsets; with natural alignment, CobID follows a 2-byte and a 1-byte field
    /// and lands at offset 4, not 3.
    /// </summary>
    [Solvador.Native]
    public struct StructType_Communication_Parameter
    {
        public ushort Index;

        public byte Num_Of_SubIndex;

        /// <summary>
        /// CobID is a 32-bit uint, wider than every other field in the struct.
        /// </summary>
        public uint CobID;

        public byte Transmission_Type;

        public ushort Inhibit_Time;

        public byte Compatibility_Entry;

        public ushort Event_Timer;
    }

    /// <summary>
    /// The mapping entries are eight fixed uint fields rather than an array, so adding a ninth
    /// entry means adding a field.
    /// </summary>
    [Solvador.Native]
    public struct StructType_Mapping_Parameter
    {
        public ushort Index;

        /// <summary>
        /// Num_Of_SubIndex is a byte and can hold up to 255, while only eight mapping slots exist,
        /// and nothing in the managed code limits it to 8.
        /// </summary>
        public byte Num_Of_SubIndex;

        public uint SubIndex_Maping_1;

        public uint SubIndex_Maping_2;

        public uint SubIndex_Maping_3;

        public uint SubIndex_Maping_4;

        public uint SubIndex_Maping_5;

        public uint SubIndex_Maping_6;

        public uint SubIndex_Maping_7;

        public uint SubIndex_Maping_8;
    }
}

//-------------------------数据方程区域---------------------------
namespace SELVOZA.TypeDefine
{
    /// <summary>
    /// This is plain managed data with no Solvador.Native mark. Its field types match BOOL, BYTE, INT
    /// and REAL, where REAL is a 32-bit float and not a double.
    /// </summary>
    public struct typestruct
    {
        public bool componentBOOL;

        public byte componentBYTE;

        /// <summary>
        /// componentINT is a signed 16-bit short, holding -32768 through 32767.
        /// </summary>
        public short componentINT;

        public float componentREAL;
    } 
}
//-------------------------数据方程区域---------------------------
