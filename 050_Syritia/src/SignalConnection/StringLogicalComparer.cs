/*
 * Orders strings naturally, in the manner of Explorer file names: runs of digits compare by
 * numeric value, letters compare case-insensitively, and other characters compare by ordinal code.
 * Compare walks both strings in step, one character or one digit run at a time, and returns at the
 * first difference. When both sides are at a digit, it hands off to CompareNum. CompareNum uses
 * ScanNumEnd to find the end of each run and its first non-zero digit, then moves the caller's
 * positions onto the last digit of each run.
 */
using System;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Compares strings in respect to their contents. If strings contain
    /// alpha-betical and numeric characters. The strings are compared
    /// similar to the Windows Explorer file compare.
    /// </summary>
    public static class StringLogicalComparer 
    {
        /// <summary>
        /// Performs a Windows Explorer like file name compare.
        /// </summary>
        /// <param name="s1">The string to compare.</param>
        /// <param name="s2">The string to compare against.</param>
        /// <returns>
        /// A negative value if s1 sorts before s2, zero if both are equal
        /// (excluding case consideration), a positive value otherwise.
        /// </returns>
        public static int Compare(string s1, string s2) 
        {
            // Null sorts before any string, and an empty string sorts before any non-empty one.
            if (s1 == null && s2 == null) 
            {
                return 0;
            }

            if (s1 == null)
            {
                return -1;
            }

            if (s2 == null)
            {
                return 1;
            }

            if( s1.Equals(string.Empty) && s2.Equals( string.Empty ) )
            {
                return 0;
            }

            if( s1.Equals(string.Empty) )
            {
                return -1;
            }

            if( s2.Equals(string.Empty) )
            {
                return 1;
            }

            // A string starting with a letter or digit sorts after one starting with any other
            // character, so "_x" comes before "a".
            bool s1IsLetterDigit = Char.IsLetterOrDigit(s1, 0);
            bool s2IsLetterDigit = Char.IsLetterOrDigit(s2, 0);

            if (s1IsLetterDigit && !s2IsLetterDigit)
            {
                return 1;
            }

            if (!s1IsLetterDigit & s2IsLetterDigit)
            {
                return -1;
            }

            // The two positions move together except inside digit runs, where CompareNum advances
            // each to the end of its own run, so "007a" and "7a" stay aligned after the number.
            int position1 = 0;
            int position2 = 0;
            
            do
            {
                bool isDigit1 = Char.IsDigit(s1, position1);
                bool isDigit2 = Char.IsDigit(s2, position2);
                int result;

                if (!isDigit1 && !isDigit2)
                {
                    bool isLetter1 = Char.IsLetter(s1, position1);
                    bool isLetter2 = Char.IsLetter(s2, position2);
                    
                    // Two letters compare ignoring case, so "B" against "a" is positive. Two
                    // non-letters compare by ordinal code. A letter against a non-letter puts the
                    // non-letter first.
                    if (isLetter1 && isLetter2 || !isLetter1 && !isLetter2)
                    {
                        if (isLetter1 && isLetter2)
                        {
                            result = Char.ToLower(s1[position1]).CompareTo(Char.ToLower(s2[position2]));
                        }
                        else
                        {
                            result = s1[position1].CompareTo(s2[position2]);
                        }

                        if (result != 0)
                        {
                            return result;
                        }
                    }
                    else
                    {
                        if (!isLetter1 && isLetter2)
                        {
                            return -1;
                        }
                        else if (isLetter1 && !isLetter2)
                        {
                            return 1;
                        }
                    }
                }
                else if (isDigit1 && isDigit2)
                {
                    result = CompareNum(s1, ref position1, s2, ref position2);

                    if (result != 0)
                    {
                        return result;
                    }
                }
                else if (isDigit1)
                {
                    // A digit against a non-digit puts the digit first, so "a1" sorts before "ab".
                    return -1;
                }
                else if (isDigit2)
                {
                    return 1;
                }

                // This step also moves past a whole digit run, since CompareNum left each position
                // on the last digit of its run.
                position1++;
                position2++;

                // If one string runs out while everything so far matched, the shorter one sorts
                // first: "abc" before "abcd". Strings that differ only in letter case give 0.
                if ((position1 >= s1.Length) && (position2 >= s2.Length))
                {
                    return 0;
                }
                else if (position1 >= s1.Length)
                {
                    return -1;
                }
            }
            while(position2 < s2.Length);

            // Reached only when s2 is used up but s1 still has characters.
            return 1;
        }
        
        /// <summary>
        /// Compares digit runs by value without parsing them, so runs of any length work with no
        /// numeric overflow.
        /// </summary>
        private static int CompareNum(string s1, ref int i1, string s2, 
            ref int i2)
        {
            int nzStart1 = i1;
            int nzStart2 = i2;
            int end1 = i1;
            int end2 = i2;

            ScanNumEnd(s1, i1, ref end1, ref nzStart1);
            ScanNumEnd(s2, i2, ref end2, ref nzStart2);

            int start1 = i1;   
            i1 = end1 - 1;
            int start2 = i2;    
            i2 = end2 - 1;

            int nzLength1 = end1 - nzStart1;
            int nzLength2 = end2 - nzStart2;

            // After leading zeros are skipped, the run with fewer significant digits is the
            // smaller number: "9" (length 1) against "10" (length 2) gives -1.
            if (nzLength1 < nzLength2)
            {
                return -1;
            } 
            else if (nzLength1 > nzLength2)
            {
                return 1;
            }

            int result;
            int pos1 = nzStart1;
            int pos2 = nzStart2;

            // Both runs have the same significant length here, so pos2 stays inside s2's run. For
            // all-zero runs, pos1 already starts past i1 and the loop is skipped.
            while (pos1 <= i1)
            {
                result = s1[pos1].CompareTo(s2[pos2]);

                if (result != 0)
                {
                    return result;
                }
                pos1++;
                pos2++;
            }
            
            // When the values are equal, the run with more leading zeros sorts first: "007"
            // against "07" has full lengths 3 and 2 and gives -1.
            int fullLength1 = end1 - start1;
            int fullLength2 = end2 - start2;

            if (fullLength1 == fullLength2)
            {
                return 0;
            } 
            else if (fullLength1 > fullLength2)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Sets end to one past the last digit of the run, and nzStart to its first non-zero digit.
        /// For an all-zero run such as "000", nzStart equals end, so the significant length is 0.
        /// </summary>
        private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
        {
            nzStart = start;
            end = start;
          
            bool countZeros = true;
          
            while (Char.IsDigit(s, end))
            {
                if (countZeros && s[end].Equals('0'))
                {
                    nzStart++;
                }
                else
                {
                    countZeros = false;
                }
                end++;
                
                // Stopping at the end of the string keeps Char.IsDigit from reading past the last
                // character.
                if (end >= s.Length)
                {
                    break;
                }
            }

        }
   
    }
}
