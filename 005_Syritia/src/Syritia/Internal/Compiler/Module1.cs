/*
 * Declares enums for copy-list kinds, sequence-point positions and inline function ids, plain data
 * classes for an I/O configuration, and a tracing helper. The I/O classes form a tree: a driver
 * has a task hashtable plus its own input and output group lists, a task has input and output
 * group lists, a group keeps its variables in a sorted list, and a variable refers back to a
 * group. TraceIndent wraps a traced section: construction raises the global Trace indent and
 * writes an opening tag, and Dispose writes the stored message and a closing tag before lowering
 * it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Diagnostics;
using Syritia.Solvador.Common;

/// <summary>
/// CopyListUnknown has the value 0, so a new MSILv2IoConfigDriver starts with m_zCopyListType set
/// to it until assigned.
/// </summary>
public enum CopyListType { CopyListUnknown, CopyListExplicit, CopyListImplicit }
internal enum MarkSequencePointPosition { Begin, End, Back }

/// <summary>
/// Every integer from 0 to 267 is used exactly once, counting down line by line, and 0 marks a call
/// that is not inlined, which is also the enum's default value.
/// </summary>
enum T_InlineFunctionIds
{
    /// <summary>
    /// Entries from here down to IFI_BOOL_TO_LREAL (267 to 164) cover MAX, MIN, ABS and the
    /// conversions involving the 64-bit types; a new id has to start at 268 to stay unique.
    /// </summary>
    IFI_MAX = 267,
    IFI_MIN = 266,
    IFI_ABS = 265,
    IFI_UDINT_TO_LREAL = 264,
    IFI_DINT_TO_LREAL = 263,
    IFI_REAL_TO_LREAL = 262,
    IFI_LREAL_TO_UDINT = 261,
    IFI_LREAL_TO_DINT = 260,
    IFI_LREAL_TO_REAL = 259,
    IFI_TRUNC_LINT = 258,
    IFI_LWORD_TO_ULINT = 257,
    IFI_LWORD_TO_LINT = 256,
    IFI_LWORD_TO_LREAL = 255,
    IFI_ULINT_TO_LWORD = 254,
    IFI_ULINT_TO_LINT = 253,
    IFI_ULINT_TO_LREAL = 252,
    IFI_LINT_TO_LWORD = 251,
    IFI_LINT_TO_ULINT = 250,
    IFI_LINT_TO_LREAL = 249,
    IFI_LREAL_TO_LWORD = 248,
    IFI_LREAL_TO_ULINT = 247,
    IFI_LREAL_TO_LINT = 246,
    IFI_LWORD_TO_REAL = 245,
    IFI_LWORD_TO_UDINT = 244,
    IFI_LWORD_TO_UINT = 243,
    IFI_LWORD_TO_USINT = 242,
    IFI_LWORD_TO_DINT = 241,
    IFI_LWORD_TO_INT = 240,
    IFI_LWORD_TO_SINT = 239,
    IFI_LWORD_TO_DWORD = 238,
    IFI_LWORD_TO_WORD = 237,
    IFI_LWORD_TO_BYTE = 236,
    IFI_LWORD_TO_BOOL = 235,
    IFI_ULINT_TO_REAL = 234,
    IFI_ULINT_TO_UDINT = 233,
    IFI_ULINT_TO_UINT = 232,
    IFI_ULINT_TO_USINT = 231,
    IFI_ULINT_TO_DINT = 230,
    IFI_ULINT_TO_INT = 229,
    IFI_ULINT_TO_SINT = 228,
    IFI_ULINT_TO_DWORD = 227,
    IFI_ULINT_TO_WORD = 226,
    IFI_ULINT_TO_BYTE = 225,
    IFI_ULINT_TO_BOOL = 224,
    IFI_LINT_TO_REAL = 223,
    IFI_LINT_TO_UDINT = 222,
    IFI_LINT_TO_UINT = 221,
    IFI_LINT_TO_USINT = 220,
    IFI_LINT_TO_DINT = 219,
    IFI_LINT_TO_INT = 218,
    IFI_LINT_TO_SINT = 217,
    IFI_LINT_TO_DWORD = 216,
    IFI_LINT_TO_WORD = 215,
    IFI_LINT_TO_BYTE = 214,
    IFI_LINT_TO_BOOL = 213,
    IFI_LREAL_TO_UINT = 212,
    IFI_LREAL_TO_USINT = 211,
    IFI_LREAL_TO_INT = 210,
    IFI_LREAL_TO_SINT = 209,
    IFI_LREAL_TO_DWORD = 208,
    IFI_LREAL_TO_WORD = 207,
    IFI_LREAL_TO_BYTE = 206,
    IFI_LREAL_TO_BOOL = 205,
    IFI_REAL_TO_LWORD = 204,
    IFI_REAL_TO_ULINT = 203,
    IFI_REAL_TO_LINT = 202,
    IFI_UDINT_TO_LWORD = 201,
    IFI_UDINT_TO_ULINT = 200,
    IFI_UDINT_TO_LINT = 199,
    IFI_UINT_TO_LWORD = 198,
    IFI_UINT_TO_ULINT = 197,
    IFI_UINT_TO_LINT = 196,
    IFI_UINT_TO_LREAL = 195,
    IFI_USINT_TO_LWORD = 194,
    IFI_USINT_TO_ULINT = 193,
    IFI_USINT_TO_LINT = 192,
    IFI_USINT_TO_LREAL = 191,
    IFI_DINT_TO_LWORD = 190,
    IFI_DINT_TO_ULINT = 189,
    IFI_DINT_TO_LINT = 188,
    IFI_INT_TO_LWORD = 187,
    IFI_INT_TO_ULINT = 186,
    IFI_INT_TO_LINT = 185,
    IFI_INT_TO_LREAL = 184,
    IFI_SINT_TO_LWORD = 183,
    IFI_SINT_TO_ULINT = 182,
    IFI_SINT_TO_LINT = 181,
    IFI_SINT_TO_LREAL = 180,
    IFI_DWORD_TO_LWORD = 179,
    IFI_DWORD_TO_ULINT = 178,
    IFI_DWORD_TO_LINT = 177,
    IFI_DWORD_TO_LREAL = 176,
    IFI_WORD_TO_LWORD = 175,
    IFI_WORD_TO_ULINT = 174,
    IFI_WORD_TO_LINT = 173,
    IFI_WORD_TO_LREAL = 172,
    IFI_BYTE_TO_LWORD = 171,
    IFI_BYTE_TO_ULINT = 170,
    IFI_BYTE_TO_LINT = 169,
    IFI_BYTE_TO_LREAL = 168,
    IFI_BOOL_TO_LWORD = 167,
    IFI_BOOL_TO_ULINT = 166,
    IFI_BOOL_TO_LINT = 165,
    IFI_BOOL_TO_LREAL = 164,

    /// <summary>
    /// Conversions into REAL occupy 154 to 163.
    /// </summary>
    IFI_WORD_TO_REAL = 163,
    IFI_USINT_TO_REAL = 162,
    IFI_UINT_TO_REAL = 161,
    IFI_UDINT_TO_REAL = 160,
    IFI_SINT_TO_REAL = 159,
    IFI_INT_TO_REAL = 158,
    IFI_DWORD_TO_REAL = 157,
    IFI_DINT_TO_REAL = 156,
    IFI_BYTE_TO_REAL = 155,
    IFI_BOOL_TO_REAL = 154,

    /// <summary>
    /// Conversions into BOOL occupy 144 to 153.
    /// </summary>
    IFI_REAL_TO_BOOL = 153,
    IFI_WORD_TO_BOOL = 152,
    IFI_SINT_TO_BOOL = 151,
    IFI_INT_TO_BOOL = 150,
    IFI_DWORD_TO_BOOL = 149,
    IFI_DINT_TO_BOOL = 148,
    IFI_BYTE_TO_BOOL = 147,
    IFI_UDINT_TO_BOOL = 146,
    IFI_UINT_TO_BOOL = 145,
    IFI_USINT_TO_BOOL = 144,

    /// <summary>
    /// Conversions out of BOOL take 135 to 143, then the typed shift ids take 127 to 134.
    /// </summary>
    IFI_BOOL_TO_WORD = 143,
    IFI_BOOL_TO_SINT = 142,
    IFI_BOOL_TO_INT = 141,
    IFI_BOOL_TO_DWORD = 140,
    IFI_BOOL_TO_DINT = 139,
    IFI_BOOL_TO_BYTE = 138,
    IFI_BOOL_TO_UDINT = 137,
    IFI_BOOL_TO_UINT = 136,
    IFI_BOOL_TO_USINT = 135,
    IFI_SHR_LWORD = 134,
    IFI_SHR_DWORD = 133,
    IFI_SHR_WORD = 132,
    IFI_SHR_BYTE = 131,
    IFI_SHL_LWORD = 130,
    IFI_SHL_DWORD = 129,
    IFI_SHL_WORD = 128,
    IFI_SHL_BYTE = 127,

    /// <summary>
    /// Conversions and truncations among the 8-, 16- and 32-bit types take 43 to 126, with the TIME
    /// and DINT pair at 41 and 42.
    /// </summary>
    IFI_REAL_TO_DWORD = 126,
    IFI_REAL_TO_UDINT = 125,
    IFI_TRUNC_DINT = 124,
    IFI_REAL_TO_DINT = 123,
    IFI_TRUNC_INT = 122,
    IFI_REAL_TO_INT = 121,
    IFI_WORD_TO_INT = 120,
    IFI_DWORD_TO_INT = 119,
    IFI_DINT_TO_INT = 118,
    IFI_UDINT_TO_INT = 117,
    IFI_UINT_TO_INT = 116,
    IFI_TRUNC_SINT = 115,
    IFI_REAL_TO_SINT = 114,
    IFI_WORD_TO_SINT = 113,
    IFI_DWORD_TO_SINT = 112,
    IFI_DINT_TO_SINT = 111,
    IFI_INT_TO_SINT = 110,
    IFI_BYTE_TO_SINT = 109,
    IFI_UDINT_TO_SINT = 108,
    IFI_UINT_TO_SINT = 107,
    IFI_USINT_TO_SINT = 106,
    IFI_REAL_TO_WORD = 105,
    IFI_REAL_TO_UINT = 104,
    IFI_SINT_TO_WORD = 103,
    IFI_INT_TO_WORD = 102,
    IFI_DWORD_TO_WORD = 101,
    IFI_DINT_TO_WORD = 100,
    IFI_UDINT_TO_WORD = 99,
    IFI_UDINT_TO_UINT = 98,
    IFI_DWORD_TO_UINT = 97,
    IFI_DINT_TO_UINT = 96,
    IFI_INT_TO_UINT = 95,
    IFI_SINT_TO_UINT = 94,
    IFI_REAL_TO_USINT = 93,
    IFI_REAL_TO_BYTE = 92,
    IFI_WORD_TO_BYTE = 91,
    IFI_SINT_TO_BYTE = 90,
    IFI_INT_TO_BYTE = 89,
    IFI_DWORD_TO_BYTE = 88,
    IFI_DINT_TO_BYTE = 87,
    IFI_UDINT_TO_BYTE = 86,
    IFI_UDINT_TO_USINT = 85,
    IFI_UINT_TO_BYTE = 84,
    IFI_UINT_TO_USINT = 83,
    IFI_DWORD_TO_USINT = 82,
    IFI_WORD_TO_USINT = 81,
    IFI_DINT_TO_USINT = 80,
    IFI_INT_TO_USINT = 79,
    IFI_SINT_TO_USINT = 78,
    IFI_WORD_TO_DWORD = 77,
    IFI_WORD_TO_DINT = 76,
    IFI_SINT_TO_DINT = 75,
    IFI_SINT_TO_INT = 74,
    IFI_SINT_TO_DWORD = 73,
    IFI_INT_TO_DINT = 72,
    IFI_INT_TO_DWORD = 71,
    IFI_DWORD_TO_DINT = 70,
    IFI_BYTE_TO_WORD = 69,
    IFI_BYTE_TO_INT = 68,
    IFI_BYTE_TO_DWORD = 67,
    IFI_BYTE_TO_DINT = 66,
    IFI_UDINT_TO_DWORD = 65,
    IFI_UDINT_TO_DINT = 64,
    IFI_UINT_TO_DWORD = 63,
    IFI_UINT_TO_WORD = 62,
    IFI_UINT_TO_UDINT = 61,
    IFI_UINT_TO_DINT = 60,
    IFI_USINT_TO_DWORD = 59,
    IFI_USINT_TO_WORD = 58,
    IFI_USINT_TO_BYTE = 57,
    IFI_USINT_TO_UDINT = 56,
    IFI_USINT_TO_UINT = 55,
    IFI_USINT_TO_DINT = 54,
    IFI_USINT_TO_INT = 53,
    IFI_DWORD_TO_UDINT = 52,
    IFI_WORD_TO_UDINT = 51,
    IFI_WORD_TO_UINT = 50,
    IFI_BYTE_TO_UDINT = 49,
    IFI_BYTE_TO_UINT = 48,
    IFI_BYTE_TO_USINT = 47,
    IFI_DINT_TO_DWORD = 46,
    IFI_DINT_TO_UDINT = 45,
    IFI_INT_TO_UDINT = 44,
    IFI_SINT_TO_UDINT = 43,
    IFI_TIME_TO_DINT = 42,
    IFI_DINT_TO_TIME = 41,

    /// <summary>
    /// Ids 1 to 40 cover the generic arithmetic, bit, comparison and math functions rather than
    /// type conversions.
    /// </summary>
    IFI_EXPT = 40,
    IFI_SQRT = 39,
    IFI_LOG = 38,
    IFI_LN = 37,
    IFI_EXP = 36,
    IFI_ATAN = 35,
    IFI_ACOS = 34,
    IFI_ASIN = 33,
    IFI_TAN = 32,
    IFI_COS = 31,
    IFI_SIN = 30,
    IFI_LE = 29,
    IFI_NE = 28,
    IFI_GE = 27,
    IFI_LT = 26,
    IFI_EQ = 25,
    IFI_GT = 24,
    IFI_NOT = 23,
    IFI_SUB_T_T = 22,
    IFI_SUB = 21,
    IFI_NEG = 20,
    IFI_ROR = 19,
    IFI_ROL = 18,
    IFI_SHR = 17,
    IFI_SHL = 16,
    IFI_MUL_T_R = 15,
    IFI_MUL_T_AI = 14,
    IFI_MUL_T_AN = 13,
    IFI_MUL = 12,
    IFI_MOVE = 11,
    IFI_MOD = 10,
    IFI_DIV_T_R = 9,
    IFI_DIV_T_AI = 8,
    IFI_DIV_T_AN = 7,
    IFI_DIV = 6,
    IFI_ADD_T_T = 5,
    IFI_ADD = 4,
    IFI_XOR = 3,
    IFI_OR = 2,
    IFI_AND = 1,
    // Non inline instruction
    IFI_NonInlineFunction = 0
}
public class MSILv2IoConfigDriver
{
    public string m_sDriverName;
    /// <summary>
    /// Created empty with each driver, as are both group lists below, so callers can add to them
    /// without a null check.
    /// </summary>
    public Hashtable m_pIoConfigTasks = new Hashtable();
    public CopyListType m_zCopyListType;
    /// <summary>
    /// Input and output groups are kept apart, matching the separate lists each MSILv2IoConfigTask
    /// keeps.
    /// </summary>
    public ArrayList m_pAllIoConfigGroupsIn = new ArrayList();
    public ArrayList m_pAllIoConfigGroupsOut = new ArrayList();

    public FieldInfo m_pFieldInfo;
}
public class MSILv2IoConfigTask
{
    public string m_sTaskName;
    public ArrayList m_pIoConfigGroupsIn = new ArrayList();
    public ArrayList m_pIoConfigGroupsOut = new ArrayList();
}
public class MSILv2IoConfigGroup
{
    public string m_sGroupName;
    public ushort m_usGroupType;
    public uint m_ulStartAddress;
    public uint m_ulEndAddress;
    /// <summary>
    /// SortedList keeps its entries in key order whatever the insertion order, and adding a key
    /// that is already present throws ArgumentException.
    /// </summary>
    public SortedList m_pRefIoConfigVariables = new SortedList();
    public int m_lIndex;
    /// <summary>
    /// Stores the parameter data which will be transported to PLC as one concatenated sequence of bytes.
    /// The first cell stores the length of the param data and the second stores the OSP type of the 
    /// data to be transported (the later will be used by the device to interprete the parameters).
    /// The rest of the cells contains the data itself. 
    /// </summary>
    public ushort[] m_zDriverParameter;
    public int m_lGroupId;
}

public class MSILv2IoConfigVariable : SFieldWithAttrX
{
    public int m_nLocationPrefix;
    public string m_sIecType;
    public int m_nSize;
    public int m_nByte;
    public int m_nBit;
    /// <summary>
    /// Nothing here keeps this field in step with a group's m_pRefIoConfigVariables, so code that
    /// moves a variable between groups must update both sides.
    /// </summary>
    public MSILv2IoConfigGroup m_pAssociatedGroup;
    /// <summary>
    /// Stores the representation of the data type of the IO variable, uses the same 
    /// type of value as oscommon1.osp.eOspFauKindOfDT (from oscommon1.dll). 
    /// </summary>
    public int m_zMSILv2KindOfDT;
}

namespace Syritia.Internal.Compiler
{
    /// <summary>
    /// The constructor is private, so Create is the only way to open a section, and Dispose closes
    /// it; a second Dispose call writes another closing tag and unindents again.
    /// </summary>
    internal class TraceIndent : IDisposable
    {
        /// <summary>
        /// Only its Name is read; every line goes through the static Trace class, not through this
        /// source's own listeners.
        /// </summary>
        private System.Diagnostics.TraceSource traceSoure = null;
        /// <summary>
        /// Written once, at Dispose, just before the closing tag; a null message leaves only the
        /// closing tag.
        /// </summary>
        private string message = "";
        private System.DateTime start;

        public static TraceIndent Create(System.Diagnostics.TraceSource source, string description)
        {
            return new TraceIndent(source, description);
        }

        public void Dispose()
        {
            // The prefix is the bracketed source name plus two spaces per current indent level;
            // for a source named Gen at level 1 it is "[Gen]   ", and Trace adds its own
            // indentation on top.
            string actLine = "[" + this.traceSoure.Name + "] " + string.Concat(System.Linq.Enumerable.Repeat<string>("  ", System.Diagnostics.Trace.IndentLevel).ToArray<string>());
            if (this.message != null)
                System.Diagnostics.Trace.WriteLine(actLine + this.message);
            // Written before Unindent, so the closing tag lands at the same Trace indent as the
            // opening tag, which the constructor wrote after Indent.
            System.Diagnostics.Trace.WriteLine(actLine + "</" + this.traceSoure.Name + ">");
            // Trace.IndentLevel is shared by all callers, so disposing an outer instance before an
            // inner one leaves the lines written in between at the wrong depth.
            System.Diagnostics.Trace.Unindent();
        }

        private TraceIndent(System.Diagnostics.TraceSource s, string m)
        {
            if (System.Diagnostics.Trace.AutoFlush)
                System.Diagnostics.Trace.Flush();
            this.traceSoure = s;
            this.message = m;
            // Indenting first puts the opening tag, and everything traced until Dispose, one level
            // deeper than the surrounding output.
            System.Diagnostics.Trace.Indent();
            System.Diagnostics.Trace.WriteLine("<" + s.Name + ">");
        }
    }
}
