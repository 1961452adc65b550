/*
 * Flag values describe a watched member by kind, storage and access, and OR together into presets,
 * e.g. PrivateStaticProperty is 0x04|0x01|0x20 = 0x25.
 */
using System;
using System.ComponentModel;

namespace Syritia.Online {
  [Flags]
  [EditorBrowsable (EditorBrowsableState.Never)]
  public enum WatchItemCharacteristic {
    /// <summary>
    /// Field is zero, so HasFlag(Field) is always true; a value is a field when the Property bit is
    /// clear.
    /// </summary>
    Field = 0x00,
    Property = 0x01,
    Constant = 0x02,
    Static = 0x04,
    Protected = 0x08,
    Internal = 0x10,
    Private = 0x20,
    /// <summary>
    /// Public has no bit of its own: public presets leave the Protected, Internal and Private bits
    /// clear.
    /// </summary>
    PublicField = Field,
    InternalField = Field | Internal,
    ProtectedField = Field | Protected,
    PrivateField = Field | Private,
    PublicStaticField = Static | Field,
    InternalStaticField = Static | Field | Internal,
    ProtectedStaticField = Static | Field | Protected,
    PrivateStaticField = Static | Field | Private,
    PublicProperty = Property,
    InternalProperty = Property | Internal,
    ProtectedProperty = Property | Protected,
    PrivateProperty = Property | Private,
    PublicStaticProperty = Static | Property,
    InternalStaticProperty = Static | Property | Internal,
    ProtectedStaticProperty = Static | Property | Protected,
    PrivateStaticProperty = Static | Property | Private
  }
}
