using System;
using Solvador.Internal;

namespace System
{
    public static class BitConverter
    {
        /// <summary>
        /// Converts the specified double-precision floating point number to a 64-bit signed integer
        /// </summary>
        /// <param name="value">
        /// The number to convert.
        /// </param>
        /// <returns>
        /// A 64-bit signed integer whose value is equivalent to value.
        /// </returns>
        public static unsafe long DoubleToInt64Bits(double value)
        {
            // Reinterprets the eight bytes of the double without any numeric conversion; for
            // example 1.0 gives 0x3FF0000000000000.
            return *(long *)(&value);
        }

        /// <summary>
        /// Read once from the runtime when the class initializes.
        /// </summary>
        public static readonly bool IsLittleEndian = ConvertInternal.IsLittleEndian();
    }
}
