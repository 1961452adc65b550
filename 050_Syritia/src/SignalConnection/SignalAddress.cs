using System;
using System.Globalization;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Represents the address of a physical signal. The address consists of the byte offset and the bit offset.
    /// </summary>
    public class SignalAddress
    {
        /// <summary>
        /// The only state is the bit offset. Byte and bit offsets are derived from it, so two
        /// addresses compare equal exactly when this value matches.
        /// </summary>
        private long totalBitOffset;
        
        /// <summary>
        /// Constructs a SignalAddress instance.
        /// </summary>
        /// <param name="byteOffset">Byte address (zero based) of the signal.</param>
        /// <param name="bitOffset">Bit offset (zero based, may not exceed 7).</param>
        public SignalAddress(long byteOffset, byte bitOffset)
        {
            // The upper bound keeps byteOffset * 8 + 7 below long.MaxValue, so the total cannot
            // overflow.
            if ((byteOffset < 0) || (byteOffset >= (long.MaxValue >> 3)))
            {
                throw new ArgumentOutOfRangeException("byteOffset");
            }
            
            if (bitOffset > 7)
            {
                throw new ArgumentOutOfRangeException("bitOffset");
            }

            // For example, byte 3 bit 5 gives 3 * 8 + 5 = 29.
            this.totalBitOffset = byteOffset * 8 + bitOffset;
        }

        /// <summary>
        /// Constructs a SignalAddress instance.
        /// </summary>
        /// <param name="totalBitOffset">Absolute bit offset (may not be negative).</param>
        public SignalAddress(long totalBitOffset)
        {
            if (totalBitOffset < 0)
            {
                throw new ArgumentOutOfRangeException("totalBitOffset", "cannot be negative");
            }
            this.totalBitOffset = totalBitOffset;
        }

        /// <summary>
        /// Byte offset of the signal address.
        /// </summary>
        public long ByteOffset
        {
            // Integer division, so 29 / 8 gives byte 3.
            get { return totalBitOffset / 8; }
        }
        
        /// <summary>
        /// Bit offset inside the byte addressed by ByteOffset.
        /// </summary>
        public byte BitOffset
        {
            // The modulo gives 29 % 8 = 5. The value is never negative, so the cast to byte is
            // exact.
            get { return (byte)(totalBitOffset % 8); }
        }
        
        /// <summary>
        /// Total bit offset of the signal address.
        /// </summary>
        public long TotalBitOffset
        {
            get { return totalBitOffset;  }
        }

        /// <summary>
        /// Creates a new address by adding the specified number of bits.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="bits">Bits to add.</param>
        /// <returns>New signal address.</returns>
        public static SignalAddress operator +(SignalAddress a, long bits)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            // The check is done before adding, so that long overflow is reported instead of
            // wrapping around.
            if ((bits > 0) && (a.TotalBitOffset > (long.MaxValue - bits)))
            {
                throw new OverflowException();
            }
            // A negative step must not take the address below zero. For example, 4 + (-5) throws.
            if ((bits < 0) && (a.TotalBitOffset < (-bits)))
            {
                throw new OverflowException();
            }
            return new SignalAddress(a.TotalBitOffset + bits);
        }

        /// <summary>
        /// Combines the specified signal addresses.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="b">Valid address.</param>
        /// <returns>Result.</returns>
        public static SignalAddress operator +(SignalAddress a, SignalAddress b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            if (b == null)
            {
                throw new ArgumentNullException("b");
            }
            // Treats b as a plain bit offset. For example, 1.2 + 0.3 gives bit 10 + 3 = 13, shown
            // as "1.5".
            return a + b.TotalBitOffset;
        }

        /// <summary>
        /// Combines the specified signal addresses.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="b">Valid address.</param>
        /// <returns>Address.</returns>
        public static SignalAddress Add(SignalAddress a, SignalAddress b)
        {
            return a + b;
        }

        /// <summary>
        /// Checks if the specified SignalAddresses are the same.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="b">Valid address.</param>
        /// <returns>True if a equals b, false otherwise.</returns>
        public static bool operator ==(SignalAddress a, SignalAddress b)
        {
            // use the cast to object to avoid recursive calls
            // http://msdn.microsoft.com/en-us/library/ms173147(VS.80).aspx
            if ((object)a == (object)b)
            {
                return true;
            }

            // Only reached when a and b are different references, so exactly one null means the
            // two are unequal.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return (a.totalBitOffset == b.totalBitOffset);
        }

        /// <summary>
        /// Checks if the specified SignalAddresses are different.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="b">Valid address.</param>
        /// <returns>True if a does not equal to b; false otherwise.</returns>
        public static bool operator !=(SignalAddress a, SignalAddress b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Checks if the specified object equals this SignalAddress instance. The
        /// object must be an instance of SignalAddress for this function to return true.
        /// </summary>
        /// <param name="obj">Another address instance or null.</param>
        /// <returns>True if obj==this; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            SignalAddress other = obj as SignalAddress;
            if ((object)other == null)
            {
                return false;
            }
            // Reuses the operator so that Equals and == always agree.
            return (this == other);
        }

        /// <summary>
        /// Gets hash code for object.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Built from the same field as equality, so equal addresses give equal hash codes.
            return totalBitOffset.GetHashCode();
        }

        /// <summary>
        /// Subtract the specified number of bits.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="bits">Number of bits.</param>
        /// <returns>Resulting address.</returns>
        public static SignalAddress operator -(SignalAddress a, long bits)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            // The result must not be negative. For example, 3 - 5 throws instead of creating an
            // invalid address.
            if ((bits > 0) && (a.TotalBitOffset < bits))
            {
                throw new OverflowException();
            }
            // Subtracting a negative number adds, so this guards against overflow above
            // long.MaxValue.
            if ((bits < 0) && (a.TotalBitOffset > long.MaxValue + bits))
            {
                throw new OverflowException();
            }
            return new SignalAddress(a.TotalBitOffset - bits);
        }

        /// <summary>
        /// Subtracts the specified addresses.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="b">Valid address.</param>
        /// <returns>Result.</returns>
        public static SignalAddress operator -(SignalAddress a, SignalAddress b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            if (b == null)
            {
                throw new ArgumentNullException("b");
            }
            return a - b.TotalBitOffset;
        }

        /// <summary>
        /// Subtracts the specified addresses.
        /// </summary>
        /// <param name="a">Valid address.</param>
        /// <param name="b">Valid address.</param>
        /// <returns>Result.</returns>
        public static SignalAddress Subtract(SignalAddress a, SignalAddress b)
        {
            return a - b;
        }

        /// <summary>
        /// Formats the signal address as [BYTE OFFSET].[BIT OFFSET].
        /// </summary>
        /// <returns>Signal address.</returns>
        public override string ToString()
        {
            // Uses the invariant culture so the separator is always '.'. For example, bit 29 gives
            // "3.5".
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", 
                ByteOffset, BitOffset);
        }
    }
}
