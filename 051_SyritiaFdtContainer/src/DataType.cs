/*
 * Lists parameter data types. The 22 base members take the values 0 to 21, the Pascal-case aliases
 * share those values, and the channel types continue from 22. The @ prefix lets keywords such as
 * int or bool serve as member names and is not part of the name.
 */
namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Data type of a parameter
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Value 0, and therefore also default(DataType).
        /// </summary>
        @byte,
        @float,
        @double,
        @int,
        unsigned,
        enumerator,
        bitEnumerator,
        index,
        ascii,
        packedAscii,
        password,
        bitString,
        hexString,
        date,
        time,
        dateAndTime,
        duration,
        binary,
        structured,
        dtmSpecific,
        @bool,
        @string,
        // Names that callers use for the same data types.
        Byte = @byte,
        Float = @float,
        Double = @double,
        Int = @int,
        Unsigned = unsigned,
        Enumerator = enumerator,
        BitEnumerator = bitEnumerator,
        Index = index,
        Ascii = ascii,
        PackedAscii = packedAscii,
        Password = password,
        BitString = bitString,
        HexString = hexString,
        Date = date,
        Time = time,
        DateAndTime = dateAndTime,
        Duration = duration,
        Binary = binary,
        Structured = structured,
        DtmSpecific = dtmSpecific,
        Bool = @bool,
        Bit = @bool,
        String = @string,
        // Data types of the EtherCAT and PROFIBUS channels.
        BitES,
        BOOL,
        BOOLEAN,
        SINT,
        Integer,
        IntegerArray,
        Hex,
        OctetString,
        IPoctetString,
        MACoctetString,
        UnicodeString,
        TimeDuration,
        Object,
        ObjectReference
    }
}
