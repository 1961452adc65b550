using System;
using System.Reflection;
using System.Reflection.Emit;

#region UtlMSILInstruction

/// <summary>
/// Structure that is used to represent an instruction of the MSIL stream.
/// </summary>
class UtlMSILInstruction
{
    #region Data Members
    /// <summary>
    /// One instruction carries all possible operand kinds. Which field applies depends on zOpcode,
    /// and the others are left unset.
    /// </summary>
    public int     nUtilization;
    public OpCode  zOpcode;
    public Label   zLabel;

    public FieldInfo        pFieldInfo;
    public MethodInfo       pMethodInfo;
    public LocalBuilder     pLocalBuilder;
    /// <summary>
    /// A short index operand, used where the opcode takes a byte-sized index.
    /// </summary>
    public byte             byIndex;

    public int      nValue;
    public long     lValue;
    public float    fValue;
    public double   dValue;
    public string   sValue;
    public ConstructorInfo pConstructorInfo;
    public Int16    iIndex;
    public Type     pType;
    /// <summary>
    /// The source document for the sequence-point data below.
    /// </summary>
    public string   sDocument;

    /// <summary>
    /// Debug info of the source code
    /// </summary>
    public Int32    nStartLine;
    public Int32    nStartColumn;
    public Int32    nEndLine;
    public Int32    nEndColumn;
    #endregion
}
#endregion
