using System;
using System.Runtime.InteropServices;

namespace System.Iec61131Lib
{
    public partial struct IecStringEx
    {
        /// <summary>
        /// Gets the first character byte, which lies right behind the header.
        /// </summary>
        public unsafe byte* GetIecString()
        {
            fixed (IecStringEx* pThis = &this)
            {
                return (byte*)&pThis[1];
            }
        }
    }

    /// <summary>
    /// IEC type codes given to Format and ToString, as in the IEC data type table (BYTE 17, WORD 18,
    /// ANY_BIT 28, TIME 12 ...). LTIME has no code there and takes the next free one.
    /// </summary>
    public enum DataTypes
    {
        IecNone = 0,
        IecSINT = 2,
        IecINT = 3,
        IecDINT = 4,
        IecTIME = 12,
        IecByte = 17,
        IecWord = 18,
        IecAnyBit = 28,
        IecLTIME = 34
    }

    /// <summary>
    /// Scratch area for a printf format and the text formatted behind it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 160)]
    internal struct ByteBuffer160
    {
        byte first;
    }

    [StructLayout(LayoutKind.Sequential, Size = 320)]
    internal struct ByteBuffer320
    {
        byte first;
    }
}
