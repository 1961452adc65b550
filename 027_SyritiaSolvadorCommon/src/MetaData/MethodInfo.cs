/*
 * Holds one method entry from the metadata block: a return type, a combined name-and-parameters
 * token, and attribute strings that InfoBase parses lazily. Name and ParameterList are cut from
 * that token on each read. Equality compares the three raw strings, while hashing uses only the
 * first two, so equal methods always hash alike.
 */
using System;

namespace Syritia.Solvador.Common.MetaData
{
  /// <summary>
  /// Methodinfo containing all information within the meta-data block
  /// about a specific method.
  /// </summary>
  public class MethodInfo : InfoBase
  {
    private TypeInfo parentTypeInfo;
    private string returnType;
    private string nameAndParameters;

    internal MethodInfo(MetaDataParser parser, TypeInfo parentTypeInfo, string returnType, string nameAndParameters, string attributes)
      : base(parser, attributes)
    {
      this.parentTypeInfo = parentTypeInfo;
      this.returnType = returnType;
      this.nameAndParameters = nameAndParameters;
    }

    internal MethodInfo(MetaDataParser parser, TypeInfo parentTypeInfo, string returnType, string nameAndParameters, string attributes, string internalAttributes)
      : base(parser, attributes, internalAttributes)
    {
      this.parentTypeInfo = parentTypeInfo;
      this.returnType = returnType;
      this.nameAndParameters = nameAndParameters;
    }

    /// <summary>
    /// Name of the method - including signature ....
    /// </summary>
    public string FullName
    {
      get
      {
        // For example, return type "void" and token "Run(INT,BOOL)" give "void Run(INT,BOOL)".
        return returnType + " " + nameAndParameters;
      }
    }

    public string ReturnType
    {
      get
      {
        return returnType;
      }
    }

    public string Name
    {
      get
      {
        // The result is everything before the first '(', or the whole token if it has no '('.
        char[] splitToken = new char[] { '(' };
        string[] splitName = nameAndParameters.Split(splitToken);
        return splitName[0];
      }
    }

    public int CodeSize
    {
      get
      {
        int codeSize = 0;
        // Read from the internal attributes, not the public ones. Absent or non-numeric text gives
        // 0.
        if (HasInternalAttribute("codesize"))
        {
          int.TryParse(getInternalAttributeList()["codesize"], out codeSize);
        }
        return codeSize;
      }
    }

    public string ParameterList
    {
      get
      {
        // For "Run(INT,BOOL)" this returns "INT,BOOL", and "Run()" returns an empty string. A
        // token with no '(' or ')' throws IndexOutOfRangeException.
        char[] splitToken = new char[] { '(', ')' };
        string[] splitName = nameAndParameters.Split(splitToken);
        return splitName[1];
      }
    }

    public bool IsConstructor
    {
      get
      {
        return HasAttribute("constructor");
      }
    }

    public bool IsNative
    {
      get
      {
        return HasAttribute("native");
      }
    }

    public bool IsVirtual
    {
      get
      {
        return HasAttribute("virtual");
      }
    }

    #region Equality operators
    /// <summary>
    /// A null MethodInfo equals only null; otherwise the raw attribute text must match exactly,
    /// and internal attributes are ignored.
    /// </summary>
    public static bool operator ==(MethodInfo left, MethodInfo right)
    {
      if (object.ReferenceEquals(left, right))
      {
        return true;
      }
      if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null))
      {
        return false;
      }

      // Because raw text is compared, "virtual,native" and "native,virtual" are unequal even
      // though HasAttribute answers the same for both.
      if ((left.returnType == right.returnType) &&
          (left.nameAndParameters == right.nameAndParameters) &&
          (left.RawAttributeList == right.RawAttributeList))
      {
        return true;
      }

      return false;
    }

    public static bool operator !=(MethodInfo left, MethodInfo right)
    {
      return !(left == right);
    }

    public override bool Equals(object obj)
    {
      return (obj is MethodInfo) && this == (MethodInfo)obj;
    }

    /// <summary>
    /// Hashes the return type and the name with parameters, so methods that compare equal hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hash = 17;
        hash = hash * 31 + (returnType == null ? 0 : returnType.GetHashCode());
        hash = hash * 31 + (nameAndParameters == null ? 0 : nameAndParameters.GetHashCode());
        return hash;
      }
    }
    #endregion
  }
}
