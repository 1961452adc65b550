namespace Syritia.Solvador.Common
{
    /// <summary>
    /// Numeric codes for IEC data types. The values are fixed codes, so entries must not be
    /// renumbered or reordered. New codes go after 33.
    /// </summary>
    public enum IEC1131DataTypes
    {
        /* 00 (0x0000) */ DATA_TYPE_UNKNOWN            =  0,
        /* 01 (0x0001) */ DATA_TYPE_BOOL               =  1,   /* non standard !       */
        /* 02 (0x0002) */ DATA_TYPE_SINT               =  2,
        /* 03 (0x0003) */ DATA_TYPE_INT                =  3,
        /* 04 (0x0004) */ DATA_TYPE_DINT               =  4,
        /* 05 (0x0005) */ DATA_TYPE_LINT               =  5,
        /* 06 (0x0006) */ DATA_TYPE_USINT              =  6,
        /* 07 (0x0007) */ DATA_TYPE_UINT               =  7,
        /* 08 (0x0008) */ DATA_TYPE_UDINT              =  8,
        /* 09 (0x0009) */ DATA_TYPE_ULINT              =  9,
        /* 10 (0x000A) */ DATA_TYPE_REAL               = 10,
        /* 11 (0x000B) */ DATA_TYPE_LREAL              = 11,
        /* 12 (0x000C) */ DATA_TYPE_TIME               = 12,
        /* 13 (0x000D) */ DATA_TYPE_DATE               = 13,
        /* 14 (0x000E) */ DATA_TYPE_TIME_OF_DAY        = 14,   /* non standard !       */
        /* 15 (0x000F) */ DATA_TYPE_DATE_AND_TIME      = 15,   /* non standard !       */
        /* 16 (0x0010) */ DATA_TYPE_STRING             = 16,
        /* 17 (0x0011) */ DATA_TYPE_BYTE               = 17,
        /* 18 (0x0012) */ DATA_TYPE_WORD               = 18,
        /* 19 (0x0013) */ DATA_TYPE_DWORD              = 19,
        /* 20 (0x0014) */ DATA_TYPE_LWORD              = 20,
        /* 21 (0x0015) */ DATA_TYPE_FB                 = 21,
        /* 22 (0x0016) */ DATA_TYPE_WEIGHT             = 22,   /* non standard !       */
        /* 23 (0x0017) */ DATA_TYPE_DEVICE             = 23,   /* non standard !       */
        /* 24 (0x0018) */ DATA_TYPE_ANY                = 24,   /* generic data types of IEC 1131: */
        /* 25 (0x0019) */ DATA_TYPE_ANY_NUM            = 25,   /* BOOL and STRING are not included, */
        /* 26 (0x001A) */ DATA_TYPE_ANY_REAL           = 26,   /* because they are "single element" types */
        /* 27 (0x001B) */ DATA_TYPE_ANY_INT            = 27,   /* as well as time types, which are */
        /* 28 (0x001C) */ DATA_TYPE_ANY_BIT            = 28,   /* "arithmetic" types        */
        /* 29 (0x001D) */ DATA_TYPE_ANY_DATE           = 29,   /* these types are not standard    */
        /* 30 (0x001E) */ DATA_TYPE_ELEMENTARY         = 30,   /* are necessary for some components */

        /* and TYPE handling    */

        /* 31 (0x001F) */ DATA_TYPE_BOOL8              = 31,   /* this must not be used as a device */
        /* property, it is just available for  */
        /* other system components    */
        /* 32 (0x0020) */ DATA_TYPE_STRING_HANDLE      = 32,
        /* 33 (0x0021) */ DATA_TYPE_DESCRIPTOR         = 33
    }
}
