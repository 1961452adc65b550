/*
 * Field attribute with constructors taking one to eight unsigned lengths, one for each array
 * dimension. The constructor bodies are empty, so the values exist only in the field's attribute
 * metadata, as on File.FileSlotList.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Field)]
  public class ArrayShapeAttribute : System.Attribute {
    public ArrayShapeAttribute(uint l0) { }

    public ArrayShapeAttribute(uint l0, uint l1) { }

    public ArrayShapeAttribute(uint l0, uint l1, uint l2) { }

    public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3) { }

    public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4) { }

    public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4, uint l5) { }

    public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4, uint l5, uint l6) { }

    public ArrayShapeAttribute(uint l0, uint l1, uint l2, uint l3, uint l4, uint l5, uint l6, uint l7) { }
  }
}
