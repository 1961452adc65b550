/*
 * Class or struct attribute that records a layout kind, read back through Value, plus a public
 * Size field that callers can set directly.
 */
namespace System.Runtime.InteropServices {
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited=false)]
  public sealed class StructLayoutAttribute : Attribute {
    private LayoutKind value;
    public int Size;

    public StructLayoutAttribute (LayoutKind layoutKind) {
      value = layoutKind;
    }

    public LayoutKind Value {
      get {
        return value;
      }
    }
  }
}
