/*
 * Immutable description of a local variable or method parameter: its name, runtime Type, index,
 * offset, and by-ref and out flags. The constructor that is called decides IsParameter. Only the
 * six-argument overload marks a parameter, and only it can set IsOut.
 */
using System;
using System.ComponentModel;

namespace Syritia.Online.Services
{
  public class LocalVariable
  {
    private readonly string name;
    private readonly Type type;
    private readonly int index;
    private readonly int offset;
    private readonly bool isParameter;
    private readonly bool isByRef;
    private readonly bool isOut;

    public string Name
    {
      get
      {
        return this.name;
      }
    }

    public Type Type
    {
      get
      {
        return this.type;
      }
    }

    public int Index
    {
      get
      {
        return this.index;
      }
    }

    public int Offset
    {
      get
      {
        return this.offset;
      }
    }

    public bool IsParameter
    {
      get
      {
        return this.isParameter;
      }
    }

    public bool IsByRef
    {
      get
      {
        return this.isByRef;
      }
    }

    public bool IsOut
    {
      get
      {
        return this.isOut;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public LocalVariable(string name, Type type, int index, int offset, bool isByRef)
    {
      this.name = name;
      this.type = type;
      this.index = index;
      this.offset = offset;
      this.isByRef = isByRef;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public LocalVariable(string name, Type type, int index, int offset, bool isByRef, bool isOut)
    {
      this.name = name;
      this.type = type;
      this.index = index;
      this.offset = offset;
      this.isParameter = true;
      this.isByRef = isByRef;
      this.isOut = isOut;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public LocalVariable(string name, Type type, int index, int offset)
    {
      this.name = name;
      this.type = type;
      this.index = index;
      this.offset = offset;
    }

    public override string ToString()
    {
      // Returns only the name, without type or position.
      return this.name;
    }
  }
}
