namespace Syritia.SignalConnection
{
    public enum IecType
    {
        /// <summary>
        /// UNKNOWN stays first so that default(IecType) is not a real data type.
        /// </summary>
        UNKNOWN,
        BOOL,
        SINT,
        INT,
        DINT,
        LINT,
        USINT,
        UINT,
        UDINT,
        ULINT,
        REAL,
        LREAL,
        TIME,
        DATE,
        TIME_OF_DAY,
        DATE_AND_TIME,
        STRING,
        BYTE,
        WORD,
        DWORD,
        LWORD
    }
}
