/*
 * Implements IEC 61131 style strings as a header of two shorts (capacity and current length)
 * followed directly in memory by the character bytes and a zero terminator; IecString80 provides
 * that memory with the capacity fixed at 80. Copy, Init and Append move bytes into the character
 * area and clamp them to the capacity. The Copy variants that pass throwStringException report
 * overflow through SetErrorOutputStringTooShort instead of truncating. Format walks a pattern such
 * as "V={0:d4}" with ParseFormat, appends the literal text, and hands each value to FormatIntern,
 * FormatIntern64 or the float and double helpers. IecFormatDigits supplies the digit tables and
 * the prefix and suffix texts as pointers into one static string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Solvador;
using Solvador.Pcos;

namespace System.Iec61131Lib
{
    /// <summary>
    /// At compiler level this is a class. This definition is for documentation and access to the members
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct IecStringEx
    {
        #region Iec61131 IecStringEx interface 
        /// <summary>
        /// Capacity in characters, not counting the terminator byte. Writers either clamp to it or
        /// report an error.
        /// </summary>
        public short maximumLength;     // same as first short of IecLString. IecLString is IecStringEx in iec61131.lib
        /// <summary>
        /// Number of stored characters. The writing methods put the zero terminator at this index.
        /// </summary>
        public short currentLength;     // same as second short of IecLString

        public bool IsEmpty { get { return currentLength == 0; } }

        /// <summary>
        /// Sets currentLength to 0;
        /// </summary>
        public unsafe void Empty()
        {
            // fixed pins the struct so that pThis[1], the address just past the 4-byte header, is
            // the first character byte. This works only when the struct sits at the start of a
            // larger block such as IecString80.
            fixed (IecStringEx* pThis = &this)
            {
                byte* pSrc = (byte*)&pThis[1];      // behind IecStringEx is the real string
                *pSrc = 0;
                this.currentLength = 0;
            }
        }

        /// <summary>
        /// The String(sbyte*) constructor reads up to the zero terminator, not up to currentLength.
        /// </summary>
        public override unsafe string ToString()
        {
            return new String((sbyte*)GetIecString());
        }

        /// <summary>
        /// Defaults to throwStringException true, so a source longer than the destination's
        /// capacity raises the error path instead of truncating.
        /// </summary>
        public static void Copy(ref IecStringEx src, ref IecStringEx dst)
        {
            Copy(ref src, ref dst, true);
        }

        public unsafe static void Copy(ref IecStringEx src, ref IecStringEx dst, bool throwStringException)
        {
            byte* pSrc = src.GetIecString();
            byte* pDst = dst.GetIecString();

            // With throwStringException false the copy is truncated: a 12-character source into a
            // destination of capacity 10 stores the first 10 characters and sets currentLength to
            // 10. When the flag is true and the source is too long, nothing is copied and
            // SetErrorOutputStringTooShort runs.
            if (!throwStringException || (src.currentLength <= dst.maximumLength))
            {
                short cnt = src.currentLength;
                if (cnt > dst.maximumLength)
                {
                    cnt = dst.maximumLength;
                }
                Helper.Copy(pDst, pSrc, (uint)cnt);
                pDst[cnt] = 0; // 0 terminated
                dst.currentLength = cnt;
            }
            else
            {
                SetErrorOutputStringTooShort();
            }
        }

        /// <summary>
        /// Unlike the IecStringEx-to-IecStringEx overload, a .NET source defaults to silent
        /// truncation.
        /// </summary>
        public static void Copy(string src, ref IecStringEx dst)
        {
            Copy(src, ref dst, false);
        }

        public unsafe static void Copy(string src, ref IecStringEx dst, bool throwStringException)
        {
            byte* pDst = dst.GetIecString();
            // A null source yields an empty destination: terminator at index 0 and length 0.
            if (src != null)
            {
                if (!throwStringException || (src.Length <= dst.maximumLength))
                {
                    int cnt = src.Length;
                    if (cnt > dst.maximumLength)
                    {
                        cnt = dst.maximumLength;
                    }
                    for (int i = 0; i < cnt; i++)
                    {
                        // The cast keeps only the low byte of each UTF-16 char.
                        pDst[i] = (byte)src[i];
                    }
                    pDst[cnt] = 0; // 0 terminated
                    dst.currentLength = (short)cnt;
                }
                else
                {
                    SetErrorOutputStringTooShort();
                }
            }
            else
            {
                *pDst = 0;
                dst.currentLength = 0;
            }
        }

        /// <summary>
        /// Builds a new .NET string from exactly currentLength bytes decoded as ASCII, whatever
        /// lies at the terminator position. An ArgumentException from the String constructor is
        /// rethrown as InvalidOperationException, with the original kept as the inner exception.
        /// </summary>
        public unsafe static void Copy(ref IecStringEx src, ref string dst)
        {
            try
            {
                // copy to net string
                // we can't use this instance directly, as we 
                // would lose the encoding info (that's checked by compare).
                // so just create new string with right encoding, 
                dst = new String((sbyte*)src.GetIecString(), 0, src.currentLength, Encoding.ASCII);
            }
            catch (System.ArgumentException aex)
            {
                // that's because we use other methods as documentet in
                // the AX help, so we have to globally catch the exception.
                throw new InvalidOperationException("", aex);
            }
        }

        /// <summary>
        /// Copies a zero-terminated byte string and stops at the first zero or after maximumLength
        /// bytes, whichever comes first. For example, "HELLO" followed by a zero, copied into
        /// capacity 3, gives "HEL" with currentLength 3.
        /// </summary>
        public unsafe static void Copy(byte* src, ref IecStringEx dst)
        {
            byte* pDst = dst.GetIecString();
            if (src != null)
            {
                short cnt = 0;
                for (int i = 0; i < dst.maximumLength; i++)
                {
                    if (src[i] == 0)
                    {
                        break;//go out of the FOR loop
                    }
                    pDst[i] = src[i];
                    cnt++;
                }
                pDst[cnt] = 0; // 0 terminated
                dst.currentLength = cnt;
            }
            else
            {
                *pDst = 0;
                dst.currentLength = 0;
            }
        }

        /// <summary>
        /// Initializes the IEC string80 with the contents of the .NET <code>value</code> string.
        /// </summary>
        /// <remarks>
        /// Currently, it is assumed that only ASCII encoding is used both with PCOS and AX.
        /// For this reason, only the low byte of each value char is copied to the IEC string.
        /// </remarks>
        /// <param name="value">.NET string used to initialize the IEC string.</param>
        public unsafe void Init(string value)
        {
            // The length is reset first, so a null value leaves a zero-length string.
            currentLength = 0;

            if (value != null)
            {
                byte* pDst = GetIecString();

                // The character count is clamped to capacity: a 100-character value into capacity
                // 80 stores 80 characters.
                int cnt = value.Length;
                if (cnt > maximumLength)
                {
                    cnt = maximumLength;
                }

                //Copy the string into the IEC-string area
                fixed (char* pSrc = value)
                {
                    for (int i = 0; i < cnt; i++)
                    {
                        pDst[i] = (byte)(pSrc[i] & 0x00FF);
                    }
                }

                pDst[cnt] = 0; // 0 terminated
                currentLength = (short)cnt;
            }
        }

        /// <summary>
        /// Initializes the IEC string80 with the contents of the literal.
        /// </summary>
        /// <param name="literal">string used to initialize the IEC string.</param>
        public void Init(string literal, bool throwStringException)
        {
            // Passes this struct by reference, so the literal goes into this string's own
            // character area with the chosen overflow behaviour.
            Copy(literal, ref this, throwStringException);
        }

        /// <summary>
        /// Initializes the IEC string80 with count number of characters.
        /// </summary>
        /// <param name="c">A single character. </param>
        /// <param name="count">Number how many characters')are copied to the string.</param>
        public unsafe void Init(char c, int count)
        {
            // count is clamped to capacity. A count of 0 writes only the terminator and gives an
            // empty string.
            if (count > maximumLength)
            {
                count = maximumLength;
            }

            byte* pDst = GetIecString();
            if (count > 0)
            {
                // Fills the area with c; for example Init('*', 3) gives "***" with currentLength
                // 3.
                Helper.Memset(pDst, c, (uint)count);  //Copy the string into the IEC-string area
            }
            pDst[count] = 0; // 0 terminated
            currentLength = (short)count;
        }

        #endregion  // Iec61131 IecStringEx 

        /// <summary>
        /// Prepare the output for IecString80. If it is longer than 80 chars,
        /// end with an error, to prevent memory overwrite.
        /// </summary>
        private static void SetErrorOutputStringTooShort()
        {
            // Logs error code 0x8000/18 with the resource handle from PcosDomain.GetHandle, then
            // requests an abort with event 9. Callers write nothing to the destination on this
            // path.
            ErrorLog.SetError(0x8000, 18, PcosDomain.GetHandle());
            // Generate a subsystem error (=sceenshot and restart)
            // we have no framepointer here.
            PcosDomain.Abort(9);
        }

        /// <summary>
        /// Appends the other string's currentLength bytes at this string's end, truncated to the
        /// room left.
        /// </summary>
        public unsafe void Append(ref IecStringEx str)
        {
            Append(str.GetIecString(), str.currentLength);
        }

        private unsafe void Append(byte* pSrc, int length)
        {
            // Room left is capacity minus current length. For example, with capacity 10 and length
            // 7, appending 5 bytes stores only 3.
            int freeLen = maximumLength - currentLength;

            if (length > freeLen)
            {
                length = freeLen;
            }

            fixed (IecStringEx* pThis = &this)
            {
                byte* pDst = (byte*)&pThis[1];      // behind IecStringEx is the real string
                pDst += this.currentLength;
                // length can be 0 when the string is full; then only the terminator is rewritten.
                Helper.Move(pDst, pSrc, (uint)length);
                currentLength += (short)length;
                pDst[length] = 0; // 0 terminated
            }
        }

        private unsafe void Append(byte* pSrc)
        {
            // Counts the source up to its zero terminator, then clamps to free space like the
            // length-based overload.
            byte* pCnt = pSrc;
            int length = 0;
            while ((*pCnt) != 0)
            {
                pCnt++;
                length++;
            }

            int freeLen = maximumLength - currentLength;

            if (length > freeLen)
            {
                length = freeLen;
            }

            fixed (IecStringEx* pThis = &this)
            {
                byte* pDst = (byte*)&pThis[1];      // behind IecStringEx is the real string
                pDst += this.currentLength;
                Helper.Move(pDst, pSrc, (uint)length);
                currentLength += (short)length;
                pDst[length] = 0; // 0 terminated
            }
        }

        private unsafe void Append(byte asciiChar, int count)
        {
            int freeLen = maximumLength - currentLength;

            if (count > freeLen)
            {
                count = freeLen;
            }

            fixed (IecStringEx* pThis = &this)
            {
                byte* pDst = (byte*)&pThis[1];      // behind IecStringEx is the real string
                pDst += this.currentLength;
                // A count of 1 or less writes one byte directly. With count 0 that byte is
                // overwritten by the terminator at pDst[0], so nothing is added.
                if (count > 1)
                {
                    Helper.Memset(pDst, asciiChar, (uint)count);
                }
                else
                {
                    *pDst = asciiChar;
                }
                currentLength += (short)count;
                pDst[count] = 0; // 0 terminated
            }
        }

        /// <summary>
        /// Wraps the .NET format in a temporary 80-character IEC string, so format text beyond 80
        /// characters is cut off before parsing.
        /// </summary>
        public bool Format(string format, int value)
        {
            IecString80 s = new IecString80(format);
            return Format(ref s.s, value);
        }

        public unsafe bool Format(ref IecStringEx format, int value, int iecTypeCode = 0)
        {
            // Output always starts empty, so Format replaces any previous content rather than
            // appending to it.
            this.Empty();
            // An empty format prints plain decimal: -42 gives "-42", and 1500 with a TIME type
            // code gives "T#1500 ms".
            if (format.currentLength == 0)
            {
                if (value < 0)
                {
                    // Negation gives the magnitude as uint; FormatIntern writes the minus sign
                    // separately.
                    FormatIntern('D', (uint)-value, 0, true, iecTypeCode);
                }
                else
                {
                    FormatIntern('D', (uint)value, 0, false, iecTypeCode);
                }
                return true;
            }

            int preLength;
            int specifier = 0;
            int numbers = 0;

            byte* pFormat = format.GetIecString();
            // Each pass consumes one run of literal text plus at most one placeholder. With
            // "V={0:d4}!" and 42, the first pass writes "V=" and "0042". The second pass writes
            // "!" with no specifier, after which pNext points at the terminator and the loop ends.
            while ((*pFormat) != 0)
            {
                // The type code is copied fresh for each placeholder because ParseFormat may clear
                // it to IecNone for an explicit d or x, and that must not carry over to later
                // placeholders.
                int savedTypeCode = iecTypeCode;
                byte* pNext = ParseFormat(pFormat, ref savedTypeCode, out preLength, out specifier, out numbers);
                if (pNext == null)
                {
                    // A malformed placeholder returns false, and the text written by earlier
                    // passes stays in place.
                    return false;
                }
                if (preLength > 0)
                {
                    Append(pFormat, preLength);
                }
                if (specifier != 0)
                {
                    // Only decimal output gets a minus sign. Hex of a negative int prints its
                    // 32-bit pattern: -1 with {0:x} gives "ffffffff".
                    if ((value < 0) && (specifier == 'D'))
                    {
                        FormatIntern((char)specifier, (uint)-value, numbers, true, savedTypeCode);
                    }
                    else
                    {
                        FormatIntern((char)specifier, (uint)value, numbers, false, savedTypeCode);
                    }
                }
                pFormat = pNext;
            }
            return true;
        }

        public bool Format(string format, uint value)
        {
            IecString80 s = new IecString80(format);
            return Format(ref s.s, value);
        }

        public unsafe bool Format(ref IecStringEx format, uint value, int iecTypeCode = 0)
        {
            this.Empty();
            if (format.currentLength == 0)
            {
                // For IecAnyBit the empty-format default is uppercase hex, which FormatIntern
                // prefixes with "16#"; 255 gives "16#FF".
                int defaultSpecifier = 'D';
                if (iecTypeCode == (int)DataTypes.IecAnyBit)
                {
                    defaultSpecifier = 'X';
                }
                FormatIntern(defaultSpecifier, value, 0, false, iecTypeCode);
                return true;
            }

            int preLength;
            int specifier = 0;
            int numbers = 0;

            byte* pFormat = format.GetIecString();
            while ((*pFormat) != 0)
            {
                int savedTypeCode = iecTypeCode;
                byte* pNext = ParseFormat(pFormat, ref savedTypeCode, out preLength, out specifier, out numbers);
                if (pNext == null)
                {
                    return false;
                }
                if (preLength > 0)
                {
                    Append(pFormat, preLength);
                }
                if (specifier != 0)
                {
                    FormatIntern(specifier, value, numbers, false, savedTypeCode);
                }
                pFormat = pNext;
            }
            return true;
        }

        public bool Format(string format, long value)
        {
            IecString80 s = new IecString80(format);
            return Format(ref s.s, value);
        }

        public unsafe bool Format(ref IecStringEx format, long value, int iecTypeCode = 0)
        {
            this.Empty();
            if (format.currentLength == 0)
            {
                // Goes through ToString, which picks the 32-bit or 64-bit formatter from the size
                // of the value.
                ToString('D', value, 0, iecTypeCode);
                return true;
            }

            int preLength;
            int specifier = 0;
            int numbers = 0;

            byte* pFormat = format.GetIecString();
            while ((*pFormat) != 0)
            {
                int savedTypeCode = iecTypeCode;
                byte* pNext = ParseFormat(pFormat, ref savedTypeCode, out preLength, out specifier, out numbers);
                if (pNext == null)
                {
                    return false;
                }
                if (preLength > 0)
                {
                    Append(pFormat, preLength);
                }
                if (specifier != 0)
                {
                    if ((value < 0) && (specifier == 'D'))
                    {
                        // Same sign handling as the int overload, but with 64-bit digits.
                        FormatIntern64((char)specifier, (ulong)-value, numbers, true, savedTypeCode);
                    }
                    else
                    {
                        FormatIntern64((char)specifier, (ulong)value, numbers, false, savedTypeCode);
                    }
                }
                pFormat = pNext;
            }
            return true;
        }


        public bool Format(string format, ulong value)
        {
            IecString80 s = new IecString80(format);
            return Format(ref s.s, value);
        }

        public unsafe bool Format(ref IecStringEx format, ulong value, int iecTypeCode = 0)
        {
            this.Empty();
            if (format.currentLength == 0)
            {
                // A ulong always takes the 64-bit formatter, so the string needs at least 22 free
                // characters or it is emptied.
                FormatIntern64('D', value, 0, false, iecTypeCode);
                return true;
            }

            int preLength;
            int specifier = 0;
            int numbers = 0;

            byte* pFormat = format.GetIecString();
            while ((*pFormat) != 0)
            {
                int savedTypeCode = iecTypeCode;
                byte* pNext = ParseFormat(pFormat, ref savedTypeCode, out preLength, out specifier, out numbers);
                if (pNext == null)
                {
                    return false;
                }
                if (preLength > 0)
                {
                    Append(pFormat, preLength);
                }
                if (specifier != 0)
                {
                    FormatIntern64((char)specifier, value, numbers, false, savedTypeCode);
                }
                pFormat = pNext;
            }
            return true;
        }

        public bool Format(string format, float value)
        {
            IecString80 s = new IecString80(format);
            return Format(ref s.s, value);
        }

        public bool Format(string format, double value)
        {
            IecString80 s = new IecString80(format);
            return Format(ref s.s, value);
        }

        public unsafe bool Format(ref IecStringEx format, float value, int iecTypeCode = 0)
        {

            this.Empty();
            if (format.currentLength == 0)
            {
                // An empty format prints in exponent form with no width or precision, using the
                // pattern "%E".
                FormatInternSingle('E', value, 0, 0);
                return true;
            }

            int preLength;
            int specifier = 0;
            int numbers = 0;

            byte* pFormat = format.GetIecString();
            while ((*pFormat) != 0)
            {
                int savedTypeCode = iecTypeCode;
                byte* pNext = ParseFormat(pFormat, ref savedTypeCode, out preLength, out specifier, out numbers);
                if (pNext == null)
                {
                    return false;
                }
                if (preLength > 0)
                {
                    Append(pFormat, preLength);
                }
                if (specifier != 0)
                {
                    // 'D' (from {0} or {0:d}) has no float meaning and is mapped to 'E'. The
                    // placeholder's digit count becomes the precision: {0:f3} builds "%.3f", and
                    // {0:e} with no count defaults to "%.6e".
                    if (specifier == 'D')
                    {
                        specifier = 'E';
                    }
                    FormatInternSingle(specifier, value, 0, numbers);
                }
                pFormat = pNext;
            }
            return true;
        }

        public unsafe bool Format(ref IecStringEx format, double value, int iecTypeCode = 0)
        {

            this.Empty();
            if (format.currentLength == 0)
            {
                FormatInternDouble('E', value, 0, 0);
                return true;
            }

            int preLength;
            int specifier = 0;
            int numbers = 0;

            byte* pFormat = format.GetIecString();
            while ((*pFormat) != 0)
            {
                int savedTypeCode = iecTypeCode;
                byte* pNext = ParseFormat(pFormat, ref savedTypeCode, out preLength, out specifier, out numbers);
                if (pNext == null)
                {
                    return false;
                }
                if (preLength > 0)
                {
                    Append(pFormat, preLength);
                }
                if (specifier != 0)
                {
                    // Same mapping as the float overload, but the double helper adds the 'l'
                    // modifier, so {0:f} builds "%.2lf".
                    if (specifier == 'D')
                    {
                        specifier = 'E';
                    }
                    FormatInternDouble(specifier, value, 0, numbers);
                }
                pFormat = pNext;
            }
            return true;
        }

        /// <summary>
        /// Unlike Format, the ToString overloads do not empty the string first; the number is
        /// appended to the current content.
        /// </summary>
        public void ToString(char specifier, int value, int numbers = 0)
        {
            // Only 'D' writes a minus sign. Other specifiers print the two's-complement bit
            // pattern as uint, so -1 with 'X' gives "FFFFFFFF".
            if ((value < 0) && (specifier == 'D'))
            {
                FormatIntern(specifier, (uint)-value, numbers, true, 0);
            }
            else
            {
                FormatIntern(specifier, (uint)value, numbers, false);
            }
        }

        public void ToString(char specifier, uint value, int numbers = 0)
        {
            FormatIntern(specifier, value, numbers, false);
        }

        public void ToString(char specifier, long value, int numbers = 0, int iecTypeCode = 0)
        {
            if (value < 0)
            {
                if (specifier == 'D')
                {
                    value = -value;
                    if (value > Int32.MaxValue)
                    {
                        FormatIntern64('D', (ulong)value, numbers, true, iecTypeCode);
                    }
                    else
                    {
                        FormatIntern('D', (uint)value, numbers, true, iecTypeCode);
                    }
                }
                else
                {
                    // Non-decimal negatives print the 64-bit pattern: -1 with 'X' gives
                    // "FFFFFFFFFFFFFFFF".
                    FormatIntern64(specifier, (ulong)value, numbers, false, iecTypeCode);
                }
            }
            else
            {
                // Values that fit in 31 bits use the 32-bit routine, which needs only 16 free
                // characters instead of 22.
                if (value > Int32.MaxValue)
                {
                    FormatIntern64(specifier, (ulong)value, numbers, false, iecTypeCode);
                }
                else
                {
                    FormatIntern(specifier, (uint)value, numbers, false, iecTypeCode);
                }
            }
        }

        public void ToString(char specifier, ulong value, int numbers = 0)
        {
            if (value > Int32.MaxValue)
            {
                FormatIntern64(specifier, value, numbers, false);
            }
            else
            {
                FormatIntern(specifier, (uint)value, numbers, false);
            }
        }

        /// <summary>
        /// width and precision go straight into the printf-style pattern, so ('f', x, 0, 2) builds
        /// "%.2lf".
        /// </summary>
        public void ToString(char specifier, double value, int width = 0, int precision = 0)
        {
            FormatInternDouble(specifier, value, width, precision);
        }

        public void ToString(char specifier, float value, int width = 0, int precision = 0)
        {
            FormatInternSingle(specifier, value, width, precision);
        }

        /// <summary>
        /// Appends one 32-bit value in this order: type prefix, minus sign, zero padding up to
        /// numbers digits, the digits, then a TIME or LTIME suffix.
        /// </summary>
        private unsafe void FormatIntern(int specifier, uint value, int numbers, bool isNeg, int iecTypeCode = 0)
        {
            int freeLen = this.maximumLength - this.currentLength;
            // With fewer than 16 free characters the whole string is emptied and nothing is
            // written.
            if (freeLen < 16)
            {
                this.Empty();
                return;
            }

            switch (iecTypeCode)
            {
                // IecByte and IecWord keep only the low 8 or 16 bits, so 0x1234 as IecByte prints
                // "52".
                case (int)DataTypes.IecByte:    //Byte
                    value &= 0xff;
                    break;

                case (int)DataTypes.IecWord:    //Word
                    value &= 0xffff;
                    break;

                // "16#" is added only for hex output of IecAnyBit: 255 with 'X' gives "16#FF", but
                // with 'D' gives "255".
                case (int)DataTypes.IecAnyBit:       //Any bit
                    if ((specifier == 'X') || (specifier == 'x'))
                    {
                        Append(IecFormatDigits.pAniBitPre, 3);
                    }
                    break;

                // TIME wraps the number in "T#" and " ms", and LTIME in "LT#" and " ns", so 1500
                // as TIME gives "T#1500 ms".
                case (int)DataTypes.IecTIME:    //Time
                    Append(IecFormatDigits.pTimePre, 2);
                    break;

                case (int)DataTypes.IecLTIME:   //LTime
                    Append(IecFormatDigits.pLTimePre, 3);
                    break;

                case (int)DataTypes.IecSINT:    //SINT
                    break;

                case (int)DataTypes.IecINT:     //INT
                    break;

                case (int)DataTypes.IecDINT:        //DINT
                    break;


                default:
                    break;
            }

            fixed (IecStringEx* pThis = &this)
            {
                // The digits are built backward, ending at the terminator slot of the full
                // capacity inside the unused tail. The 16-character minimum keeps the existing
                // text below them, since there are at most 10 decimal or 8 hex digits.
                byte* pBuffer = (byte*)&pThis[1] + this.maximumLength;
                byte* pOut = pBuffer;
                // Specifiers whose character code is below 'X', such as 'D', select decimal; only
                // decimal output gets the sign. A specifier that is not decimal, 'X' or 'x' leaves
                // cnt at 0, so only padding is written.
                if (specifier < 'X')
                {
                    if (isNeg)
                    {
                        Append((byte)'-', 1);
                    }
                    pOut = ToDecimal(pBuffer, value);
                }
                else if (specifier == 'X')
                {
                    pOut = ToHex2(pBuffer, value);
                }
                else if (specifier == 'x')
                {
                    pOut = ToHex(pBuffer, value);
                }
                // cnt is the digit count, and numbers becomes the padding still needed. For
                // example, 42 with numbers 5 gives cnt 2 and three zeros, "00042". The sign comes
                // before the zeros, so -7 with 3 gives "-007".
                int cnt = (int)(pBuffer - pOut);
                numbers -= cnt;

                if (numbers > 0)
                {
                    Append((byte)'0', numbers);
                }
                Append(pOut, cnt);

                switch (iecTypeCode)
                {
                    case (int)DataTypes.IecTIME:    //Time
                        Append(IecFormatDigits.pTimePost, 3);
                        break;

                    case (int)DataTypes.IecLTIME:   //LTime
                        Append(IecFormatDigits.pLTimePost, 3);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Works like FormatIntern for 64-bit values, but needs 22 free characters (up to 20
        /// decimal digits) and applies no IecByte or IecWord masking.
        /// </summary>
        private unsafe void FormatIntern64(int specifier, ulong value, int numbers, bool isNeg, int iecTypeCode = 0)
        {
            int freeLen = maximumLength - currentLength;
            if (freeLen < 22)
            {
                this.Empty();
                return;
            }

            switch (iecTypeCode)
            {
                case (int)DataTypes.IecAnyBit:       //Any bit
                    // As on the 32-bit path, the "16#" prefix is added only for hex.
                    if ((specifier == 'X') || (specifier == 'x'))
                    {
                        Append(IecFormatDigits.pAniBitPre, 3);
                    }
                    break;

                case (int)DataTypes.IecTIME:    //Time
                    Append(IecFormatDigits.pTimePre, 2);
                    break;

                case (int)DataTypes.IecLTIME:   //LTime
                    Append(IecFormatDigits.pLTimePre, 3);
                    break;

                case (int)DataTypes.IecSINT:    //SINT
                    break;

                case (int)DataTypes.IecINT:     //INT
                    break;

                case (int)DataTypes.IecDINT:        //DINT
                    break;


                default:
                    break;
            }

            fixed (IecStringEx* pThis = &this)
            {
                byte* pBuffer = (byte*)&pThis[1] + maximumLength;
                byte* pOut = pBuffer;
                if (specifier < 'X')
                {
                    if (isNeg)
                    {
                        Append((byte)'-', 1);
                    }
                    pOut = ToDecimal64(pBuffer, value);
                }
                else if (specifier == 'X')
                {
                    pOut = ToHex264(pBuffer, value);
                }
                else if (specifier == 'x')
                {
                    pOut = ToHex64(pBuffer, value);
                }
                int cnt = (int)(pBuffer - pOut);
                numbers -= cnt;

                if (numbers > 0)
                {
                    Append((byte)'0', numbers);
                }
                Append(pOut, cnt);

                switch (iecTypeCode)
                {
                    case (int)DataTypes.IecTIME:    //Time
                        Append(IecFormatDigits.pTimePost, 3);
                        break;

                    case (int)DataTypes.IecLTIME:   //LTime
                        Append(IecFormatDigits.pLTimePost, 3);
                        break;

                    default:
                        break;
                }
            }
        }

        private unsafe void FormatInternDouble(int specifier, Double value, int width, int precision)
        {
            // Builds a printf-style pattern "%[width][.precision]l<specifier>" at the start of a
            // local buffer. For example, width 0, precision 6 and 'E' give "%.6lE".
            ByteBuffer320 fmt = default(ByteBuffer320);
            byte* pFmt = (byte*)&fmt;
            byte* pCnt = pFmt;

            *pCnt++ = (byte)'%';

            if (width > 0)
            {
                pCnt = Int1_99ToString(pCnt, width);
            }

            if (precision > 0)
            {
                *pCnt++ = (byte)'.';
                pCnt = Int1_99ToString(pCnt, precision);
            }

            *pCnt++ = (byte)'l';
            *pCnt++ = (byte)specifier;
            *pCnt++ = 0;

            // pCnt points just past the pattern's terminator. Helper.DtoS receives that position,
            // and Append then reads the zero-terminated result text from there with the usual
            // truncation.
            Helper.DtoS(pCnt, pFmt, value);
            Append(pCnt);
        }

        /// <summary>
        /// Single-precision twin of FormatInternDouble without the 'l' modifier, for example
        /// "%.2f".
        /// </summary>
        private unsafe void FormatInternSingle(int specifier, float value, int width, int precision)
        {
            ByteBuffer160 fmt = default(ByteBuffer160);
            byte* pFmt = (byte*)&fmt;
            byte* pCnt = pFmt;

            *pCnt++ = (byte)'%';

            if (width > 0)
            {
                pCnt = Int1_99ToString(pCnt, width);
            }

            if (precision > 0)
            {
                *pCnt++ = (byte)'.';
                pCnt = Int1_99ToString(pCnt, precision);
            }

            *pCnt++ = (byte)specifier;
            *pCnt++ = 0;

            Helper.FtoS(pCnt, pFmt, value);
            Append(pCnt);
        }

        /// <summary>
        /// Writes digits backward, ending just before p, and returns the first digit's address. The
        /// do-while gives "0" for zero, and 305 fills p-3 to p-1 with '3', '0', '5'.
        /// </summary>
        private static unsafe byte* ToDecimal(byte* p, uint value)
        {
            byte* pDigit = IecFormatDigits.pDigits;
            do
            {
                p--;
                int digit = (int)(value % 10);
                *p = pDigit[digit];
                value /= 10;
            }
            while (value > 0);
            return p;
        }

        /// <summary>
        /// Hex digits come from the lowercase table at pDigits; ToHex2 uses the uppercase table at
        /// pDigits2.
        /// </summary>
        private static unsafe byte* ToHex(byte* p, uint value)
        {
            byte* pDigit = IecFormatDigits.pDigits;
            do
            {
                p--;
                int digit = (int)(value & 0xF);
                *p = pDigit[digit];
                value /= 16;
            }
            while (value > 0);
            return p;
        }

        private static unsafe byte* ToHex2(byte* p, uint value)
        {
            byte* pDigit = IecFormatDigits.pDigits2;
            do
            {
                p--;
                int digit = (int)(value & 0xF);
                *p = pDigit[digit];
                value /= 16;
            }
            while (value > 0);
            return p;
        }

        /// <summary>
        /// 64-bit decimal, producing up to 20 digits.
        /// </summary>
        private static unsafe byte* ToDecimal64(byte* p, ulong value)
        {
            byte* pDigit = IecFormatDigits.pDigits;
            do
            {
                p--;
                int digit = (int)(value % 10);
                *p = pDigit[digit];
                value /= 10;
            }
            while (value > 0);
            return p;
        }

        private static unsafe byte* ToHex64(byte* p, ulong value)
        {
            byte* pDigit = IecFormatDigits.pDigits;
            do
            {
                p--;
                // The low nibble is taken after narrowing to uint, while the division by 16 runs
                // on the full 64 bits.
                int digit = (int)((uint)value & 0xF);
                *p = pDigit[digit];
                value /= 16;
            }
            while (value > 0);
            return p;
        }

        private static unsafe byte* ToHex264(byte* p, ulong value)
        {
            byte* pDigit = IecFormatDigits.pDigits2;
            do
            {
                p--;
                int digit = (int)((uint)value & 0xF);
                *p = pDigit[digit];
                value /= 16;
            }
            while (value > 0);
            return p;
        }

        /// <summary>
        /// Writes a count for the pattern: 1-9 give one digit, 10-98 give two, and anything from 99
        /// up gives "99", so 150 becomes "99". Callers pass only values above 0.
        /// </summary>
        private static unsafe byte* Int1_99ToString(byte* p, int value)
        {
            if (value < 10)
            {
                int zeh = value % 10;
                *p++ = (byte)('0' + zeh);
                return p;
            }

            if (value < 99)
            {
                int zig = value / 10;
                *p++ = (byte)('0' + zig);
                zig = value % 10;
                *p++ = (byte)('0' + zig);
                return p;
            }

            *p++ = (byte)'9';
            *p++ = (byte)'9';
            return p;
        }

        /// <summary>
        /// Scans one run of literal text and at most one placeholder; preLength counts the bytes
        /// before '{' or the end of the string. Returns the address after the placeholder, the
        /// terminator when no placeholder remains, or null for anything else, such as '{' not
        /// followed by '0', an unknown letter or a missing '}'.
        /// </summary>
        private static unsafe byte* ParseFormat(byte* pFormat, ref int iecTypeCode, out int preLength, out int specifier, out int numbers)
        {
            specifier = 0;
            numbers = 0;
            preLength = 0;

            // read the pre length
            int numDigits = 0;
            while (((*pFormat) != 0) && ((*pFormat) != (byte)'{'))
            {
                preLength++;
                pFormat++;
            }

            // Only argument index 0 is accepted, so "{1}" returns null.
            if (((*pFormat) == (byte)'{') && (pFormat[1] == (byte)'0'))
            {
                pFormat += 2;
                // A bare {0} means decimal, or uppercase hex for IecAnyBit.
                if ((*pFormat) == (byte)'}') //{0}
                {
                    specifier = 'D';
                    if (iecTypeCode == (int)DataTypes.IecAnyBit)
                    {
                        specifier = 'X';
                    }
                    pFormat++;
                    return pFormat;
                }
                if ((*pFormat) == (byte)':') //{0:d} / {0:d10} / {0:x16}
                {
                    pFormat++;
                    int c = *pFormat++;
                    int uc = c;
                    // c keeps its original case so that X/x and E/e keep their case, while uc is
                    // the uppercased copy used for matching.
                    if (uc > 'a')
                    {
                        uc -= 32;
                    }
                    if (uc == 'D')
                    {
                        //{0:d}
                        specifier = 'D';
                        if (iecTypeCode > 0)
                        {
                            // An explicit d on TIME or LTIME drops the type, so no "T#" or " ms"
                            // is added.
                            switch (iecTypeCode)
                            {
                                case (int)DataTypes.IecTIME:    //Time
                                case (int)DataTypes.IecLTIME:   //LTime
                                    iecTypeCode = (int)DataTypes.IecNone;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else if (uc == 'X')
                    {
                        specifier = c; //'X' or 'x'
                        if (iecTypeCode > 0)
                        {
                            // An explicit x drops IecAnyBit, TIME and LTIME, so {0:x} on IecAnyBit
                            // prints without "16#".
                            switch (iecTypeCode)
                            {
                                case (int)DataTypes.IecAnyBit:       //Any bit
                                case (int)DataTypes.IecTIME:    //Time
                                case (int)DataTypes.IecLTIME:   //LTime
                                    iecTypeCode = (int)DataTypes.IecNone;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else if (uc == 'E')
                    {
                        //E or e
                        specifier = c;
                        numDigits = 6;
                    }
                    else if (uc == 'F')
                    {
                        //F or f
                        specifier = 'f';
                        // F always becomes lowercase 'f' with 2 digits by default.
                        numDigits = 2;
                    }
                    else if (uc == 'I')
                    {
                        specifier = 'D';
                        if (iecTypeCode > 0)
                        {
                            switch (iecTypeCode)
                            {
                                case (int)DataTypes.IecAnyBit:       //Any bit
                                    specifier = 'X';
                                    if (c == 'i')
                                    {
                                        specifier = 'x';
                                    }
                                    break;

                                case (int)DataTypes.IecINT:     //INT
                                    specifier = 'E';
                                    numDigits = 6;
                                    if (c == 'i')
                                    {
                                        specifier = 'e';
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }

                    //{0:d10}
                    while (((*pFormat) >= '0') && ((*pFormat) <= '9'))
                    {
                        // Accumulates the digit count, so {0:d10} gives numbers 10.
                        int digit = (*pFormat) - '0';
                        numbers = (numbers * 10) + digit;
                        pFormat++;
                    }

                    //E and F have 2 or 6 digits min
                    if ((numDigits > 0) && (numbers == 0))
                    {
                        // E and F with no count default to 6 and 2 digits.
                        numbers = numDigits;
                    }

                    // Without a closing '}' the code falls through and returns null.
                    if ((*pFormat) == (byte)'}') //closing
                    {
                        pFormat++;
                        return pFormat;
                    }
                }
            }
            else if ((*pFormat) == 0)
            {
                // End of format with no placeholder: returns the terminator with specifier 0, so
                // the caller appends only the literal text and stops.
                return pFormat;
            }
            return null;
        }

    } // struct StringEx

    /// <summary>
    /// Holds pointers into one 80-character string that the static constructor builds before first
    /// use.
    /// </summary>
    internal static class IecFormatDigits
    {
        internal static IecString80 digitTable;
        internal static unsafe byte* pDigits;
        internal static unsafe byte* pDigits2;
        internal static unsafe byte* pAniBitPre;
        internal static unsafe byte* pTimePre;
        internal static unsafe byte* pTimePost;
        internal static unsafe byte* pLTimePre;
        internal static unsafe byte* pLTimePost;

        //static constructor, will be init before first use
        static unsafe IecFormatDigits()
        {
            // Table layout: offsets 0-15 are lowercase hex digits, 16-31 uppercase, then "16#" at
            // 33, "T#" at 37, " ms" at 39, "LT#" at 43 and " ns" at 46. The underscores are
            // separators that are never appended, and the lengths passed to Append (3, 2, 3, 3, 3)
            // select each piece. Changing the text requires matching changes to these offsets.
            digitTable = new IecString80("0123456789abcdef0123456789ABCDEF_16#_T# ms_LT# ns");
            pDigits = digitTable.s.GetIecString();
            pDigits2 = pDigits + 16;
            // 16 + 17 = 33 skips the uppercase digits and the '_' at offset 32.
            pAniBitPre = pDigits2 + 17;
            pTimePre = pAniBitPre + 4;
            pTimePost = pTimePre + 2;
            pLTimePre = pTimePost + 4;
            pLTimePost = pLTimePre + 3;
        }
    }

    //############################################################################################

    /// <summary>
    /// Iec String 80 equivalent. It is up to the IEC compiler to support this
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 85)]
    public struct IecString80
    {
        /// <summary>
        /// The 85-byte explicit layout places the 4-byte header first, then 80 characters and the
        /// terminator right behind it. This is the memory IecStringEx reaches through pThis[1].
        /// </summary>
        [FieldOffset(0)]
        public IecStringEx s;

        #region Object lifecycle
        /// <summary>
        /// Constructs a IEC string from a .NET string.
        /// </summary>
        /// <param name="value">String used to initialize the IEC string.</param>
        public IecString80(string value)
        {
            // The capacity must be set before Init because Init clamps to maximumLength; a longer
            // value is cut to 80 characters.
            s.maximumLength = 80;
            s.currentLength = 0;
            s.Init(value);
        }

        /// <summary>
        /// Constructs a IEC string from count number if c.
        /// </summary>
        /// <param name="c">Char used to initialize the IEC string.</param>
        /// <param name="count">Number if chars that are used to initialize the IEC string...</param>
        public IecString80(char c, int count = 0)
        {
            s.maximumLength = 80;
            s.currentLength = 0;
            // A count of 0 or less produces an empty string.
            if (count > 0)
            {
                s.Init(c, count);
            }
            else
            {
                s.Empty();
            }
        }

        #endregion // Object lifecycle

        /// <summary>
        /// Sets currentLength to 0;
        /// </summary>
        public void Empty()
        {
            s.Empty();
        }

        /// <summary>
        /// Initializes the IEC string80 with the contents of the .NET <code>value</code> string.
        /// </summary>
        /// <remarks>
        /// Currently, it is assumed that only ASCII encoding is used both with PCOS and AX.
        /// For this reasons only the low byte of each value char is copied to the IEC string.
        /// </remarks>
        /// <param name="value">.NET string used to initialize the IEC string.</param>
        public void Init(string value)
        {
            s.Init(value);
        }

        /// <summary>
        /// Constructor for support of struct IecString80IN in IEC programs. The PCOS Tools compiler will set the length to 80
        /// </summary>
        public void ctor()
        {
            // Sets only the capacity; currentLength and the characters are left as they are.
            s.maximumLength = 80;
        }

        /// <summary>
        /// Constructor for support of IecString80IN in IEC programs. The PCOS Tools compiler will replace this call with the class name.
        /// </summary>
        public void rctor()
        {
            s.maximumLength = 80;
        }

        public override string ToString()
        {
            return s.ToString();
        }

    } // struct IecString80

}
