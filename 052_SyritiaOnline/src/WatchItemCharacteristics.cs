/*
 * Flags that describe a watch item. Bit 0 separates a property from a field, followed by constant
 * and static bits and visibility bits, where having no visibility bit means public. Data category
 * bits from 0x100 to 0x1000 are selected with DataTypeMask. The combined members name each field
 * and property kind with its visibility and static flag.
 */
using System;
using System.ComponentModel;

namespace Syritia.Online
{
  [Flags, EditorBrowsable(EditorBrowsableState.Never)]
  public enum WatchItemCharacteristics
  {
    /// <summary>
    /// Zero, so HasFlag(Field) returns true for every value. Test for a field by checking that the
    /// Property bit is clear.
    /// </summary>
    Field = 0x000,
    Property = 0x001,
    Constant = 0x002,

    Static = 0x004,

    Protected = 0x008,
    Internal = 0x010,
    Private = 0x020,

    Elementary = 0x100,
    Array = 0x200,
    Struct = 0x400,
    Enum = 0x800,
    String = 0x1000,

    DataTypeMask = 0x1F00,

    PublicField = Field,
    InternalField = Field | Internal,
    ProtectedField = Field | Protected,
    PrivateField = Field | Private,

    PublicStaticField = Field | Static,
    InternalStaticField = Field | Internal | Static,
    ProtectedStaticField = Field | Protected | Static,
    PrivateStaticField = Field | Private | Static,

    PublicProperty = Property,
    InternalProperty = Property | Internal,
    ProtectedProperty = Property | Protected,
    PrivateProperty = Property | Private,

    PublicStaticProperty = Property | Static,
    InternalStaticProperty = Property | Internal | Static,
    ProtectedStaticProperty = Property | Protected | Static,
    PrivateStaticProperty = Property | Private | Static
  }
}
