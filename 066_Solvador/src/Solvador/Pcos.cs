/*
 * Declares fixed-layout value types: a 36-byte TaskName exposing only its first byte, a header
 * struct of private fields, and averaging constants.
 */
using System.Runtime.InteropServices;

namespace Solvador
{
  namespace Pcos
  {

    public enum AverageCalc : ushort
    {
      AvCnt = 256,
      /// <summary>
      /// AvCnt equals 1 &lt;&lt; AvCntShift, so a right shift by 8 divides by 256.
      /// </summary>
      AvCntShift = 8
    };

    [StructLayoutAttribute(LayoutKind.Explicit, Size = 36)]
      public struct TaskName
    {
      [FieldOffsetAttribute(0)] public byte firstChar;
    }

    public struct RetainHeader
    {
      uint retainCRC;
      uint usedSize;
      byte majorVersion;
      byte minorVersion;
      byte currentRetainBuffer;
      byte unusedByte;
      uint unusedDWord;
    }

  }
}
