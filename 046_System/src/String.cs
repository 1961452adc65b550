/*
 * Implements the runtime's string type as a length-prefixed block of chars. The characters sit
 * directly after the ushort m_len, so no string can hold more than MaxLength chars. Public
 * constructors throw, and the private static Create overloads do the building instead. Most
 * methods that produce a string validate their arguments, compute the exact result length,
 * allocate once with GCInternal.Newstr and fill the buffer through begin() pointers, mostly with
 * memcpy. Equality, searching and hashing work on raw UTF-16 code units, and case-insensitive
 * modes search lowercased copies. Format finds placeholders with GetFormatDelimiter and passes
 * each one through HandleFormat and ParsePlaceholder, while the internal helpers at the end copy
 * raw buffers or change a string's chars or length in place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace System
{
    public sealed partial class String : IComparable, IConvertible, ICloneable, IComparable<string>, IEquatable<string>, IEnumerable<char>, IEnumerable
    {
        /// <summary>
        /// Assigned in the static constructor and returned by many methods for null or zero-length
        /// input. Some paths still allocate a fresh zero-length string instead, such as Concat of
        /// four nulls or Substring starting at Length.
        /// </summary>
        public static readonly string Empty;

        private ushort m_cap;
        /// <summary>
        /// Holds the character count. The characters are stored directly after this field, which is
        /// how the indexer and the hash methods reach them: they pin it and step one ushort
        /// forward. Being a ushort, it limits every string to MaxLength chars.
        /// </summary>
        private ushort m_len;

        /// <summary>
        /// The largest count m_len can hold. Length checks are often written as (uint)n &gt;
        /// MaxLength, so a negative n, which becomes a huge unsigned value, fails the same single
        /// test.
        /// </summary>
        internal const ushort MaxLength = 65535;

        static String()
        {
            Empty = "";
        }

        /// <summary>
        /// Every public constructor here throws NotSupportedException. The private static Create
        /// overload with the same parameter list holds the building logic for that form.
        /// </summary>
        public String(char c, int count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Allocates count chars and writes c into each one. The unsigned cast rejects a negative
        /// count too: -1 becomes 4294967295, which is above MaxLength.
        /// </summary>
        private static unsafe string Create(char c, int count)
        {
            if ((uint)count > MaxLength)
            {
                throwArgumentOutOfRangeException();
            }
            string result = GCInternal.Newstr((uint)count);
            char* dest = result.begin();
            for (int i = 0; i < count; i++)
            {
                *dest++ = c;
            }
            return result;
        }

        public String(char[] c)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A null array yields the shared Empty. Otherwise the whole array is copied with one
        /// memcpy of length * 2 bytes, two bytes per char.
        /// </summary>
        private static unsafe string Create(char[] c)
        {
            string result = Empty;
            if (c != null)
            {
                int length = c.Length;
                if (length > MaxLength)
                {
                    throwArgumentOutOfRangeException();
                }
                result = GCInternal.Newstr((uint)length);
                char* dest = result.begin();
                char* src = (char*)((Array)c).Begin();
                GCInternal.memcpy((void*)dest, (void*)src, (uint)(length * 2));
            }
            return result;
        }

        public String(char[] c, int startIndex, int count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A null array gives Empty. The bound test needs startIndex + count to fit in the array: a
        /// 10-element array with startIndex 7 accepts count 3 and rejects count 4.
        /// </summary>
        private static unsafe string Create(char[] c, int startIndex, int count)
        {
            string result = Empty;
            if (c != null)
            {
                if (c.Length < count + startIndex || (uint)count > MaxLength)
                {
                    throw new ArgumentOutOfRangeException();
                }
                result = GCInternal.Newstr((uint)count);
                char* dest = result.begin();
                char* src = (char*)((Array)c).Begin() + startIndex;
                GCInternal.memcpy((void*)dest, (void*)src, (uint)(count * 2));
            }
            return result;
        }

        public unsafe String(char* value, int startIndex, int count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies count chars that begin at c + startIndex. Only count is range-checked here, so
        /// the caller must make sure the memory covers startIndex + count chars. A null pointer
        /// yields Empty.
        /// </summary>
        private static unsafe string Create(char* c, int startIndex, int count)
        {
            string result = Empty;
            if (c != null)
            {
                if ((uint)count > MaxLength)
                {
                    throw new ArgumentOutOfRangeException();
                }
                result = GCInternal.Newstr((uint)count);
                char* dest = result.begin();
                char* src = c + startIndex;
                GCInternal.memcpy((void*)dest, (void*)src, (uint)(count * 2));
            }
            return result;
        }

        public unsafe String(sbyte* value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Finds the length by scanning to the first zero byte. It then builds the string with no
        /// encoding, so the bytes go to GCInternal.NewAnsi unchanged.
        /// </summary>
        private static unsafe string Create(sbyte* value)
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            int length = 0;
            for (sbyte* current = value; *current != 0; current++)
            {
                length++;
            }
            return Create(value, 0, length, (Encoding)null);
        }

        /// <summary>
        /// Scans to the terminating zero byte and notes whether any byte is above 127. Pure ASCII
        /// goes straight to NewAnsi, with the byte count used as the char count. Any other input is
        /// decoded as UTF-8, where several bytes can form one char, so the string can be shorter
        /// than the byte count.
        /// </summary>
        internal static unsafe string CreateUtf8(byte* value)
        {
            if (value == null)
            {
                AppDomain.ThrowArgumentNullException();
            }
            int length = 0;
            bool hasNonAscii = false;
            for (byte* current = value; *current != 0; current++)
            {
                if (*current > 127)
                {
                    hasNonAscii = true;
                }
                length++;
            }
            if (!hasNonAscii)
            {
                return GCInternal.NewAnsi((sbyte*)value, (uint)length);
            }
            return Create((sbyte*)value, 0, length, Encoding.UTF8);
        }

        public unsafe String(sbyte* value, int startIndex, int length)
        {
            throw new NotSupportedException();
        }

        private static unsafe string Create(sbyte* value, int startIndex, int length)
        {
            return Create(value, startIndex, length, (Encoding)null);
        }

        public unsafe String(sbyte* input, int index, int count, Encoding encoding)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every byte-pointer Create overload ends here, and index is added to the pointer before
        /// anything is read. With an encoding, GetCharCount first measures how many chars the bytes
        /// decode to, so the string is allocated exactly that long, and GetChars then decodes into
        /// it. Without an encoding, NewAnsi receives the bytes and count as they are. The MaxLength
        /// limit applies to the byte count.
        /// </summary>
        private static unsafe string Create(sbyte* input, int index, int count, Encoding encoding)
        {
            if (input == null)
            {
                throw new ArgumentNullException();
            }
            if (index < 0 || count < 0 || count > MaxLength)
            {
                throw new ArgumentOutOfRangeException();
            }
            input += index;
            string result;
            if (encoding != null)
            {
                int charCount = encoding.GetCharCount((byte*)input, count);
                result = GCInternal.Newstr((uint)charCount);
                char* dest = result.begin();
                encoding.GetChars((byte*)input, count, dest, charCount);
            }
            else
            {
                result = GCInternal.NewAnsi(input, (uint)count);
            }
            return result;
        }

        public static bool IsNullOrEmpty(string value)
        {
            return value == null || value.Length == 0;
        }

        /// <summary>
        /// Always returns a new instance with the same chars, built by the char-pointer Create
        /// overload, even though the content is identical.
        /// </summary>
        public static unsafe string Copy(string str)
        {
            return Create(str.begin(), 0, str.Length);
        }

        /// <summary>
        /// int.MaxValue as the length means compare to the end of both strings, because each length
        /// is clipped to what remains.
        /// </summary>
        public static int CompareOrdinal(string strA, string strB)
        {
            return CompareOrdinal(strA, 0, strB, 0, int.MaxValue);
        }

        /// <summary>
        /// An index may equal its string's length, which leaves an empty range. Each length is
        /// clipped to the chars that remain after its index: for strA "hello" with indexA 2 and
        /// length 10, lengthA becomes 3. The two clipped lengths can differ, and both go to
        /// CompareOrdinalUnchecked with ignoreCase false.
        /// </summary>
        public static int CompareOrdinal(string strA, int indexA, string strB, int indexB, int length)
        {
            if (indexA > strA.Length || indexB > strB.Length || indexA < 0 || indexB < 0 || length < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            int lengthA = Math.Min(length, strA.m_len - indexA);
            int lengthB = Math.Min(length, strB.m_len - indexB);
            return CompareOrdinalUnchecked(strA, indexA, lengthA, strB, indexB, lengthB, false);
        }

        /// <summary>
        /// A null sorts before any string, and two nulls are equal. The lengths are clipped the
        /// same way as in CompareOrdinal, and the result comes from CompareOrdinalUnchecked with
        /// ignoreCase passed through.
        /// </summary>
        public static int Compare(string strA, int indexA, string strB, int indexB, int maxLength, bool ignoreCase, CultureInfo cultureInfo)
        {
            if (strA == null && strB == null)
                return 0;

            if (strA == null)
                return -1;

            if (strB == null)
                return 1;

            int lengthA = Math.Min(maxLength, strA.m_len - indexA);
            int lengthB = Math.Min(maxLength, strB.m_len - indexB);
            return CompareOrdinalUnchecked(strA, indexA, lengthA, strB, indexB, lengthB, ignoreCase);
        }

        /// <summary>
        /// Where an argument is left out, the overloads below supply index 0, int.MaxValue as the
        /// length (the rest of each string) and CurrentCulture. All of them end in the
        /// seven-argument Compare.
        /// </summary>
        public static int Compare(string strA, string strB)
        {
            return Compare(strA, 0, strB, 0, int.MaxValue, false, CultureInfo.CurrentCulture);
        }

        public static int Compare(string strA, int indexA, string strB, int indexB, int length, bool ignoreCase)
        {
            return Compare(strA, indexA, strB, indexB, length, ignoreCase, CultureInfo.CurrentCulture);
        }

        public static int Compare(string strA, string strB, bool ignoreCase)
        {
            return Compare(strA, 0, strB, 0, int.MaxValue, ignoreCase, CultureInfo.CurrentCulture);
        }

        public static int Compare(string strA, int indexA, string strB, int indexB, int length)
        {
            return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.CurrentCulture);
        }

        public static int Compare(string strA, string strB, bool ignoreCase, CultureInfo cultureInfo)
        {
            return Compare(strA, 0, strB, 0, int.MaxValue, ignoreCase, cultureInfo);
        }

        /// <summary>
        /// The range test relies on the StringComparison members from CurrentCulture to
        /// OrdinalIgnoreCase being one contiguous block, so any other numeric value throws before
        /// the switch. Nulls are ordered before the switch, so each case only sees non-null
        /// strings. Each case comes down to an ignoreCase flag and a culture passed to the
        /// seven-argument Compare.
        /// </summary>
        public static int Compare(string strA, int indexA, string strB, int indexB, int length, StringComparison comparison)
        {
            if (comparison < StringComparison.CurrentCulture || comparison > StringComparison.OrdinalIgnoreCase)
                throw new ArgumentException();

            if (strA == null && strB == null)
                return 0;
            if (strA == null)
                return -1;
            if (strB == null)
                return 1;

            switch (comparison)
            {
                case StringComparison.CurrentCulture:
                    return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.CurrentCulture);
                case StringComparison.InvariantCulture:
                    return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.InvariantCulture);
                case StringComparison.Ordinal:
                    return Compare(strA, indexA, strB, indexB, length, false, CultureInfo.InvariantCulture);
                case StringComparison.InvariantCultureIgnoreCase:
                    return Compare(strA, indexA, strB, indexB, length, true, CultureInfo.InvariantCulture);
                case StringComparison.CurrentCultureIgnoreCase:
                    return Compare(strA, indexA, strB, indexB, length, true, CultureInfo.CurrentCulture);
                case StringComparison.OrdinalIgnoreCase:
                    return Compare(strA, indexA, strB, indexB, length, true, CultureInfo.InvariantCulture);
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Uses the same enum range check and the same null ordering. Ordinal goes to CompareTo,
        /// and every other case goes through the four-argument Compare, which supplies index 0 and
        /// int.MaxValue.
        /// </summary>
        public static int Compare(string strA, string strB, StringComparison comparison)
        {
            if (comparison < StringComparison.CurrentCulture || comparison > StringComparison.OrdinalIgnoreCase)
                throw new ArgumentException();

            if (strA == null && strB == null)
                return 0;
            if (strA == null)
                return -1;
            if (strB == null)
                return 1;

            switch (comparison)
            {
                case StringComparison.CurrentCulture:
                    return Compare(strA, strB, false, CultureInfo.CurrentCulture);
                case StringComparison.InvariantCulture:
                    return Compare(strA, strB, false, CultureInfo.InvariantCulture);
                case StringComparison.Ordinal:
                    return strA.CompareTo(strB);
                case StringComparison.InvariantCultureIgnoreCase:
                    return Compare(strA, strB, true, CultureInfo.CurrentCulture);
                case StringComparison.CurrentCultureIgnoreCase:
                    return Compare(strA, strB, true, CultureInfo.CurrentCulture);
                case StringComparison.OrdinalIgnoreCase:
                    return Compare(strA, strB, true, (CultureInfo)null);
                default:
                    throw new ArgumentException();
            }
        }

        // Joins an array of strings together as one string with a separator between each original string.
        //
        public static string Join(string separator, string[] value)
        {
            return Join(separator, value, 0, value.Length);
        }

        /// <summary>
        /// Computes the exact result length first: one separator between each pair of items, plus
        /// the length of each non-null item. For {"a", "bc", null} joined with ",", that is 2 * 1 +
        /// 1 + 2 = 5, giving "a,bc,". A null item counts as empty but still gets its separators,
        /// and a null separator is treated as empty.
        /// </summary>
        public static unsafe string Join(string separator, string[] values, int startIndex, int count)
        {
            if (values == null)
                throw new ArgumentNullException();
            if (startIndex < 0 || count < 0)
                throw new ArgumentOutOfRangeException();
            if (startIndex + count > values.Length)
                throw new ArgumentOutOfRangeException();

            if (separator == null)
                separator = Empty;

            if (count == 0 || values.Length == 0)
                return Empty;

            // Uses count - 1 separators because none follows the last item. count is at least 1 at
            // this point.
            int jointLength = (count - 1) * separator.Length;
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if (values[i] != null)
                    jointLength += values[i].m_len;
            }

            if (jointLength > MaxLength)
                throw new ArgumentOutOfRangeException();

            string jointString = GCInternal.Newstr((uint)jointLength);
            char* dest = jointString.begin();
            char* separatorChars = separator.begin();
            int offset = 0;
            for (int i = startIndex; i < startIndex + count; i++)
            {
                string value = values[i] ?? Empty;
                char* src = value.begin();
                GCInternal.memcpy((void*)(dest + offset), (void*)src, value.m_len * 2u);
                offset += value.m_len;
                // Leaves out the separator after the last item, which matches the count - 1 in the
                // length.
                if (i < startIndex + count - 1)
                {
                    GCInternal.memcpy((void*)(dest + offset), (void*)separatorChars, separator.m_len * 2u);
                    offset += separator.m_len;
                }
            }
            return jointString;
        }

        /// <summary>
        /// Both operators go through the static Equals. Two nulls are therefore equal, and
        /// otherwise the strings must match char for char.
        /// </summary>
        public static bool operator ==(string a, string b)
        {
            return Equals(a, b);
        }

        public static bool operator !=(string a, string b)
        {
            return !Equals(a, b);
        }

        /// <summary>
        /// The unsigned cast makes a negative position fail the same test as a position past the
        /// end. m_len is pinned so its address cannot move, and the char is read from the ushort
        /// range that starts right after it.
        /// </summary>
        [IndexerName("Chars")]
        public unsafe char this[int charPos]
        {
            get
            {
                if ((uint)charPos < m_len)
                {
                    fixed (ushort* lengthPtr = &m_len)
                    {
                        char* chars = (char*)(lengthPtr + 1);
                        return chars[charPos];
                    }
                }
                // The helper always throws. The return after it exists only because the compiler
                // cannot tell that the helper never returns.
                throwIndexOutOfRangeException();
                return '\0';
            }
        }

        public int Length
        {
            get
            {
                return m_len;
            }
        }

        // Returns the text representation of the Object obj. If obj is null, the empty
        // string is returned.
        public static string Concat(object arg0)
        {
            string result = Empty;
            if (arg0 != null)
            {
                result = arg0.ToString();
                // A ToString that returns null is replaced with Empty as well, so this overload
                // never returns null.
                if (result == null)
                {
                    result = Empty;
                }
            }
            return result;
        }

        /// <summary>
        /// Two nulls give Empty without calling anything. Otherwise each non-null argument is
        /// converted with ToString. A null coming back from ToString is handled by Concat(string,
        /// string), which treats null as absent.
        /// </summary>
        public static string Concat(object arg0, object arg1)
        {
            string result = Empty;
            if (arg0 != null || arg1 != null)
            {
                string str0 = Empty;
                string str1 = Empty;
                if (arg0 != null)
                {
                    str0 = arg0.ToString();
                }
                if (arg1 != null)
                {
                    str1 = arg1.ToString();
                }
                result = Concat(str0, str1);
            }
            return result;
        }

        /// <summary>
        /// Works like the two-argument overload. Only the non-null arguments are converted, and the
        /// three strings are joined by Concat(string, string, string).
        /// </summary>
        public static string Concat(object arg0, object arg1, object arg2)
        {
            string result = Empty;
            if (arg0 != null || arg1 != null || arg2 != null)
            {
                string str0 = Empty;
                string str1 = Empty;
                string str2 = Empty;
                if (arg0 != null)
                {
                    str0 = arg0.ToString();
                }
                if (arg1 != null)
                {
                    str1 = arg1.ToString();
                }
                if (arg2 != null)
                {
                    str2 = arg2.ToString();
                }
                result = Concat(str0, str1, str2);
            }
            return result;
        }

        /// <summary>
        /// Nulls become Empty and every other element is converted with ToString. The string array
        /// overload then builds the result and skips any null a ToString returned.
        /// </summary>
        public static string Concat(params object[] args)
        {
            if (args == null)
            {
                throw new ArgumentNullException();
            }
            int count = args.Length;
            string[] strings = new string[count];
            for (int i = 0; i < count; i++)
            {
                strings[i] = args[i] == null ? Empty : args[i].ToString();
            }
            return Concat(strings);
        }

        // Concatenates all the elements of a string array.
        //
        public static unsafe string Concat(params string[] values)
        {
            if (values == null)
            {
                throw new ArgumentNullException();
            }
            string result = Empty;
            int totalLength = 0;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != null)
                {
                    totalLength += values[i].Length;
                }
            }
            if (totalLength > 0)
            {
                if (totalLength > MaxLength)
                {
                    throw new ArgumentOutOfRangeException();
                }
                result = GCInternal.Newstr((uint)totalLength);
                char* dest = result.begin();
                uint offset = 0u;
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] != null)
                    {
                        char* src = values[i].begin();
                        uint length = values[i].m_len;
                        GCInternal.memcpy((void*)(dest + offset), (void*)src, length * 2u);
                        offset += length;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the lengths in a uint, which can hold four full ushort lengths before the MaxLength
        /// test. Null arguments are skipped in both passes. Unlike the two- and three-argument
        /// overloads, all-null or all-empty input still allocates a new zero-length string.
        /// </summary>
        public static unsafe string Concat(string str0, string str1, string str2, string str3)
        {
            uint totalLength = 0u;
            if (str0 != null)
            {
                totalLength += str0.m_len;
            }
            if (str1 != null)
            {
                totalLength += str1.m_len;
            }
            if (str2 != null)
            {
                totalLength += str2.m_len;
            }
            if (str3 != null)
            {
                totalLength += str3.m_len;
            }
            if (totalLength > MaxLength)
            {
                throw new ArgumentOutOfRangeException();
            }
            string result = GCInternal.Newstr(totalLength);
            char* dest = result.begin();
            if (str0 != null)
            {
                GCInternal.memcpy((void*)dest, (void*)str0.begin(), str0.m_len * 2u);
                dest += str0.m_len;
            }
            if (str1 != null)
            {
                GCInternal.memcpy((void*)dest, (void*)str1.begin(), str1.m_len * 2u);
                dest += str1.m_len;
            }
            if (str2 != null)
            {
                GCInternal.memcpy((void*)dest, (void*)str2.begin(), str2.m_len * 2u);
                dest += str2.m_len;
            }
            if (str3 != null)
            {
                GCInternal.memcpy((void*)dest, (void*)str3.begin(), str3.m_len * 2u);
                dest += str3.m_len;
            }
            return result;
        }

        /// <summary>
        /// The fast path needs all three arguments to be non-null. Otherwise the first null
        /// argument is dropped and the other two go to Concat(string, string), which deals with any
        /// further null: with only str1 null, Concat(str0, str2) runs.
        /// </summary>
        public static unsafe string Concat(string str0, string str1, string str2)
        {
            string result;
            if (str0 != null && str1 != null && str2 != null)
            {
                int totalLength = str0.m_len + str1.m_len + str2.m_len;
                if (totalLength > MaxLength)
                {
                    throw new ArgumentOutOfRangeException();
                }
                result = GCInternal.Newstr((uint)totalLength);
                char* dest = result.begin();
                GCInternal.memcpy((void*)dest, (void*)str0.begin(), str0.m_len * 2u);
                dest += str0.m_len;
                GCInternal.memcpy((void*)dest, (void*)str1.begin(), str1.m_len * 2u);
                dest += str1.m_len;
                GCInternal.memcpy((void*)dest, (void*)str2.begin(), str2.m_len * 2u);
            }
            else if (str0 == null)
            {
                result = Concat(str1, str2);
            }
            else if (str1 == null)
            {
                result = Concat(str0, str2);
            }
            else
            {
                result = Concat(str0, str1);
            }
            return result;
        }

        /// <summary>
        /// With exactly one null argument, the other string is returned as the same instance, not a
        /// copy, and two nulls return Empty. Two non-null strings always produce a new string, even
        /// when one of them is empty.
        /// </summary>
        public static unsafe string Concat(string str0, string str1)
        {
            string result = Empty;
            if (str0 != null && str1 != null)
            {
                int totalLength = str0.m_len + str1.m_len;
                if (totalLength > MaxLength)
                {
                    throw new ArgumentOutOfRangeException();
                }
                result = GCInternal.Newstr((uint)totalLength);
                char* dest = result.begin();
                GCInternal.memcpy((void*)dest, (void*)str0.begin(), str0.m_len * 2u);
                dest += str0.m_len;
                GCInternal.memcpy((void*)dest, (void*)str1.begin(), str1.m_len * 2u);
            }
            else if (str0 != null)
            {
                result = str0;
            }
            else if (str1 != null)
            {
                result = str1;
            }
            return result;
        }

        /// <summary>
        /// Two strings are equal only when their lengths match and memcmp over m_len * 2 bytes
        /// returns zero. Both m_len fields are pinned, and each string's chars are read one ushort
        /// past its m_len, as in the indexer. There is no case or culture handling here; the
        /// comparison is by UTF-16 code unit only.
        /// </summary>
        private unsafe bool MemoryCompare(string other)
        {
            if (m_len == other.m_len)
            {
                fixed (ushort* thisLength = &m_len)
                {
                    fixed (ushort* otherLength = &other.m_len)
                    {
                        if (GCInternal.memcmp((void*)(thisLength + 1), (void*)(otherLength + 1), m_len * 2u) == 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool Equals(string other)
        {
            return other != null && MemoryCompare(other);
        }

        /// <summary>
        /// Any object that is not a string, including a boxed char, is never equal to a string.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            string other = obj as string;
            if (other == null)
                return false;

            return MemoryCompare(other);
        }

        public static bool Equals(string left, string right)
        {
            if (left == null && right == null)
                return true;

            if (left == null || right == null)
                return false;

            return left.MemoryCompare(right);
        }

        public static bool Equals(string left, string right, StringComparison comparison)
        {
            if (left == null && right == null)
                return true;

            if (left == null || right == null)
                return false;

            return left.Equals(right, comparison);
        }

        /// <summary>
        /// An empty value is found in any string. Otherwise IndexOf runs with its default
        /// CurrentCulture mode, which does no case folding and so matches chars exactly.
        /// </summary>
        public bool Contains(string value)
        {
            bool result;
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            if (value.m_len > 0)
            {
                result = IndexOf(value) >= 0;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Ordinal shares its case with CurrentCulture, and OrdinalIgnoreCase shares its case with
        /// CurrentCultureIgnoreCase, so both go through the culture overload. A value outside the
        /// enum falls through to the exact EndsWith(string).
        /// </summary>
        public bool EndsWith(string value, StringComparison comparison)
        {
            switch (comparison)
            {
                case StringComparison.CurrentCulture:
                case StringComparison.Ordinal:
                    return EndsWith(value, false, CultureInfo.CurrentCulture);

                case StringComparison.InvariantCulture:
                    return EndsWith(value, false, CultureInfo.InvariantCulture);

                case StringComparison.CurrentCultureIgnoreCase:
                case StringComparison.OrdinalIgnoreCase:
                    return EndsWith(value, true, CultureInfo.CurrentCulture);

                case StringComparison.InvariantCultureIgnoreCase:
                    return EndsWith(value, true, CultureInfo.InvariantCulture);

                default:
                    return EndsWith(value);
            }
        }

        /// <summary>
        /// Compares the last value.Length chars with a single memcmp. For "report.txt" and ".txt",
        /// the compare starts at index 10 - 4 = 6. A value longer than this string can never be a
        /// suffix, and an empty value always is.
        /// </summary>
        public unsafe bool EndsWith(string value)
        {
            bool result = false;
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            if (m_len >= value.m_len)
            {
                if (value.m_len > 0)
                {
                    char* thisChars = begin();
                    char* valueChars = value.begin();
                    int compared = GCInternal.memcmp((void*)(&thisChars[m_len - value.m_len]), (void*)valueChars, value.m_len * 2u);
                    if (compared == 0)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The ignoreCase path lowercases copies of both strings with ToLower, which converts one
        /// char at a time whatever the culture argument, and then runs the exact suffix test on the
        /// copies.
        /// </summary>
        public bool EndsWith(string value, bool ignoreCase, CultureInfo culture)
        {
            if (ignoreCase)
                return ToLower(culture).EndsWith(value.ToLower(culture));

            return EndsWith(value);
        }

        /// <summary>
        /// Works like EndsWith(string), but compares the first value.Length chars, starting at
        /// offset 0.
        /// </summary>
        public unsafe bool StartsWith(string value)
        {
            bool result = false;
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            if (m_len >= value.m_len)
            {
                if (value.m_len > 0)
                {
                    char* thisChars = begin();
                    char* valueChars = value.begin();
                    int compared = GCInternal.memcmp((void*)thisChars, (void*)valueChars, value.m_len * 2u);
                    if (compared == 0)
                    {
                        result = true;
                    }
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The null check comes first, so a null value throws ArgumentNullException on both paths.
        /// The ignoreCase path lowercases copies of both strings before the exact prefix test.
        /// </summary>
        public bool StartsWith(string value, bool ignoreCase, CultureInfo culture)
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            if (ignoreCase)
            {
                return ToLower(culture).StartsWith(value.ToLower(culture));
            }
            return StartsWith(value);
        }

        /// <summary>
        /// Checks the enum range and then null, both before the switch. OrdinalIgnoreCase calls the
        /// parameterless ToLower directly; since ToLower(culture) forwards to that same method, the
        /// result matches the culture cases.
        /// </summary>
        public bool StartsWith(string value, StringComparison comparison)
        {
            if (comparison < StringComparison.CurrentCulture || comparison > StringComparison.OrdinalIgnoreCase)
            {
                throw new ArgumentException();
            }
            if (value == null)
            {
                throw new ArgumentNullException();
            }

            switch (comparison)
            {
                case StringComparison.CurrentCulture:
                    return StartsWith(value, false, CultureInfo.CurrentCulture);

                case StringComparison.CurrentCultureIgnoreCase:
                    return StartsWith(value, true, CultureInfo.CurrentCulture);

                case StringComparison.InvariantCulture:
                    return StartsWith(value, false, CultureInfo.InvariantCulture);

                case StringComparison.InvariantCultureIgnoreCase:
                    return StartsWith(value, true, CultureInfo.InvariantCulture);

                case StringComparison.Ordinal:
                    return StartsWith(value);

                case StringComparison.OrdinalIgnoreCase:
                    return ToLower().StartsWith(value.ToLower());

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// These overloads supply start 0, a count that reaches the end of the string and
        /// CurrentCulture. In that default mode nothing is folded before the search.
        /// </summary>
        public int IndexOf(string input) => IndexOf(input, 0, (int)m_len, StringComparison.CurrentCulture);

        public int IndexOf(string input, StringComparison comparison) => IndexOf(input, 0, (int)m_len, comparison);

        public int IndexOf(string input, int startIndex) => IndexOf(input, startIndex, m_len - startIndex, StringComparison.CurrentCulture);

        public int IndexOf(string input, int startIndex, int count) => IndexOf(input, startIndex, count, StringComparison.CurrentCulture);

        public int IndexOf(string input, int startIndex, StringComparison comparison) => IndexOf(input, startIndex, m_len - startIndex, comparison);

        /// <summary>
        /// A null input throws, and an empty input returns startIndex. A window that runs past the
        /// end, is empty, or is shorter than the input returns -1 instead of throwing.
        /// </summary>
        public unsafe int IndexOf(string input, int startIndex, int count, StringComparison comparison)
        {
            if (input == null)
                throw new ArgumentNullException();

            if (IsNullOrEmpty(input))
                return startIndex;

            if (startIndex < 0 || startIndex > m_len || count < 0 || count > m_len)
                throw new ArgumentOutOfRangeException();

            if (count == 0)
                return -1;

            if (startIndex + count > m_len)
                return -1;

            if (startIndex == 0 && m_len == 0)
                return -1;

            int inputLength = input.Length;
            if (inputLength > count)
                return -1;

            // The case-insensitive modes search lowercased copies of both strings. char.ToLower
            // turns one char into exactly one char, so positions in the copy equal positions in
            // this string and the returned index is still valid. Every other mode compares the raw
            // chars.
            string source = this;
            switch (comparison)
            {
                case StringComparison.CurrentCultureIgnoreCase:
                    input = input.ToLower();
                    source = source.ToLower();
                    break;
                case StringComparison.InvariantCultureIgnoreCase:
                case StringComparison.OrdinalIgnoreCase:
                    input = input.ToLowerInvariant();
                    source = source.ToLowerInvariant();
                    break;
            }

            char* sourceChars = source.begin();
            char* inputChars = input.begin();
            // end is one past the last start at which input still fits in the window: with a
            // window of 6 starting at 0 and an input of length 2, starts 0 to 4 are tried.
            // Searching "abcabc" for "ca", position 2 holds 'c', the 2-char memcmp matches, and 2
            // is returned.
            int end = startIndex + count - inputLength + 1;
            for (int i = startIndex; i < end; i++)
            {
                // Checking the first char before calling memcmp skips the call at most positions.
                if (sourceChars[i] == *inputChars)
                {
                    int compared = GCInternal.memcmp((void*)(&sourceChars[i]), (void*)inputChars, (uint)(inputLength * 2));
                    if (compared == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// These overloads search from startIndex (0 when not given) to the end of the string.
        /// </summary>
        public int IndexOf(char c) => IndexOf(c, 0, (int)m_len);

        public int IndexOf(char c, int startIndex) => IndexOf(c, startIndex, m_len - startIndex);

        /// <summary>
        /// The checks keep startIndex + count inside the string. startIndex equal to Length, or a
        /// count of 0, is a legal empty window and returns -1. The scan stops at the first match,
        /// so searching "hello" for 'l' from 0 returns 2.
        /// </summary>
        public unsafe int IndexOf(char c, int startIndex, int count)
        {
            int result = -1;
            if (startIndex < 0 || startIndex > m_len || count < 0 || startIndex > m_len - count)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (startIndex == m_len || count == 0)
            {
                return -1;
            }
            if (m_len > 0)
            {
                char* chars = begin();
                int index = startIndex;
                while (index < startIndex + count && chars[index] != c)
                {
                    index++;
                }
                if (index < startIndex + count)
                {
                    result = index;
                }
            }
            return result;
        }

        public int IndexOfAny(char[] anyOf) => IndexOfAny(anyOf, 0, (int)m_len);

        public int IndexOfAny(char[] anyOf, int startIndex) => IndexOfAny(anyOf, startIndex, m_len - startIndex);

        /// <summary>
        /// Validation keeps startIndex + count inside the string, and an empty string or an empty
        /// anyOf returns -1. Each position is tested against every char of anyOf, and the outer
        /// loop stops once result is set, so the lowest matching position wins: "a-b_c" searched
        /// for {'_', '-'} gives 1.
        /// </summary>
        public unsafe int IndexOfAny(char[] anyOf, int startIndex, int count)
        {
            int result = -1;
            if (anyOf == null)
                throw new ArgumentNullException();

            if (startIndex < 0 || startIndex > m_len)
                throw new ArgumentOutOfRangeException();

            if (count < 0 || startIndex > m_len - count)
                throw new ArgumentOutOfRangeException();

            if (m_len == 0)
                return -1;

            int anyOfLength = anyOf.Length;
            if (anyOfLength == 0)
                return -1;

            char* chars = begin();
            for (int i = startIndex; i < m_len && (i < startIndex + count && result == -1); i++)
            {
                for (int j = 0; j < anyOfLength; j++)
                {
                    if (chars[i] == anyOf[j])
                    {
                        result = i;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// LastIndexOf(str) searches the whole string backward from its last char. The startIndex
        /// overload covers startIndex + 1 chars, capped at Length.
        /// </summary>
        public int LastIndexOf(string str) => LastIndexOf(str, m_len - 1, (int)m_len);

        public int LastIndexOf(string str, int startIndex) => LastIndexOf(str, startIndex, Math.Min(startIndex + 1, (int)m_len));

        /// <summary>
        /// startIndex is the last char of the window, and the window runs count chars down from it,
        /// from startIndex - count + 1 to startIndex. position starts at startIndex + 1 -
        /// str.Length, the last place where a match can begin and still end inside the window. An
        /// empty str returns startIndex.
        /// </summary>
        public unsafe int LastIndexOf(string str, int startIndex, int count)
        {
            int result = -1;
            if (str == null)
                throw new ArgumentNullException();

            int strLength = str.Length;
            int position = startIndex + 1 - strLength;
            if (startIndex < 0 || startIndex > m_len || count < 0 || count > m_len)
                throw new ArgumentOutOfRangeException();

            if (strLength == 0)
                return startIndex;

            if (strLength > count)
                return -1;

            if (startIndex + 1 - count < 0)
                return -1;

            if (startIndex == 0 && m_len == 0)
                return -1;

            if (count == 0)
                return -1;

            if (m_len > 0)
            {
                char* source = begin();
                char* strChars = str.begin();
                // Each round walks left from position to a char equal to str's first char, then
                // compares the whole of str there with memcmp; on a mismatch it moves one place
                // left and repeats. Tracing "abcabx" for "ab" with startIndex 5: position starts
                // at 4, which holds 'b', so the walk stops at 3 ('a'), the compare matches and 3
                // is returned.
                do
                {
                    int index = position;
                    while (source[index] != *strChars && index >= startIndex - count)
                    {
                        index--;
                    }
                    position = index;
                    if (position > startIndex - count)
                    {
                        int compared = GCInternal.memcmp((void*)(&source[index]), (void*)strChars, (uint)(strLength * 2));
                        if (compared == 0)
                        {
                            result = position;
                        }
                        else
                        {
                            position--;
                        }
                    }
                } while (result < 0 && position > startIndex - count);
            }
            return result;
        }

        /// <summary>
        /// Guards the empty string, where m_len - 1 would be -1 and fail the range check.
        /// </summary>
        public int LastIndexOf(char c) => m_len == 0 ? -1 : LastIndexOf(c, m_len - 1, (int)m_len);

        public int LastIndexOf(char c, int startIndex) => LastIndexOf(c, startIndex, startIndex + 1);

        /// <summary>
        /// The window runs from startIndex down to startIndex - count + 1, and the startIndex &lt;
        /// count - 1 test rejects any window that would reach below index 0. Walking left from the
        /// end of "hello" for 'l', the scan passes 'o' and stops at 3.
        /// </summary>
        public unsafe int LastIndexOf(char c, int startIndex, int count)
        {
            int result = -1;
            if (startIndex < 0 || startIndex > m_len || count < 0 || startIndex < count - 1)
            {
                throw new ArgumentOutOfRangeException();
            }
            if (count == 0)
            {
                return -1;
            }
            if (m_len > 0)
            {
                char* chars = begin();
                int index = startIndex;
                while (index > startIndex - count && chars[index] != c)
                {
                    index--;
                }
                if (index > startIndex - count)
                {
                    result = index;
                }
            }
            return result;
        }

        public string[] Split(string[] separator, StringSplitOptions options)
            => Split(separator, int.MaxValue, options);

        /// <summary>
        /// A count of 1 returns this whole string as the only item. A count of 0, or an empty
        /// string with RemoveEmptyEntries, returns an empty array. Each round of the loop finds the
        /// earliest next separator and emits the text in front of it as one part.
        /// </summary>
        public unsafe string[] Split(string[] separators, int count, StringSplitOptions options)
        {
            if (count < 0)
                throw new ArgumentOutOfRangeException();

            if (count == 1)
                return new string[] { this };

            bool omitEmptyEntries = (options & StringSplitOptions.RemoveEmptyEntries) == StringSplitOptions.RemoveEmptyEntries;
            if (count == 0 || (m_len == 0 && omitEmptyEntries))
                return new string[0];

            int maxSplitCount = Math.Min((int)m_len, count);
            // maxSplitCount is used only as a capacity hint for the list.
            var sepList = new List<string>(Math.Min(8, maxSplitCount));

            int separatorCount = separators == null ? 0 : separators.Length;
            // Only a null or empty array switches to whitespace splitting. An array that holds
            // only null or empty strings does not; it finds no separator, and the whole string
            // becomes a single part.
            bool splitOnWhiteSpace = separatorCount == 0;
            char* chars = begin();
            int currentIndex = 0;
            // The loop runs while currentIndex <= Length, so a trailing separator still produces
            // one more part, which is empty.
            while (currentIndex <= m_len)
            {
                int separatorIndex = -1;
                int separatorLength = 0;
                if (splitOnWhiteSpace)
                {
                    for (int i = currentIndex; i < m_len; i++)
                    {
                        if (char.IsWhiteSpace(chars[i]))
                        {
                            separatorIndex = i;
                            separatorLength = 1;
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < separatorCount; i++)
                    {
                        string separator = separators[i];
                        if (!IsNullOrEmpty(separator))
                        {
                            int found = IndexOf(separator, currentIndex);
                            if (found != -1)
                            {
                                // The strict less-than keeps the earlier array entry when two
                                // separators match at the same index. With {"a", "ab"} in "xaby",
                                // both match at 1, "a" wins, and the parts are "x" and "by".
                                if (found < separatorIndex || separatorIndex < 0)
                                {
                                    separatorIndex = found;
                                    separatorLength = separator.Length;
                                }
                            }
                        }
                    }
                }

                // When no separator remains, the rest of the text becomes the last part. It is
                // empty when the string ended in a separator, so "a,b," split on "," gives "a",
                // "b" and "".
                if (separatorIndex == -1)
                {
                    string rest = Substring(currentIndex, m_len - currentIndex);
                    if (omitEmptyEntries && rest.m_len <= 0)
                        break;

                    sepList.Add(rest);
                    break;
                }
                // Once count - 1 parts are stored, the rest of the string, separators included,
                // becomes the final part: "a,b,c" split on "," with count 2 gives "a" and "b,c".
                if (sepList.Count == count - 1)
                {
                    string rest = Substring(currentIndex, m_len - currentIndex);
                    if (!omitEmptyEntries || rest.m_len > 0)
                    {
                        sepList.Add(rest);
                        break;
                    }
                }
                string part = Substring(currentIndex, separatorIndex - currentIndex);
                if (!omitEmptyEntries || part.m_len > 0)
                    sepList.Add(part);

                currentIndex = separatorIndex + separatorLength;
            }
            return sepList.ToArrayFinal();
        }

        public string[] Split(char[] separator) => Split(separator, int.MaxValue, StringSplitOptions.None);

        public string[] Split(char[] separator, int count) => Split(separator, count, StringSplitOptions.None);

        public string[] Split(char[] separator, StringSplitOptions options) => Split(separator, int.MaxValue, options);

        /// <summary>
        /// Uses the same algorithm as the string-separator Split. Here separators are found with
        /// IndexOfAny, and every separator is one char long.
        /// </summary>
        public unsafe string[] Split(char[] separators, int count, StringSplitOptions options)
        {
            if (count < 0)
                throw new ArgumentOutOfRangeException();

            if (count == 1)
                return new string[] { this };

            bool omitEmptyEntries = (options & StringSplitOptions.RemoveEmptyEntries) == StringSplitOptions.RemoveEmptyEntries;
            if (count == 0 || (m_len == 0 && omitEmptyEntries))
                return new string[0];

            int maxSplitCount = Math.Min((int)m_len, count);
            var sepList = new List<string>(Math.Min(8, maxSplitCount));

            bool splitOnWhiteSpace = separators == null || separators.Length == 0;
            char* chars = begin();
            int currentIndex = 0;
            while (currentIndex <= m_len)
            {
                int separatorIndex = -1;
                if (splitOnWhiteSpace)
                {
                    for (int i = currentIndex; i < m_len; i++)
                    {
                        if (char.IsWhiteSpace(chars[i]))
                        {
                            separatorIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    separatorIndex = IndexOfAny(separators, currentIndex);
                }

                if (separatorIndex == -1)
                {
                    string rest = Substring(currentIndex, m_len - currentIndex);
                    if (omitEmptyEntries && rest.m_len <= 0)
                        break;

                    sepList.Add(rest);
                    break;
                }
                if (sepList.Count == count - 1)
                {
                    string rest = Substring(currentIndex, m_len - currentIndex);
                    if (!omitEmptyEntries || rest.m_len > 0)
                    {
                        sepList.Add(rest);
                        break;
                    }
                }
                string part = Substring(currentIndex, separatorIndex - currentIndex);
                if (!omitEmptyEntries || part.m_len > 0)
                    sepList.Add(part);

                // Every separator is one char here, so the next part starts one past it.
                currentIndex = separatorIndex + 1;
            }
            return sepList.ToArrayFinal();
        }

        // Returns a substring of this string.
        //
        public string Substring(int startIndex)
        {
            // startIndex 0 returns this instance. startIndex equal to Length makes
            // SubstringInternal return a new empty string.
            if (startIndex < 0 || startIndex > m_len)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (startIndex == 0)
            {
                return this;
            }

            return SubstringInternal(startIndex, m_len - startIndex);
        }

        public string Substring(int startIndex, int length)
        {
            if (length < 0)
                throw new ArgumentOutOfRangeException();
            if (startIndex < 0)
                throw new ArgumentOutOfRangeException();
            if (startIndex > m_len)
                throw new ArgumentOutOfRangeException();
            // Written as startIndex > Length - length so the test cannot overflow, unlike
            // startIndex + length > Length. Every valid call allocates, even for the full range.
            if (startIndex > m_len - length)
                throw new ArgumentOutOfRangeException();

            return SubstringInternal(startIndex, length);
        }

        /// <summary>
        /// Copies length chars that begin at startIndex into a new string. Callers validate the
        /// range before calling.
        /// </summary>
        private unsafe string SubstringInternal(int startIndex, int length)
        {
            if ((uint)length > MaxLength)
            {
                throw new ArgumentOutOfRangeException();
            }
            string result = GCInternal.Newstr((uint)length);
            char* dest = result.begin();
            char* src = begin();
            if (startIndex > 0)
            {
                src += startIndex;
            }
            GCInternal.memcpy((void*)dest, (void*)src, (uint)(length * 2));
            return result;
        }

        public char[] ToCharArray()
        {
            return ToCharArray(0, (int)m_len);
        }

        /// <summary>
        /// startIndex + length must not pass Length. The chars are copied with one memcpy into the
        /// new, pinned array.
        /// </summary>
        public unsafe char[] ToCharArray(int startIndex, int length)
        {
            if (startIndex < 0)
                throw new ArgumentOutOfRangeException();
            if (length < 0)
                throw new ArgumentOutOfRangeException();
            if (startIndex + length > m_len)
                throw new ArgumentOutOfRangeException();

            char[] chars = new char[length];
            char* src = begin() + startIndex;
            fixed (char* dest = chars)
            {
                GCInternal.memcpy((void*)dest, (void*)src, (uint)(length * 2));
            }
            return chars;
        }

        // Returns a copy of this string converted to lowercase.
        public unsafe string ToLower()
        {
            // An empty string returns itself. Otherwise the result is a new string with
            // char.ToLower applied to each char, so its length always equals this one's.
            if (m_len > 0)
            {
                string result = GCInternal.Newstr(m_len);
                char* src = begin();
                char* dest = result.begin();
                for (int i = 0; i < Length; i++)
                {
                    *dest++ = char.ToLower(*src++);
                }
                return result;
            }
            return this;
        }

        /// <summary>
        /// The culture and invariant variants forward to the same per-char conversion.
        /// </summary>
        public string ToLower(CultureInfo culture) => ToLower();

        public string ToLowerInvariant() => ToLower();

        // Returns a copy of this string converted to uppercase.
        public unsafe string ToUpper()
        {
            // Works like ToLower, but uses char.ToUpper per char, and the culture overloads below
            // forward here in the same way.
            if (m_len > 0)
            {
                string result = GCInternal.Newstr(m_len);
                char* src = begin();
                char* dest = result.begin();
                for (int i = 0; i < m_len; i++)
                {
                    *dest++ = char.ToUpper(*src++);
                }
                return result;
            }
            return this;
        }

        public string ToUpper(CultureInfo culture) => ToUpper();

        public string ToUpperInvariant() => ToUpper();

        // Returns this string.
        public override string ToString() => this;

        /// <summary>
        /// Neither ToString overload copies; both return this same instance.
        /// </summary>
        public string ToString(IFormatProvider provider) => this;

        // Removes all leading and trailing white-space characters from the current String object.
        public string Trim()
        {
            return TrimInternal(eTrimMode.Both);
        }

        /// <summary>
        /// start is found from the front and end from the back; Both sets both flags. For "  ab "
        /// (length 5), start is 2 and the backward scan from 4 stops at 'b' on 3, so length is 2
        /// and the result is "ab". When trimming from the front, an all-whitespace string returns
        /// Empty. A string with nothing to trim returns itself.
        /// </summary>
        private string TrimInternal(eTrimMode mode)
        {
            if (Length == 0)
                return Empty;

            int start = 0;
            if ((mode & eTrimMode.FromBegin) == eTrimMode.FromBegin)
                start = FindNotWhiteSpace(0, m_len, 1);

            if (start == m_len)
                return Empty;

            int end = m_len - 1;
            if ((mode & eTrimMode.FromEnd) == eTrimMode.FromEnd)
                end = FindNotWhiteSpace(m_len - 1, start - 1, -1);

            int length = end - start + 1;
            if (length == m_len)
                return this;

            return SubstringInternal(start, length);
        }

        /// <summary>
        /// Steps pos by change (+1 or -1) until it reaches target, and returns the first position
        /// that is not whitespace, or target if there is none. The pointer starts at the first char
        /// and is moved to pos only for a backward walk, so a forward scan must begin at pos 0, as
        /// the only caller does.
        /// </summary>
        private unsafe int FindNotWhiteSpace(int pos, int target, int change)
        {
            char* current = begin();
            if (change == -1)
            {
                current += pos;
            }
            while (pos != target)
            {
                char ch = *current;
                // Below 133, only the space and '\t' through '\r' count as whitespace. From 133
                // up, a fixed set of code points and the range 8192 to 8203 also count.
                if (ch < 133)
                {
                    if (ch != ' ' && (ch < '\t' || ch > '\r'))
                    {
                        return pos;
                    }
                }
                else if (ch != 160 && ch != 65279 && ch != 12288 && ch != 133 && ch != 5760 && ch != 8232 && ch != 8233)
                {
                    if (ch < 8192 || ch > 8203)
                    {
                        return pos;
                    }
                }
                pos += change;
                current += change;
            }
            return pos;
        }

        // Removes a set of characters from the beginning and end of this string.
        public string Trim(char[] trimChars)
        {
            return TrimInternal(trimChars, eTrimMode.Both);
        }

        /// <summary>
        /// A null or empty trimChars falls back to whitespace trimming. end here is exclusive: it
        /// is one past the last char kept.
        /// </summary>
        private string TrimInternal(char[] trimChars, eTrimMode mode)
        {
            int start = 0;
            int end = m_len;
            if (trimChars == null || trimChars.Length == 0)
                return TrimInternal(mode);

            if (Length == 0)
                return Empty;

            if ((mode & eTrimMode.FromBegin) == eTrimMode.FromBegin)
                start = FindNotInTable(0, m_len, 1, trimChars);

            if (start == m_len)
                return Empty;

            // For "xxabx" with {'x'}, start is 2 and the backward scan from 4 returns 3, so end is
            // 4 and the result is "ab".
            if ((mode & eTrimMode.FromEnd) == eTrimMode.FromEnd)
                end = FindNotInTable(m_len - 1, start, -1, trimChars) + 1;

            int length = end - start;
            if (length == m_len)
                return this;

            return SubstringInternal(start, length);
        }

        // Removes a set of characters from the end of this string.
        public string TrimEnd(params char[] trimChars)
        {
            return TrimInternal(trimChars, eTrimMode.FromEnd);
        }

        // Removes a set of characters from the beginning of this string.
        public string TrimStart(params char[] trimChars)
        {
            return TrimInternal(trimChars, eTrimMode.FromBegin);
        }

        /// <summary>
        /// Works like FindNotWhiteSpace, but a char is skipped only if a linear scan finds it in
        /// table. On a backward walk target is decremented first, so a caller that passes start
        /// gets a scan that tests start itself and stops there.
        /// </summary>
        private unsafe int FindNotInTable(int pos, int target, int change, char[] table)
        {
            char* current = begin();
            if (change == -1)
            {
                current += pos;
                target--;
            }
            while (pos != target)
            {
                int i = 0;
                for (; i < table.Length; i++)
                {
                    if (*current == table[i])
                    {
                        break;
                    }
                }
                // i reaching table.Length means the char matched no entry in table.
                if (i == table.Length)
                {
                    return pos;
                }
                pos += change;
                current += change;
            }
            return pos;
        }

        public unsafe string Replace(string oldValue, string newValue)
        {
            if (oldValue == null)
                throw new ArgumentNullException();

            if (oldValue.m_len == 0)
                throw new ArgumentException();

            if (newValue == null)
                newValue = Empty;

            var positions = new List<int>();
            // The first pass collects the match positions from left to right. pos advances by
            // oldValue's length after each match, so matches never overlap: "aaaa" searched for
            // "aa" gives 0 and 2.
            for (int pos = 0; pos < m_len; pos += oldValue.m_len)
            {
                pos = IndexOf(oldValue, pos);
                if (pos == -1)
                {
                    break;
                }
                positions.Add(pos);
            }

            int matchCount = positions.Count;
            if (matchCount == 0)
                return this;

            // Each match changes the length by newValue.Length - oldValue.Length. Replacing "-"
            // with "+=" in "a-b-c" gives 5 - 2 + 4 = 7.
            int resultLength = m_len - matchCount * oldValue.m_len + matchCount * newValue.m_len;
            if ((uint)resultLength > MaxLength)
                throwArgumentOutOfRangeException();

            string result = GCInternal.Newstr((uint)resultLength);
            char* dest = result.begin();
            char* src = begin();
            char* newChars = newValue.begin();
            // The text before the first match is copied first. Each round then writes newValue,
            // followed by the unchanged text up to the next match, or after the last match up to
            // the end. For "a-b-c" that writes "a", "+=", "b", "+=", "c".
            GCInternal.memcpy((void*)dest, (void*)src, (uint)(positions[0] * 2));
            int offset = positions[0];
            for (int i = 0; i < matchCount; i++)
            {
                int matchIndex = positions[i];
                GCInternal.memcpy((void*)(dest + offset), (void*)newChars, newValue.m_len * 2u);
                offset += newValue.m_len;
                int unchangedCount;
                if (i == matchCount - 1)
                {
                    unchangedCount = m_len - oldValue.m_len - matchIndex;
                }
                else
                {
                    unchangedCount = positions[i + 1] - oldValue.m_len - matchIndex;
                }
                GCInternal.memcpy((void*)(dest + offset), (void*)(src + matchIndex + oldValue.m_len), (uint)(unchangedCount * 2));
                offset += unchangedCount;
            }
            return result;
        }

        public unsafe string Replace(char oldChar, char newChar)
        {
            // Always allocates a new string, even when oldChar never occurs.
            string result = GCInternal.Newstr(m_len);
            char* src = begin();
            char* dest = result.begin();
            for (int i = 0; i < m_len; i++)
            {
                if (src[i] == oldChar)
                {
                    dest[i] = newChar;
                }
                else
                {
                    dest[i] = src[i];
                }
            }
            return result;
        }

        public string Remove(int startIndex)
        {
            return Remove(startIndex, Length - startIndex);
        }

        /// <summary>
        /// Copies the text before startIndex and the text after startIndex + count, and a count of
        /// 0 returns this instance. The test startIndex &gt; Length - count keeps the removed range
        /// inside the string. "abcdef".Remove(1, 2) copies "a" and then "def", giving "adef".
        /// </summary>
        public unsafe string Remove(int startIndex, int count)
        {
            if (count < 0 || startIndex < 0)
                throw new ArgumentOutOfRangeException();

            if (startIndex > m_len - count)
                throw new ArgumentOutOfRangeException();

            if (count == 0)
                return this;

            int newLength = m_len - count;
            string result = GCInternal.Newstr((uint)newLength);
            char* dest = result.begin();
            char* src = begin();
            if (startIndex > 0)
            {
                GCInternal.memcpy((void*)dest, (void*)src, (uint)(startIndex * 2));
            }
            if (startIndex + count < m_len)
            {
                GCInternal.memcpy((void*)(dest + startIndex), (void*)(src + startIndex + count), (uint)((m_len - count - startIndex) * 2));
            }
            return result;
        }

        public static string Format(string format, object arg0)
        {
            // These overloads pack the arguments into an array and pass CurrentCulture as the
            // provider.
            return Format(CultureInfo.CurrentCulture, format, new object[] { arg0 });
        }

        public static string Format(string format, params object[] args)
        {
            return Format(CultureInfo.CurrentCulture, format, args);
        }

        public static string Format(string format, object arg0, object arg1, object arg2)
        {
            return Format(CultureInfo.CurrentCulture, format, new object[] { arg0, arg1, arg2 });
        }

        public static string Format(string format, object arg0, object arg1)
        {
            return Format(CultureInfo.CurrentCulture, format, new object[] { arg0, arg1 });
        }

        public static string Format(IFormatProvider provider, string format, object arg0)
        {
            return Format(provider, format, new object[] { arg0 });
        }

        /// <summary>
        /// Copies the literal text up to each '{' that is not doubled, passes the text between it
        /// and the next such '}' to HandleFormat, and appends the result. A '{' with no closing '}'
        /// throws FormatException. Tracing "x={0}!" with 5: "x=" is appended, "0" formats to "5"
        /// and "!" follows, giving "x=5!".
        /// </summary>
        public static string Format(IFormatProvider provider, string format, params object[] args)
        {
            StringBuilder builder = new StringBuilder(format.Length * 2);
            if (format == null || args == null)
            {
                throw new ArgumentNullException();
            }
            int textStart = 0;
            int openIndex = GetFormatDelimiter(format, '{', 0);
            while (openIndex >= 0)
            {
                builder.Append(format.Substring(textStart, openIndex - textStart));
                int closeIndex = GetFormatDelimiter(format, '}', openIndex + 1);
                if (closeIndex >= 0)
                {
                    string formatted = HandleFormat(provider, format.Substring(openIndex + 1, closeIndex - openIndex - 1), args);
                    builder.Append(formatted);
                    textStart = closeIndex + 1;
                    openIndex = GetFormatDelimiter(format, '{', openIndex + 1);
                }
                else
                {
                    throw new FormatException();
                }
            }
            builder.Append(format.Substring(textStart));
            return builder.ToStringFinal();
        }

        /// <summary>
        /// The range tests subtract instead of add, so none of them can overflow. The copy is one
        /// memcpy into the pinned destination array.
        /// </summary>
        public unsafe void CopyTo(int sourceIndex, char[] destination, int destinationIndex, int count)
        {
            if (destination == null)
                throw new ArgumentNullException();
            if (count < 0)
                throw new ArgumentOutOfRangeException();
            if (sourceIndex < 0)
                throw new ArgumentOutOfRangeException();
            if (count > Length - sourceIndex)
                throw new ArgumentOutOfRangeException();
            if (destinationIndex > destination.Length - count || destinationIndex < 0)
                throw new ArgumentOutOfRangeException();

            fixed (char* dest = destination)
            {
                char* src = begin();
                GCInternal.memcpy((void*)(dest + destinationIndex), (void*)(src + sourceIndex), (uint)(count * 2));
            }
        }

        public string PadRight(int totalWidth)
        {
            return PadRight(totalWidth, ' ');
        }

        /// <summary>
        /// A negative width fails the unsigned MaxLength test. A width no larger than Length
        /// returns this instance; otherwise the text is copied and the tail is filled with
        /// paddingChar.
        /// </summary>
        public unsafe string PadRight(int totalWidth, char paddingChar)
        {
            if ((uint)totalWidth > MaxLength)
                throw new ArgumentOutOfRangeException();

            if (totalWidth <= m_len)
                return this;

            string result = GCInternal.Newstr((uint)totalWidth);
            char* dest = result.begin();
            char* src = begin();
            GCInternal.memcpy((void*)dest, (void*)src, m_len * 2u);
            for (int i = m_len; i < totalWidth; i++)
            {
                dest[i] = paddingChar;
            }
            return result;
        }

        public string PadLeft(int totalWidth)
        {
            return PadLeft(totalWidth, ' ');
        }

        /// <summary>
        /// The padding is written first, then the text: "7" padded to width 3 with '0' writes
        /// padCount = 2 fill chars and gives "007".
        /// </summary>
        public unsafe string PadLeft(int totalWidth, char paddingChar)
        {
            if ((uint)totalWidth > MaxLength)
                throw new ArgumentOutOfRangeException();

            if (totalWidth <= m_len)
                return this;

            string result = GCInternal.Newstr((uint)totalWidth);
            char* dest = result.begin();
            char* src = begin();
            int padCount = totalWidth - m_len;
            for (int i = 0; i < padCount; i++)
            {
                dest[i] = paddingChar;
            }
            GCInternal.memcpy((void*)(dest + padCount), (void*)src, m_len * 2u);
            return result;
        }

        /// <summary>
        /// The first overload searches the whole string from its last char. The second covers
        /// startIndex + 1 chars, from startIndex down to 0.
        /// </summary>
        public int LastIndexOfAny(char[] anyOf) => LastIndexOfAny(anyOf, m_len - 1, (int)m_len);

        public int LastIndexOfAny(char[] anyOf, int startIndex) => LastIndexOfAny(anyOf, startIndex, startIndex + 1);

        /// <summary>
        /// Walks from startIndex down to startIndex - count + 1 and returns the first position
        /// whose char is in anyOf, so the rightmost match in the window wins. The startIndex -
        /// count + 1 &lt; 0 test keeps the window at index 0 or above.
        /// </summary>
        public unsafe int LastIndexOfAny(char[] anyOf, int startIndex, int count)
        {
            if (anyOf == null)
                throw new ArgumentNullException();

            if (count < 0 || startIndex < 0)
                throw new ArgumentOutOfRangeException();

            if (startIndex - count + 1 < 0)
                throw new ArgumentOutOfRangeException();

            char* source = begin();
            int anyOfLength = anyOf.Length;
            for (int i = startIndex - count, pindex = startIndex; pindex > i; pindex--)
            {
                char currentChar = source[pindex];
                for (int j = 0; j < anyOfLength; j++)
                {
                    if (currentChar == anyOf[j])
                        return pindex;
                }
            }
            return -1;
        }

        /// <summary>
        /// An empty value returns this instance. Otherwise the new string is the text before
        /// startIndex, then value, then the rest; a startIndex equal to Length appends value at the
        /// end.
        /// </summary>
        public unsafe string Insert(int startIndex, string value)
        {
            if (value == null)
                throw new ArgumentNullException();
            if (startIndex < 0)
                throw new ArgumentOutOfRangeException();
            if (startIndex > m_len)
                throw new ArgumentOutOfRangeException();

            if (IsNullOrEmpty(value))
                return this;

            int valueLength = value.Length;
            int newLength = m_len + valueLength;
            if (newLength > MaxLength)
                throw new ArgumentOutOfRangeException();

            string result = GCInternal.Newstr((uint)newLength);
            char* dest = result.begin();
            char* src = begin();
            char* valueChars = value.begin();
            if (startIndex > 0)
            {
                GCInternal.memcpy((void*)dest, (void*)src, (uint)(startIndex * 2));
            }
            GCInternal.memcpy((void*)(dest + startIndex), (void*)valueChars, (uint)(valueLength * 2));
            if (startIndex < m_len)
            {
                GCInternal.memcpy((void*)(dest + startIndex + valueLength), (void*)(src + startIndex), (uint)((m_len - startIndex) * 2));
            }
            return result;
        }

        /// <summary>
        /// Computes hash * 31 + c for each char, written as (hash &lt;&lt; 5) - hash; in the
        /// default unchecked context any overflow wraps. For "ab", hash is 97 after 'a' and 97 * 31
        /// + 98 = 3105 after 'b'. Strings that MemoryCompare finds equal therefore always get equal
        /// hashes.
        /// </summary>
        public override unsafe int GetHashCode()
        {
            int hash = 0;
            fixed (ushort* lengthPtr = &m_len)
            {
                char* current = (char*)(lengthPtr + 1);
                for (char* end = current + m_len; current < end; current++)
                {
                    hash = (hash << 5) - hash + *current;
                }
            }
            return hash;
        }

        /// <summary>
        /// Uses the same recurrence over char.ToUpper of each char, so "ab" and "AB" both give 65 *
        /// 31 + 66 = 2081.
        /// </summary>
        internal unsafe int GetCaseInsensitiveHashCode()
        {
            int hash = 0;
            fixed (ushort* lengthPtr = &m_len)
            {
                char* current = (char*)(lengthPtr + 1);
                for (char* end = current + m_len; current < end; current++)
                {
                    hash = (hash << 5) - hash + char.ToUpper(*current);
                }
            }
            return hash;
        }

        public TypeCode GetTypeCode() => TypeCode.String;

        public CharEnumerator GetEnumerator() => new CharEnumerator(this);

        /// <summary>
        /// Forwards to the object overload of CompareTo.
        /// </summary>
        public int CompareTo(string strB) => CompareTo((object)strB);

        //
        //  IConvertible
        //

        TypeCode IConvertible.GetTypeCode() => TypeCode.String;

        byte IConvertible.ToByte(IFormatProvider provider) => Convert.ToByte(this, provider);

        /// <summary>
        /// Returns only the first char. An empty string throws IndexOutOfRangeException from the
        /// indexer.
        /// </summary>
        char IConvertible.ToChar(IFormatProvider provider) => this[0];

        DateTime IConvertible.ToDateTime(IFormatProvider provider) => DateTime.Parse(this);

        double IConvertible.ToDouble(IFormatProvider provider) => Convert.ToDouble(this, provider);

        short IConvertible.ToInt16(IFormatProvider provider) => Convert.ToInt16(this, provider);

        int IConvertible.ToInt32(IFormatProvider provider) => Convert.ToInt32(this, provider);

        long IConvertible.ToInt64(IFormatProvider provider) => Convert.ToInt64(this, provider);

        sbyte IConvertible.ToSByte(IFormatProvider provider) => Convert.ToSByte(this, provider);

        float IConvertible.ToSingle(IFormatProvider provider) => Convert.ToSingle(this, provider);

        string IConvertible.ToString(IFormatProvider provider) => this;

        ushort IConvertible.ToUInt16(IFormatProvider provider) => Convert.ToUInt16(this, provider);

        uint IConvertible.ToUInt32(IFormatProvider provider) => Convert.ToUInt32(this, provider);

        ulong IConvertible.ToUInt64(IFormatProvider provider) => Convert.ToUInt64(this, provider);

        /// <summary>
        /// Returns a new instance with the same chars, made through Copy.
        /// </summary>
        public object Clone() => Copy(this);

        IEnumerator<char> IEnumerable<char>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Both helpers always throw. A caller that must return a value still writes a return after
        /// the call.
        /// </summary>
        private static void throwArgumentOutOfRangeException()
        {
            throw new ArgumentOutOfRangeException();
        }

        private static void throwIndexOutOfRangeException()
        {
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Copies length bytes into an array one byte longer. The extra byte is still zero from
        /// allocation, so a zero byte follows the data. SetLengthInternal is then called with
        /// length, the number of bytes copied.
        /// </summary>
        internal static unsafe byte[] GetBytes(byte* src, int length)
        {
            byte[] dst = new byte[length + 1];
            fixed (byte* pDst = dst)
            {
                GCInternal.memcpy((void*)pDst, (void*)src, (uint)length);
            }
            ((Array)dst).SetLengthInternal(length);
            return dst;
        }

        /// <summary>
        /// Builds "first.second" from two byte buffers. With an encoding, each part is measured
        /// with GetCharCount and decoded with GetChars; without one, the byte counts serve as char
        /// counts and charinit fills the chars. The +1 in sum is for the dot: parts of 3 and 4
        /// chars give 8, with the dot at index 3.
        /// </summary>
        internal static unsafe string ConcatDotted(byte* src1, int length1, byte* src2, int length2, Encoding encoding)
        {
            int numChars1 = length1;
            int numChars2 = length2;

            if (encoding != null)
            {
                numChars1 = encoding.GetCharCount(src1, length1);
                numChars2 = encoding.GetCharCount(src2, length2);
            }

            uint sum = (uint)(numChars1 + numChars2 + 1);
            if (sum > MaxLength)
            {
                AppDomain.ThrowArgumentOutOfRangeException();
            }
            string strDst = GCInternal.Newstr(sum);
            char* pDst = strDst.begin();
            if (encoding != null)
            {
                encoding.GetChars(src1, length1, pDst, numChars1);
                pDst += numChars1;
                *pDst++ = '.';
                encoding.GetChars(src2, length2, pDst, numChars2);
            }
            else
            {
                GCInternal.charinit(pDst, (sbyte*)src1, length1);
                pDst += length1;
                *pDst++ = '.';
                GCInternal.charinit(pDst, (sbyte*)src2, length2);
            }
            return strDst;
        }

        // Copies a source String to a destination String.
        internal static unsafe void CharCopy(string destination, int destinationIndex, string source, int sourceIndex, int count)
        {
            char* pDest = destination.begin() + destinationIndex;
            char* pSrc = source.begin() + sourceIndex;
            uint byteCount = (uint)(count * 2);
            // When source and destination are the same instance, the two ranges may overlap, so
            // memmove is used; separate strings use memcpy.
            if ((object)destination == (object)source)
            {
                GCInternal.memmove((void*)pDest, (void*)pSrc, byteCount);
                return;
            }
            GCInternal.memcpy((void*)pDest, (void*)pSrc, byteCount);
        }

        internal static unsafe void CharCopy(string destination, int destinationIndex, char[] source, int sourceIndex, int count)
        {
            char* pDest = destination.begin() + destinationIndex;
            fixed (char* pSrc = source)
            {
                GCInternal.memcpy((void*)pDest, (void*)(pSrc + sourceIndex), (uint)(count * 2));
            }
        }

        /// <summary>
        /// Writes directly into this string's buffer, changing it in place. index must be below
        /// Length.
        /// </summary>
        internal unsafe void InternalSetChar(int index, char value)
        {
            char* dst = begin();
            dst[index] = value;
        }

        /// <summary>
        /// Can only shrink the string. The chars from newLength up to the old length are zeroed
        /// before m_len is lowered, and m_cap is left as it is. Going from 10 to 4 clears 6 chars,
        /// which is 12 bytes.
        /// </summary>
        internal unsafe void InternalSetLength(int newLength)
        {
            if (newLength > m_len)
                throw new ArgumentOutOfRangeException();

            char* fill = begin() + newLength;
            uint byteCount = (uint)((m_len - newLength) * 2);
            GCInternal.memset((void*)fill, 0, byteCount);
            m_len = (ushort)newLength;
        }

        /// <summary>
        /// Both overloads use memmove, which handles overlapping ranges in either direction.
        /// </summary>
        internal static unsafe void CharCopyReverse(string target, int targetIndex, string source, int sourceIndex, int count)
        {
            CharCopyReverse(target.begin() + targetIndex, source.begin() + sourceIndex, count);
        }

        internal static unsafe void CharCopyReverse(char* dest, char* src, int count)
        {
            GCInternal.memmove((void*)dest, (void*)src, (uint)(count * 2));
        }

        /// <summary>
        /// Keeps only the low byte of each char, so a char above 255 loses its high byte. One zero
        /// byte is stored after the data, and SetLengthInternal receives the char count.
        /// </summary>
        internal unsafe byte[] ToAnsi()
        {
            int length = Length;
            byte[] bytes = new byte[length + 1];
            char* src = begin();
            for (int i = 0; i < length; i++)
            {
                int ch = *src++;
                bytes[i] = (byte)ch;
            }
            bytes[length] = 0;
            ((Array)bytes).SetLengthInternal(length);
            return bytes;
        }

        /// <summary>
        /// Returns true when every char is 127 or below; an empty string returns true.
        /// </summary>
        internal unsafe bool IsAnsi()
        {
            int length = Length;
            char* src = begin();
            for (int i = 0; i < length; i++)
            {
                int ch = *src++;
                if (ch > 127)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first delimiter at or after iStartPos that is not directly followed by a
        /// second copy of itself; a doubled pair is skipped with a step of 2. In "a{{b{0}",
        /// searching for '{' skips the pair at 1 and returns 4. A delimiter in the last position is
        /// returned as it is, and -1 means none was found.
        /// </summary>
        private static int GetFormatDelimiter(string format, char cDelimiter, int iStartPos)
        {
            int index = format.IndexOf(cDelimiter, iStartPos);
            for (; index >= 0 && index < format.Length - 1; index = format.IndexOf(cDelimiter, index + 2))
            {
                if (format[index + 1] != cDelimiter)
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Splits a placeholder body of the form index, optional ",align" and optional ":format".
        /// For "0,5:X2", the index is 0, align is "5" and format is "X2". Without a colon the
        /// format is "G", and without a comma align is null. Exceptions from int.Parse are not
        /// caught here.
        /// </summary>
        internal static void ParsePlaceholder(string strFormatItem, out int iIndex, out string strAlign, out string strFormat)
        {
            int commaIndex = strFormatItem.IndexOf(',');
            int colonIndex = strFormatItem.IndexOf(':');
            if (commaIndex >= 0 && colonIndex >= 0)
            {
                if (commaIndex < colonIndex)
                {
                    iIndex = int.Parse(strFormatItem.Substring(0, commaIndex), CultureInfo.InvariantCulture);
                    strAlign = strFormatItem.Substring(commaIndex + 1, colonIndex - commaIndex - 1);
                    strFormat = strFormatItem.Substring(colonIndex + 1);
                    return;
                }
                iIndex = int.Parse(strFormatItem.Substring(0, colonIndex), CultureInfo.InvariantCulture);
                strFormat = strFormatItem.Substring(colonIndex + 1, commaIndex - colonIndex);
                strAlign = strFormatItem.Substring(commaIndex + 1);
                return;
            }
            if (colonIndex >= 0)
            {
                iIndex = int.Parse(strFormatItem.Substring(0, colonIndex), CultureInfo.InvariantCulture);
                strAlign = null;
                strFormat = strFormatItem.Substring(colonIndex + 1);
                return;
            }
            if (commaIndex >= 0)
            {
                iIndex = int.Parse(strFormatItem.Substring(0, commaIndex), CultureInfo.InvariantCulture);
                strFormat = "G";
                strAlign = strFormatItem.Substring(commaIndex + 1);
                return;
            }
            iIndex = int.Parse(strFormatItem, CultureInfo.InvariantCulture);
            strAlign = null;
            strFormat = "G";
        }

        /// <summary>
        /// An empty body, or an index outside args, throws FormatException. Any exception from
        /// ParsePlaceholder is rethrown as a FormatException with the original as its inner
        /// exception. A null argument produces Empty, with no alignment applied.
        /// </summary>
        private static string HandleFormat(IFormatProvider provider, string strFormatItem, object[] args)
        {
            string result;
            if (strFormatItem == null || strFormatItem.Length == 0)
            {
                throw new FormatException();
            }
            int index;
            string format;
            string align;
            try
            {
                ParsePlaceholder(strFormatItem, out index, out align, out format);
            }
            catch (Exception e)
            {
                throw new FormatException(e.Message, e);
            }
            if (index >= 0 && index < args.Length)
            {
                if (args[index] == null)
                {
                    result = Empty;
                }
                else
                {
                    // A provider that is an ICustomFormatter is used first, then the argument's
                    // own IFormattable.ToString, then plain ToString.
                    ICustomFormatter customFormatter = provider as ICustomFormatter;
                    if (customFormatter != null)
                    {
                        result = customFormatter.Format(format, args[index], provider);
                    }
                    else
                    {
                        IFormattable formattable = args[index] as IFormattable;
                        if (formattable != null)
                        {
                            result = formattable.ToString(format, provider);
                        }
                        else
                        {
                            result = args[index].ToString();
                        }
                    }
                    // A positive width right-aligns by padding on the left, and a negative width
                    // left-aligns by padding on the right: width 4 turns "7" into "   7", and
                    // width -4 gives "7   ". A result already at least that wide is left
                    // unchanged.
                    if (align != null)
                    {
                        int width = int.Parse(align, CultureInfo.InvariantCulture);
                        if (width >= 0)
                        {
                            if (width > result.Length)
                            {
                                result = result.PadLeft(width, ' ');
                            }
                        }
                        else
                        {
                            width = -width;
                            if (width > result.Length)
                            {
                                result = result.PadRight(width, ' ');
                            }
                        }
                    }
                }
            }
            else
            {
                throw new FormatException();
            }
            return result;
        }

        /// <summary>
        /// Bit flags, tested with masks. Both is FromBegin | FromEnd, that is 1 | 16 = 17.
        /// </summary>
        private enum eTrimMode : byte
        {
            None = 0,
            FromBegin = 1,
            FromEnd = 16,
            Both = 17,
        }
    }
}
