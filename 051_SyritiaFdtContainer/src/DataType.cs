namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Data type of a parameter
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// The @ prefix lets keyword names be used; names are byte, float, double, int, bool,
        /// string, so name-based parsing sees them without @.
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
        /// <summary>
        /// bool and string were appended after dtmSpecific; keep new members at the end to avoid
        /// renumbering.
        /// </summary>
        @bool,
        @string
    }
}
