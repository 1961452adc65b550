using System;
using Solvador;

namespace System.Iec61131Lib
{
    /// <summary>
    /// IEC location prefixes: input, output and memory.
    /// </summary>
    public enum LocationPrefix
    {
        I,
        Q,
        M
    }

    /// <summary>
    /// Located variable (AT %IX0.0, %QW2, %MD2000 ...): prefix, IEC type, byte offset and, for BOOL,
    /// the bit in that byte.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Field)]
    public class AT : Attribute
    {
        public AT(LocationPrefix prefix, string iecType, int byteOffset)
            : this(prefix, iecType, byteOffset, 0)
        {
        }

        public AT(LocationPrefix prefix, string iecType, int byteOffset, int bit)
        {
            Prefix = prefix;
            IecType = iecType;
            ByteOffset = byteOffset;
            Bit = bit;
        }

        public LocationPrefix Prefix { get; private set; }

        public string IecType { get; private set; }

        public int ByteOffset { get; private set; }

        public int Bit { get; private set; }
    }

    /// <summary>
    /// Places a class's data in the memory area M1 at the given byte offset and size.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class AT_M1 : Attribute
    {
        public AT_M1(int offset, int size)
        {
            Offset = offset;
            Size = size;
        }

        public int Offset { get; private set; }

        public int Size { get; private set; }
    }

    /// <summary>
    /// Places a class's data in the memory area M3 at the given byte offset and size.
    /// </summary>
    [SkipAttribute()]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class AT_M3 : Attribute
    {
        public AT_M3(int offset, int size)
        {
            Offset = offset;
            Size = size;
        }

        public int Offset { get; private set; }

        public int Size { get; private set; }
    }
}
