/*
 * Holds one field entry of a parsed type: a type name, a field name and a comma-separated
 * attribute string that InfoBase splits into name/value pairs on first use. Size, offset and
 * literal data are read from those pairs on demand. Equality checks name, size text, type name and
 * the TypeInfo the parser resolves for that type.
 */
using System;

namespace Syritia.Solvador.Common.MetaData
{
  public class FieldInfo : InfoBase
  {
    private TypeInfo parentTypeInfo;

    private string type;
    private string name;


    internal FieldInfo(MetaDataParser parser, TypeInfo parentTypeInfo, string type, string name, string attributes)
      : base(parser, attributes)
    {
      this.parentTypeInfo = parentTypeInfo;
      this.type = type;
      this.name = name;
    }

    public string Name
    {
      get
      {
        return name;
      }
    }

    public string Type
    {
      get
      {
        return type;
      }
    }

    /// <summary>
    /// The result is 0 when the attribute is absent or not an integer. For example, "size=4" gives
    /// 4 and "size=abc" gives 0.
    /// </summary>
    public int Size
    {
      get
      {
        int size = 0;
        if (HasAttribute("size"))
        {
          int.TryParse((getAttributeList())["size"], out size);
        }
        return size;
      }
    }

    public int Offset
    {
      get
      {
        int offset = 0;
        if (HasAttribute("offset"))
        {
          int.TryParse((getAttributeList())["offset"], out offset);
        }
        return offset;
      }
    }

    public bool IsRetain
    {
      get
      {
        return getAttributeList().ContainsKey("retain");
      }
    }

    public bool IsStatic
    {
      get
      {
        return getAttributeList().ContainsKey("static");
      }
    }

    public bool IsLiteral
    {
      get
      {
        return getAttributeList().ContainsKey("literal");
      }
    }

    /// <summary>
    /// Null when the field is not literal. A bare "literal" with no '=' yields an empty string.
    /// </summary>
    public string LiteralValue
    {
      get
      {
        string retValue = null;
        if (HasAttribute("literal"))
        {
          retValue = getAttributeList()["literal"];
        }
        return retValue;
      }
    }

    #region Equality operators
    public static bool operator ==(FieldInfo left, FieldInfo right)
    {
      if (Object.ReferenceEquals(left, right))
      {
        return true;
      }

      if (((Object)left == null ) || ((Object)right == null ))
      {
        return false;
      }

      if (left.Name != right.Name)
      {
        return false;
      }

      // The raw text is compared, so "size=04" and "size=4" count as different, and offset is not
      // compared at all.
      if (left.GetAttributeValue("size") != right.GetAttributeValue("size"))
      {
        return false;
      }

      if (left.Type != right.Type)
      {
        return false;
      }

      // Each side resolves the type name through its own parser, so fields from two separately
      // loaded metadata sets are also compared by their type entries.
      if (left.Parser.GetTypeInfo(left.type) != right.Parser.GetTypeInfo(right.Type))
      {
        return false;
      }

      return true;
    }

    public static bool operator !=(FieldInfo left, FieldInfo right)
    {
      return !(left == right);
    }

    public override bool Equals(object obj)
    {
      return (obj is FieldInfo) && this == (FieldInfo)obj;
    }

    /// <summary>
    /// Hashes the name and type name, so fields that compare equal hash alike in dictionaries.
    /// </summary>
    public override int GetHashCode()
    {
      // Wrapping arithmetic is intended here, because multiplying by 31 can overflow int for long
      // strings.
      unchecked
      {
        int hash = 17;
        hash = hash * 31 + (name == null ? 0 : name.GetHashCode());
        hash = hash * 31 + (type == null ? 0 : type.GetHashCode());
        return hash;
      }
    }
    #endregion
  }
}
