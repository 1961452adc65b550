/*
 * Field-level attribute that keeps the offset given to its constructor and returns it unchanged
 * from Value.
 */
namespace System.Runtime.InteropServices {
  [AttributeUsage(AttributeTargets.Field,Inherited=false)]
  public sealed class FieldOffsetAttribute : Attribute {
    private int value;
    public FieldOffsetAttribute (int offset) {
      value = offset;
    }
    public int Value {
      get {
        return value;
      }
    }
  }
}
