using System;

namespace Syritia.Iec61131
{
    /// <summary>
    /// Enumeration of the IEC 61131-3 data types.
    /// </summary>
    public enum IecDataType
    {
        /// <summary>
        /// Values 21 to 23 are not assigned; the Any groups start at 24 and cannot be reordered
        /// without changing stored numbers.
        /// </summary>
        Unknown = 00,
        Bool = 01,
        Sint = 02, 
        Int = 03, 
        Dint = 04, 
        Lint = 05,
        Usint = 06, 
        Uint = 07, 
        Udint = 08, 
        Ulint = 09,
        Real = 10, 
        Lreal = 11,
        Time = 12,
        Date = 13,
        TimeOfDay = 14,
        DateAndTime = 15, 
        String = 16,
        Byte = 17, 
        Word = 18, 
        Dword = 19, 
        Lword = 20,
        Any = 24,       // any elementary or dimensioned type
        AnyNum = 25,    // any sort of numeric type
        AnyReal = 26,   // REAL or LREAL (real-typed data)
        AnyInt = 27,    // any integer type (integral data)
        AnyBit = 28,    // any bit type
        AnyDate = 29,   // any time type
        Elementary = 30,    // The name for a group of all possible IEC 61131-3 base types
    }

}
