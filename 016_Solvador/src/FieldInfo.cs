/*
 * Static queries about a field identified by an nuint handle: its type, offset, UTF-8 name
 * pointer, attributes and flags. Each query returns zero, null or false. The one with logic,
 * HasAttribute taking a Type, forwards to an overload and discards the attribute id.
 */
using System;
using System.Runtime.CompilerServices;

namespace Solvador {

  public static class FieldInfo {
    public static nuint GetTypeInfo(nuint rfihndl) { return System.UIntPtr.Zero; }

    public static int GetOffset(nuint rfihndl) { return 0; }

    public static unsafe byte* GetName(nuint rfihndl) { return null; }

    public static bool HasAttributes(nuint rfihndl) { return false; }

    [Managed]
    public static bool HasAttribute(nuint rfhndl, Type attrType) {
      int attrId;
      // The Type argument binds to the object overload, because Type has no conversion to byte*.
      return HasAttribute(rfhndl, attrType, out attrId);
    }

    internal static bool HasAttribute(nuint rfhndl, object attrType, out int attrId) {
      attrId = 0;
      return false;
    }

    public static unsafe bool HasAttribute(nuint rfhndl, byte* utf8Name, out int attrId) {
      attrId = 0;
      return false;
    }

    public static bool HasAttributeAnsi(nuint rfhndl, string name, out int attrId) {
      attrId = 0;
      return false;
    }

    public static int GetAttributeArg(nuint rfhndl, int attrId, int argId) { return 0; }

    public static bool IsOPC(nuint rfhndl) { return false; }

    public static bool IsRetain(nuint rfhndl) { return false; }

    public static bool IsStatic(nuint rfhndl) { return false; }

    public static bool IsLiteral(nuint rfhndl) { return false; }

    public static bool IsReadOnly(nuint rfhndl) { return false; }
  }
}
