/*
 * Implements a fixed-capacity string held in a char buffer, with a separate current length marking
 * how much of that buffer is the value. Static helpers take IecString or .NET string operands and
 * write results into a caller-supplied destination IecString, treating each IecString operand's
 * value as its first current-length characters. Most return a short status: a non-negative length
 * or index on success, and a negative code when a start, span or capacity check fails, in which
 * case the destination is left as it was. Comparisons and searches work on raw char codes.
 */
namespace System.Iec61131Lib
{
  public class IecString
  {
    /// <summary>
    /// Capacity fixed at construction and equal to the buffer length; writers compare against it
    /// before storing characters.
    /// </summary>
    private short m_maxLength;
    /// <summary>
    /// Number of leading buffer characters that form the value; Compare, Concat, Substring and the
    /// other helpers read no further than this.
    /// </summary>
    private short m_currentLength;
    /// <summary>
    /// Slots past m_currentLength may hold '\0' padding from Content or characters left behind by
    /// earlier helper calls.
    /// </summary>
    private char[] m_iecString;

    /// <summary>
    /// Starts empty with capacity MAXLENGTH, which is 80 unless that static field has been changed
    /// first.
    /// </summary>
    public IecString()
    {
      m_maxLength = MAXLENGTH;								
      m_iecString = new char[m_maxLength];					
    }
    /// <summary>
    /// Buffer size follows maxLength; a negative value makes the array allocation throw, and zero
    /// gives a value that can only stay empty.
    /// </summary>
    public IecString(short maxLength)
    {
      m_maxLength = maxLength;								
      m_iecString = new char[m_maxLength];					
    }

    /// <summary>
    /// Adopts the caller's array itself as the buffer, so writes through this instance show up in
    /// that array and the other way round. The current length starts at 0, so characters already in
    /// data are not part of the value until Content or a helper sets a length.
    /// </summary>
    public IecString(char[] data)
    {
      m_maxLength = (short)data.Length;
      m_iecString = data;
    }



    /// <summary>
    /// The setter copies at most m_maxLength characters and pads the rest with '\0', e.g. capacity
    /// 5 and {'A','B'} store A,B,\0,\0,\0 with length 2, while seven characters A to G store ABCDE
    /// with length 5 and the tail dropped.
    /// </summary>
    public char[] Content
    {
      set
      {
        // The short cast can wrap for arrays above 32767 elements, but the next test compares the
        // int length, so such input still clamps to m_maxLength.
        m_currentLength = (short)value.Length;	
        if (value.Length > m_maxLength)	
          m_currentLength = m_maxLength;			

        // The loop covers the whole capacity, not just the new value, so leftovers from a longer
        // earlier value are cleared to '\0'.
        for(short i=0;i<m_maxLength;i++)
        {
          if (i < m_currentLength)
          {
            m_iecString[i] = value[i];
          }
          else
          {
            m_iecString[i] = '\0';						
          }
        }
      }
      // Returns the whole buffer, padding included, as the internal array itself rather than a
      // copy; use Length to know where the value ends.
      get
      {
        return m_iecString;
      }
    }

    /// <summary>
    /// Same clamp-and-pad as the Content setter but from a .NET string, e.g. capacity 3 and "HELLO"
    /// store HEL with length 3; Copy relies on it.
    /// </summary>
    public void set_Content(string iecString)
    {
      m_currentLength = (short)iecString.Length;	
      if (iecString.Length > m_maxLength)	
        m_currentLength = m_maxLength;			

      for(short i=0;i<m_maxLength;i++)
      {
        if (i < m_currentLength)
        {
          m_iecString[i] = iecString[i];
        }
        else
        {
          m_iecString[i] = '\0';						
        }
      }
    }

    /// <summary>
    /// Copies each current value element by element, so each destination keeps its own capacity and
    /// truncates if smaller. The count is limited by both array lengths, so an oversized length
    /// never overruns either array.
    /// </summary>
    public static void Copy(IecString [] sourceArray, IecString [] destinationArray, int length)
    {
      // Example: 3 sources, 2 destinations and length 5 clamp to 2 copies; a negative length makes
      // the loop copy nothing.
      if (sourceArray.Length < length)
        length = sourceArray.Length;
      if (destinationArray.Length < length)
        length = destinationArray.Length;

      // Elements within the clamped count must be existing instances on both sides, since the loop
      // reads the source's fields and calls set_Content on the destination rather than creating
      // one.
      for (int i = 0; i<length; i++)
      {
        // Only the source's current value is copied, so the destination gets its current length.
        destinationArray[i].set_Content(new string(sourceArray[i].m_iecString, 0, sourceArray[i].m_currentLength));
      }

    }


    /// <summary>
    /// Ordinal three-way comparison returning -1, 0 or 1: the first differing char code inside the
    /// shorter value decides, and if none differs the shorter value is smaller. Example: "ABC" vs
    /// "ABD" stops at index 2 with -1; "AB" vs "ABC" matches the whole prefix and returns -1 by
    /// length.
    /// </summary>
    public static short Compare(IecString strA,IecString strB)
    {
      short arrayLength;
      short index;
      short result=0;

      if (strA.m_currentLength <= strB.m_currentLength)
        arrayLength = strA.m_currentLength;
      else
        arrayLength = strB.m_currentLength;

      for(index = 0; index < arrayLength; index++)
      {
        if (strA.m_iecString[index] < strB.m_iecString[index])
        {
          result = -1;
          break;
        }
        if (strA.m_iecString[index] > strB.m_iecString[index])
        {
          result = 1;
          break;
        }
      }

      // Reached only when the common prefix matched, so equal lengths mean equal values and 0
      // stays.
      if (result == 0)
      {
        if (strA.m_currentLength > strB.m_currentLength)
        {
          result = 1;
        }
        else
          if (strA.m_currentLength < strB.m_currentLength)
        {
          result = -1;

        }


      }
      return(result);
    }

    /// <summary>
    /// Same ordinal rule as the IecString overload, with the .NET string's Length standing in for
    /// m_currentLength.
    /// </summary>
    public static short Compare(IecString strA, string strB)
    {
      short arrayLength, index;
      short result=0;

      if (strA.m_currentLength <= strB.Length)
        arrayLength = strA.m_currentLength;
      else 
        arrayLength = (short)strB.Length;

      for(index = 0; index < arrayLength; index++)
      {
        if (strA.m_iecString[index] < strB[index])
        {
          result = -1;
          break;
        }
        if (strA.m_iecString[index] > strB[index])
        {
          result = 1;
          break;
        }
      }

      if (result == 0)
      {
        if (strA.m_currentLength > strB.Length)
        {
          result = 1;
        }
        else
          if (strA.m_currentLength < strB.Length)
        {
          result = -1;

        }

      }

      return(result);
    }

    /// <summary>
    /// Same ordinal rule with the .NET string as the left operand, so a negative result still means
    /// strA sorts first.
    /// </summary>
    public static short Compare(string strA, IecString strB)
    {
      short arrayLength, index;
      short result=0;

      if (strA.Length <= strB.m_currentLength)
        arrayLength = (short)strA.Length;
      else 
        arrayLength = strB.m_currentLength;

      for(index = 0; index < arrayLength; index++)
      {
        if (strA[index] < strB.m_iecString[index])
        {
          result = -1;
          break;
        }
        if (strA[index] > strB.m_iecString[index])
        {
          result = 1;
          break;
        }
      }

      if (result == 0)
      {
        if (strA.Length > strB.m_currentLength)
        {
          result = 1;
        }
        else
          if (strA.Length < strB.m_currentLength)
        {
          result = -1;

        }

      }

      return(result);

    }

    /// <summary>
    /// Same ordinal rule applied to two .NET strings, so it agrees with the IecString overloads for
    /// equal contents.
    /// </summary>
    public static short Compare(string strA,string strB)
    {
      short arrayLength, index;
      short result=0;

      if (strA.Length <= strB.Length)
        arrayLength = (short)strA.Length;
      else 
        arrayLength = (short)strB.Length;

      for(index = 0; index < arrayLength; index++)
      {
        if (strA[index] < strB[index])
        {
          result = -1;
          break;
        }
        if (strA[index] > strB[index])
        {
          result = 1;
          break;
        }
      }

      if (result == 0)
      {
        if (strA.Length > strB.Length)
        {
          result = 1;
        }
        else
          if (strA.Length < strB.Length)
        {
          result = -1;

        }

      }
      return(result);

    }

    /// <summary>
    /// Writes strA's value followed by strB's into strDest and returns 0, or returns -2 without
    /// touching strDest when the combined length exceeds its capacity. Example: "AB" + "CDE" into
    /// capacity 5 gives ABCDE with length 5; into capacity 4 it gives -2.
    /// </summary>
    public static short Concat(IecString strA, IecString strB, IecString strDest)
    {
      short result=-1, index, index2;

      if (strA.m_currentLength + strB.m_currentLength <= strDest.m_maxLength)
      {
        for(index = 0; index < strA.m_currentLength; index++)
        {
          strDest.m_iecString[index] = strA.m_iecString[index];
        }

        // index carries on from the end of strA's copy, so strB's characters land right after it
        // without a separate offset.
        for(index2 = 0; index2 < strB.m_currentLength; index2++)
        {
          strDest.m_iecString[index] = strB.m_iecString[index2];
          index++;
        }

        // Only the length is updated; buffer slots past the new end keep whatever they held
        // before, so read the value through its length.
        strDest.m_currentLength = (short) (strA.m_currentLength + strB.m_currentLength);
        result = 0;
      }
      else
        result = -2;

      return(result);
    }

    /// <summary>
    /// Same as the IecString overload with strA taken from a .NET string; -2 when the combined
    /// length exceeds strDest's capacity.
    /// </summary>
    public static short Concat(string strA, IecString strB, IecString strDest)
    {
      short result=-1, index, index2;

      if (strA.Length + strB.m_currentLength <= strDest.m_maxLength)
      {
        for(index = 0; index < strA.Length; index++)
        {
          strDest.m_iecString[index] = strA[index];
        }

        for(index2 = 0; index2 < strB.m_currentLength; index2++)
        {
          strDest.m_iecString[index] = strB.m_iecString[index2];
          index++;
        }

        strDest.m_currentLength = (short) (strA.Length + strB.m_currentLength);
        result = 0;
      }
      else
        result = -2;

      return(result);
    }

    /// <summary>
    /// Same as the IecString overload with strB taken from a .NET string; the check uses that
    /// string's Length.
    /// </summary>
    public static short Concat(IecString strA, string strB, IecString strDest)
    {
      short result=-1, index, index2;

      if (strA.m_currentLength + strB.Length <= strDest.m_maxLength)
      {
        for(index = 0; index < strA.m_currentLength; index++)
        {
          strDest.m_iecString[index] = strA.m_iecString[index];
        }

        for(index2 = 0; index2 < strB.Length; index2++)
        {
          strDest.m_iecString[index] = strB[index2];
          index++;
        }

        strDest.m_currentLength = (short) (strA.m_currentLength + strB.Length);
        result = 0;
      }
      else
        result = -2;								//out of range

      return(result);
    }

    /// <summary>
    /// Both operands are .NET strings; the same capacity check and -2 code apply.
    /// </summary>
    public static short Concat(string strA, string strB, IecString strDest)
    {
      short result=-1, index, index2;

      if (strA.Length + strB.Length <= strDest.m_maxLength)
      {
        for(index = 0; index < strA.Length; index++)
        {
          strDest.m_iecString[index] = strA[index];
        }

        for(index2 = 0; index2 < strB.Length; index2++)
        {
          strDest.m_iecString[index] = strB[index2];
          index++;
        }

        strDest.m_currentLength = (short)(strA.Length + strB.Length);
        result = 0;
      }
      else
        result = -2;								//out of range

      return(result);
    }


    /// <summary>
    /// Returns the current length, not the capacity; 0 for a value that has never been set.
    /// </summary>
    public static short Length(IecString strA)
    {
      return(strA.m_currentLength);			
    }

    public static short Length(string strA)
    {					
      return ((short)strA.Length);			
    }


    /// <summary>
    /// Returns the capacity fixed at construction, the bound the helpers check destination writes
    /// against.
    /// </summary>
    public static short MaxLength(IecString strA)
    {
      return(strA.m_maxLength);				
    }


    /// <summary>
    /// Copies Length characters of the source starting at StartIndex into strDest and returns the
    /// count copied. Checks run in order: -2 for a start outside 0..source length, -3 for a Length
    /// that is negative or exceeds the source length or strDest's capacity, -4 when StartIndex +
    /// Length passes the source end or strDest's capacity. Example: "HELLO", start 1, length 3
    /// gives ELL and returns 3.
    /// </summary>
    public static short Substring(IecString strSource, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2;

      if ((StartIndex <= strSource.m_currentLength)&&(StartIndex >= 0))
      {
        if ((Length <= strSource.m_currentLength)&&(Length <= strDest.m_maxLength)&&(Length >= 0))
        {
          // The end position itself is checked against strDest's capacity: capacity 5, source
          // "ABCDEFG", start 4, length 2 returns -4 even though only two characters would be
          // written.
          if ((StartIndex + Length <= strSource.m_currentLength)&&(StartIndex + Length <= strDest.m_maxLength))
          {
            index = StartIndex;
            index2 = 0;
            // After the checks the loop runs exactly Length times, so the returned count equals
            // Length, and Length 0 leaves strDest empty.
            while (index < (StartIndex + Length))
            {
              if ((strSource.m_currentLength == index)||(strDest.m_maxLength == index2))
                break;

              strDest.m_iecString[index2] = strSource.m_iecString[index];
              index++;
              index2++;
            }

            strDest.m_currentLength = index2;
            result = index2;
          }
          else
          {
            result = -4;
          }
        }
        else
        {
          result = -3;
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Same checks and codes as the IecString overload, reading the source from a .NET string.
    /// </summary>
    public static short Substring(string strSource, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2;

      if ((StartIndex <= strSource.Length)&&(StartIndex >= 0))
      {
        if ((Length <= strSource.Length)&&(Length <= strDest.m_maxLength)&&(Length >= 0))
        {
          if ((StartIndex + Length <= strSource.Length)&&(StartIndex + Length <= strDest.m_maxLength))
          {
            index = StartIndex;
            index2 = 0;
            while (index < (StartIndex + Length))
            {
              if ((strSource.Length == index)||(strDest.m_maxLength == index2))
                break;

              strDest.m_iecString[index2] = strSource[index];
              index++;
              index2++;
            }

            strDest.m_currentLength = index2;
            result = index2;
          }
          else
          {
            result = -4;
          }
        }
        else
        {
          result = -3;
        }
      }
      else
      {
        result = -2;					
      }

      return(result);
    }

    /// <summary>
    /// Builds strSource with strInsert placed before position StartIndex and returns the new
    /// length: -2 for a start outside 0..source length, -3 when the combined length exceeds
    /// strDest's capacity. Example: "ABEF" with "CD" at 2 gives ABCDEF, length 6; a StartIndex
    /// equal to the source length appends.
    /// </summary>
    public static short Insert(IecString strSource, IecString strInsert, IecString strDest, short StartIndex)
    {
      short result=-1, index, index2, index3;
      if ((StartIndex <= strSource.m_currentLength)&&(StartIndex >= 0))
      {
        if ((strSource.m_currentLength + strInsert.m_currentLength) <= strDest.m_maxLength)
        {
          index = 0;
          index3 = 0;
          while (index < StartIndex)
          {					
            strDest.m_iecString[index3] = strSource.m_iecString[index];
            index++;
            index3++;
          }

          index2 = 0;
          while(index2 < strInsert.m_currentLength)
          {
            strDest.m_iecString[index3] = strInsert.m_iecString[index2];
            index2++;
            index3++;
          }

          // index still points at StartIndex here, so the tail resumes at the first uncopied
          // source character.
          while (index < strSource.m_currentLength)
          {					
            strDest.m_iecString[index3] = strSource.m_iecString[index];
            index++;
            index3++;
          }

          strDest.m_currentLength = (short) (strSource.m_currentLength + strInsert.m_currentLength);
          result = strDest.m_currentLength;
        }
        else
        {
          result = -3;			
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Same three-phase copy as the IecString overload; index3 ends at prefix plus insert plus
    /// tail, which is the combined length.
    /// </summary>
    public static short Insert(string strSource, IecString strInsert, IecString strDest, short StartIndex)
    {
      short result=-1, index, index2, index3;
      if ((StartIndex <= strSource.Length)&&(StartIndex >= 0))
      {
        if ((strSource.Length + strInsert.m_currentLength) <= strDest.m_maxLength)
        {
          index = 0;
          index3 = 0;
          while (index < StartIndex)
          {					
            strDest.m_iecString[index3] = strSource[index];
            index++;
            index3++;
          }

          index2 = 0;
          while(index2 < strInsert.m_currentLength)
          {
            strDest.m_iecString[index3] = strInsert.m_iecString[index2];
            index2++;
            index3++;
          }
          while (index < strSource.Length)
          {					
            strDest.m_iecString[index3] = strSource[index];
            index++;
            index3++;
          }

          strDest.m_currentLength = index3;
          result = index3;
        }
        else
        {
          result = -3;			
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Same as the IecString overload with the inserted text from a .NET string.
    /// </summary>
    public static short Insert(IecString strSource, string strInsert, IecString strDest, short StartIndex)
    {
      short result=-1, index, index2, index3;
      if ((StartIndex <= strSource.m_currentLength)&&(StartIndex >= 0))
      {
        if ((strSource.m_currentLength + strInsert.Length) <= strDest.m_maxLength)
        {
          index = 0;
          index3 = 0;
          while (index < StartIndex)
          {					
            strDest.m_iecString[index3] = strSource.m_iecString[index];
            index++;
            index3++;
          }

          index2 = 0;
          while (index2 < strInsert.Length)
          {
            strDest.m_iecString[index3] = strInsert[index2];
            index2++;
            index3++;
          }

          while (index < strSource.m_currentLength)
          {					
            strDest.m_iecString[index3] = strSource.m_iecString[index];
            index++;
            index3++;
          }

          strDest.m_currentLength = index3;
          result = index3;
        }
        else
        {
          result = -3;			
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Both inputs are .NET strings; the same -2 and -3 checks guard strDest.
    /// </summary>
    public static short Insert(string strSource, string strInsert, IecString strDest, short StartIndex)
    {
      short result=-1, index, index2, index3;
      if ((StartIndex <= strSource.Length)&&(StartIndex >= 0))
      {
        if ((strSource.Length + strInsert.Length) <= strDest.m_maxLength)
        {
          index = 0;
          index3 = 0;
          while (index < StartIndex)
          {					
            strDest.m_iecString[index3] = strSource[index];
            index++;
            index3++;
          }

          index2 = 0;
          while (index2 < strInsert.Length)
          {
            strDest.m_iecString[index3] = strInsert[index2];
            index2++;
            index3++;
          }

          while (index < strSource.Length)
          {					
            strDest.m_iecString[index3] = strSource[index];
            index++;
            index3++;
          }

          strDest.m_currentLength = index3;
          result = index3;
        }
        else
        {
          result = -3;			
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Copies the source into strDest without the Length characters starting at StartIndex. Returns
    /// the resulting length, -2 for a bad start, or -3 for a bad Length or when the result exceeds
    /// strDest's capacity.
    /// </summary>
    public static short Remove(IecString strSource, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2;
      if ((StartIndex <= strSource.m_currentLength)&&(StartIndex >= 0))
      {
        // The result length is StartIndex plus whatever survives after the removed span, which
        // never exceeds the larger of StartIndex and source length minus Length, so bounding that
        // keeps writes inside strDest; Length itself must also fit its capacity. Example: "ABCDE",
        // start 4, length 3 keeps only ABCD, length 4, and Math.Max(4, 2) = 4 is what gets
        // checked.
        if ((Length <= strSource.m_currentLength)&&(Length <= strDest.m_maxLength)&&(Length >= 0)&&(Math.Max(StartIndex, strSource.m_currentLength - Length) <= strDest.m_maxLength))
        {

          index = 0;
          index2 = 0;

          while (index < StartIndex)
          {					
            strDest.m_iecString[index2] = strSource.m_iecString[index];
            index++;
            index2++;
          }

          // Skips the removed span; if it runs past the source end the tail loop copies nothing.
          // Example: "ABCDE", start 1, length 2 gives "SYRITIA", length 3.
          index = (short)(index + Length);

          while (index < strSource.m_currentLength)
          {					
            strDest.m_iecString[index2] = strSource.m_iecString[index];
            index++;
            index2++;
          }

          strDest.m_currentLength = index2;
          result = index2;
        }
        else
        {
          result = -3;														
        }
      }
      else
      {
        result = -2;							
      }
      return(result);
    }

    public static short Remove(string strSource, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2;

      if ((StartIndex <= strSource.Length)&&(StartIndex >= 0))
      {
        // Same bounds and codes as the IecString overload, with the .NET string's Length as the
        // source length.
        if ((Length <= strSource.Length)&&(Length <= strDest.m_maxLength)&&(Length >= 0)&&(Math.Max(StartIndex, strSource.Length - Length) <= strDest.m_maxLength))
        {

          index = 0;
          index2 = 0;

          while (index < StartIndex)
          {					
            strDest.m_iecString[index2] = strSource[index];
            index++;
            index2++;
          }

          index = (short)(index + Length);
          while (index < strSource.Length)
          {					
            strDest.m_iecString[index2] = strSource[index];

            index++;
            index2++;
          }

          strDest.m_currentLength = index2;
          result = index2;
        }
        else
        {
          result = -3;														
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Returns the first position where strToFind's value occurs in strSource, or -1. The do-while
    /// tries each start from 0 and verifies the whole needle only when the first character matches;
    /// a failed verification resets strFound and the scan moves on by one, so overlapping
    /// candidates are not skipped. Example: "AAB" searching "AB" fails at 0, matches at 1 and
    /// returns 1.
    /// </summary>
    public static short IndexOf(IecString strSource, IecString strToFind)
    {
      short index=0, index2, index3;
      bool strFound = false; 
      short result=-1;

      // A needle longer than the source skips the scan, so the result stays -1.
      if (strToFind.m_currentLength <= strSource.m_currentLength)
      {
        index = 0;
        do
        {
          if (strSource.m_iecString[index] == strToFind.m_iecString[0])	
          {
            strFound = true;
            index3 = index;
            for (index2 = 0; index2 < strToFind.m_currentLength; index2++)
            {
              // The bound check stops a match that would run past the source end, e.g. "AB"
              // searching "BA" probes index 1, index3 reaches 2 and the candidate fails.
              if (	index3 >= strSource.m_currentLength || strSource.m_iecString[index3] != strToFind.m_iecString[index2])
              {
                strFound = false;
                break;
              }
              ++index3;
            }
          }
          index++;
        }while (!strFound && index < strSource.m_currentLength);
      }

      // index was incremented once more after the match was confirmed, hence index-1.
      if (strFound == true)
        result = (short)(index-1);


      return (result);
    }

    /// <summary>
    /// Same search with the source taken from a .NET string and its Length as the bound.
    /// </summary>
    public static short IndexOf(string strSource, IecString strToFind)
    {
      short index=0, index2, index3;
      bool strFound = false; 
      short result=-1;

      if (strToFind.m_currentLength <= strSource.Length)
      {
        index = 0;

        do
        {
          if (strSource[index] == strToFind.m_iecString[0])	
          {
            strFound = true;
            index3 = index;
            for (index2 = 0; index2 < strToFind.m_currentLength; index2++)
            {
              if (	index3 >= strSource.Length || strSource[index3] != strToFind.m_iecString[index2])
              {
                strFound = false;
                break;
              }
              ++index3;
            }
          }
          index++;
        }while (!strFound && index < strSource.Length);
      }

      if (strFound == true)
        result = (short)(index-1);


      return (result);
    }

    /// <summary>
    /// Same search with a .NET string as the needle; strToFind[0] is read before its length
    /// matters, so the needle must hold at least one character or the indexing throws.
    /// </summary>
    public static short IndexOf(IecString strSource, string strToFind)
    {
      short index=0, index2, index3;
      bool strFound = false; 
      short result=-1;

      if (strToFind.Length <= strSource.m_currentLength)
      {
        index = 0;
        do
        {
          if (strSource.m_iecString[index] == strToFind[0])	
          {
            strFound = true;
            index3 = index;
            for (index2 = 0; index2 < strToFind.Length; index2++)
            {
              if (	index3 >= strSource.m_currentLength || strSource.m_iecString[index3] != strToFind[index2])
              {
                strFound = false;
                break;
              }
              ++index3;
            }
          }
          index++;
        }while (!strFound && index < strSource.m_currentLength);
      }

      if (strFound == true)
        result = (short)(index-1);

      return (result);

    }

    /// <summary>
    /// Same scan over two .NET strings; an empty needle passes the length test and then throws
    /// IndexOutOfRangeException at the first indexing.
    /// </summary>
    public static short IndexOf(string strSource, string strToFind)
    {
      short index=0, index2, index3;
      bool strFound = false; 
      short result=-1;

      if (strToFind.Length <= strSource.Length)
      {
        index = 0;
        do
        {
          if (strSource[index] == strToFind[0])	
          {
            strFound = true;
            index3 = index;
            for (index2 = 0; index2 < strToFind.Length; index2++)
            {
              if (	index3 >= strSource.Length || strSource[index3] != strToFind[index2])
              {
                strFound = false;
                break;
              }
              ++index3;
            }
          }
          index++;
        }while (!strFound && index < strSource.Length);
      }

      if (strFound == true)
        result = (short) (index-1);

      return(result);
    }

    /// <summary>
    /// Overwrites up to Length characters of the source from StartIndex with characters of
    /// strReplace; the result keeps the source length. Returns that length, -2 for a bad start, -3
    /// when the span passes the source end, -4 when the result exceeds strDest's capacity.
    /// </summary>
    public static short Replace(IecString strSource, IecString strReplace, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2, index3;
      // Clamps the overwrite count to the replacement's length, e.g. source "ABCDEF", replacement
      // "XY", start 2, Length 5 becomes Length 2 and yields ABXYEF, length 6.
      if (strReplace.m_currentLength < Length)
        Length = strReplace.m_currentLength;

      if ((StartIndex <= strSource.m_currentLength)&&(StartIndex >= 0))
      {
        if ((StartIndex + Length <= strSource.m_currentLength))
        {
          // The result always has the source's length, so the whole source must fit strDest.
          if ((strSource.m_currentLength <= strDest.m_maxLength))
          {

            index = 0;
            index3 = 0;

            while (index < StartIndex)
            {					
              strDest.m_iecString[index3] = strSource.m_iecString[index];
              index++;
              index3++;
            }

            index2 = 0;
            // index advances with each write so the tail loop resumes after the overwritten span;
            // a negative Length passes the checks, runs this loop zero times and leaves an
            // unchanged copy.
            while (index2 < Length) 
            {
              strDest.m_iecString[index3] = strReplace.m_iecString[index2];
              ++index;
              ++index2;
              ++index3;
            }

            while (index < strSource.m_currentLength)
            {					
              strDest.m_iecString[index3] = strSource.m_iecString[index];
              index++;
              index3++;
            }

            strDest.m_currentLength = index3;
            result = index3;
          }
          else
          {
            result = -4;			
          }
        }
        else
        {
          result= -3;														
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Same overwrite with the source from a .NET string; -4 when that string is longer than
    /// strDest's capacity.
    /// </summary>
    public static short Replace(string strSource, IecString strReplace, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2, index3;
      if (strReplace.m_currentLength < Length)
        Length = strReplace.m_currentLength;

      if ((StartIndex <= strSource.Length)&&(StartIndex >= 0))
      {
        if ((StartIndex + Length <= strSource.Length))
        {
          if ((strSource.Length <= strDest.m_maxLength))
          {

            index = 0;
            index3 = 0;

            while (index < StartIndex)
            {					
              strDest.m_iecString[index3] = strSource[index];
              index++;
              index3++;
            }

            index2 = 0;
            while (index2 < Length) 
            {
              strDest.m_iecString[index3] = strReplace.m_iecString[index2];
              ++index;
              ++index2;
              ++index3;
            }

            while (index < strSource.Length)
            {					
              strDest.m_iecString[index3] = strSource[index];
              index++;
              index3++;
            }

            strDest.m_currentLength = index3;
            result = index3;
          }
          else
          {
            result = -4;			
          }
        }
        else
        {
          result= -3;														
        }
      }
      else
      {
        result = -2;							
      }

      return(result);

    }

    /// <summary>
    /// Same overwrite with the replacement from a .NET string, whose Length caps the count.
    /// </summary>
    public static short Replace(IecString strSource, string strReplace, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2, index3;
      if (strReplace.Length < Length)
        Length = (short)strReplace.Length;

      if ((StartIndex <= strSource.m_currentLength)&&(StartIndex >= 0))
      {
        if ((StartIndex + Length <= strSource.m_currentLength))
        {
          if ((strSource.m_currentLength <= strDest.m_maxLength))
          {

            index = 0;
            index3 = 0;

            while (index < StartIndex)
            {					
              strDest.m_iecString[index3] = strSource.m_iecString[index];
              index++;
              index3++;
            }

            index2 = 0;
            while (index2 < Length) 
            {
              strDest.m_iecString[index3] = strReplace[index2];
              ++index;
              ++index2;
              ++index3;
            }

            while (index < strSource.m_currentLength)
            {					
              strDest.m_iecString[index3] = strSource.m_iecString[index];
              index++;
              index3++;
            }

            strDest.m_currentLength = index3;
            result = index3;
          }
          else
          {
            result = -4;			
          }
        }
        else
        {
          result= -3;														
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Both inputs are .NET strings; the same clamp and the -2, -3 and -4 codes apply.
    /// </summary>
    public static short Replace(string strSource, string strReplace, IecString strDest, short StartIndex, short Length)
    {
      short result=-1, index, index2, index3;
      if (strReplace.Length < Length)
        Length = (short)strReplace.Length;

      if ((StartIndex <= strSource.Length)&&(StartIndex >= 0))
      {
        if ((StartIndex + Length <= strSource.Length))
        {
          if ((strSource.Length <= strDest.m_maxLength))
          {

            index = 0;
            index3 = 0;

            while (index < StartIndex)
            {					
              strDest.m_iecString[index3] = strSource[index];
              index++;
              index3++;
            }

            index2 = 0;
            while (index2 < Length) 
            {
              strDest.m_iecString[index3] = strReplace[index2];
              ++index;
              ++index2;
              ++index3;
            }

            while (index < strSource.Length)
            {					
              strDest.m_iecString[index3] = strSource[index];
              index++;
              index3++;
            }

            strDest.m_currentLength = index3;
            result = index3;
          }
          else
          {
            result = -4;			
          }
        }
        else
        {
          result= -3;														
        }
      }
      else
      {
        result = -2;							
      }

      return(result);
    }

    /// <summary>
    /// Copies the string's characters into strDest's buffer and returns the count, or -2 when the
    /// string exceeds the capacity. Only the buffer is written: strDest's current length and the
    /// slots after the copied characters keep their previous values. Example: "ABC" into a value
    /// "WXYZ" leaves the buffer ABCZ with length 4.
    /// </summary>
    public static short ToCharArray(string strSource, IecString strDest)
    {
      short result=-1, index;
      if (strSource.Length <= strDest.m_maxLength )
      {
        for (index = 0; index < strSource.Length; index++)
        {
          strDest.m_iecString[index] = strSource[index];
        }

        result = index;
      }
      else
        result = -2;

      return (result);
    }

    /// <summary>
    /// Returns the char code at nIndex as a short, or -1 outside 0..length-1. Codes above 0x7FFF
    /// wrap negative in the cast, e.g. U+FFFF comes back as -1, the same as the out-of-range
    /// result.
    /// </summary>
    public static short Chars(IecString strA, short nIndex)
    {
      short result = -1;

      if (nIndex >= 0 && nIndex < strA.m_currentLength)
      {
        result = (short)strA.m_iecString[nIndex];
      }
      return (result);
    }

    /// <summary>
    /// Same lookup on a .NET string, with -1 for indexes outside it.
    /// </summary>
    public static short Chars(string strA, short nIndex)
    {
      short result = -1;

      if (nIndex >= 0 && nIndex < strA.Length)
      {
        result = (short) strA[nIndex];
      }
      return (result);

    }


    /// <summary>
    /// Default capacity for the parameterless constructor; it is static and not readonly, so a
    /// change affects instances created afterwards.
    /// </summary>
    static short MAXLENGTH = 80;
  }
}
