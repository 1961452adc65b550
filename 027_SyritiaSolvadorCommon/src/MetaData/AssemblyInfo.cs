using System;
using System.Collections.Generic;
using System.Collections;

namespace Syritia.Solvador.Common.MetaData
{ 
  public class InfoBase
  {
    private string rawAttributeList;
    private string rawInternalAttributeList;
    private Dictionary<string, string> attributes;
    private Dictionary<string, string> internalAttributes;

    private MetaDataParser parser;

    public InfoBase(MetaDataParser parser, string attributes)
    {
      this.parser = parser;
      this.rawAttributeList = attributes;
      this.rawInternalAttributeList = string.Empty;
    }

    public InfoBase(MetaDataParser parser, string attributes, string internalAttributes)
    {
      this.parser = parser;
      this.rawAttributeList = attributes;
      this.rawInternalAttributeList = internalAttributes;
    }

    public IEnumerable Attributes
    {
      get
      {
        return getAttributeList();
      }
    }

    public IEnumerable InternalAttributes
    {
      get
      {
        return getInternalAttributeList();
      }
    }

    public bool HasAttribute(string attributeName)
    {
      return getAttributeList().ContainsKey(attributeName);
    }

    public bool HasInternalAttribute(string attributeName)
    {
      return getInternalAttributeList().ContainsKey(attributeName);
    }

    public string GetAttributeValue(string attributeName)
    {
      if (!getAttributeList().ContainsKey(attributeName))
      {
        return null;
      }      
      return getAttributeList()[attributeName];
    }

    public string GetInternalAttributeValue(string attributeName)
    {
      if (!getInternalAttributeList().ContainsKey(attributeName))
      {
        return null;
      }
      return getInternalAttributeList()[attributeName];
    }

    protected Dictionary<string, string> getAttributeList()
    {
      if (attributes == null)
      {
        attributes = new Dictionary<string,string>();

        char[] splitToken = new char[] { ',' };
        char[] splitNameValue = new char[] { '=' };
        string[] allAttributes = rawAttributeList.Split(splitToken);

        foreach (string actualAttribute in allAttributes)
        {
          string[] nameValue = actualAttribute.Split(splitNameValue, 2);
          if (nameValue.Length > 1)
          {
            attributes[nameValue[0]] = nameValue[1];
          }
          else
          {
            attributes[nameValue[0]] = string.Empty;
          }
        }
      }
      return attributes;
    }

    protected Dictionary<string, string> getInternalAttributeList()
    {
      if (internalAttributes == null)
      {
        internalAttributes = new Dictionary<string, string>();

        char[] splitToken = new char[] { ',' };
        char[] splitNameValue = new char[] { '=' };
        string[] allInternalAttributes = rawInternalAttributeList.Split(splitToken);

        foreach (string actualInternalAttribute in allInternalAttributes)
        {
          string[] nameValue = actualInternalAttribute.Split(splitNameValue, 2);
          if (nameValue.Length > 1)
          {
            internalAttributes[nameValue[0]] = nameValue[1];
          }
          else
          {
            internalAttributes[nameValue[0]] = string.Empty;
          }
        }
      }
      return internalAttributes;
    }

    protected string RawAttributeList
    {
      get
      {
        return rawAttributeList;
      }
    }

    protected string RawInternalAttributeList
    {
      get
      {
        return rawInternalAttributeList;
      }
    }

    protected MetaDataParser Parser
    {
      get
      {
        return parser;
      }
    }
  }

  public class AssemblyInfo : InfoBase
  {
    private string name;
    private List<TypeInfo> typeInfos;

    internal AssemblyInfo(MetaDataParser parser, string name, string attributes)
      : base(parser, attributes)
    {
      this.name = name;
    }

    internal AssemblyInfo(MetaDataParser parser, string name, string attributes, string internalAttributes)
      : base(parser, attributes, internalAttributes)
    {
      this.name = name;
    }

    public string Name
    {
      get
      {
        return name;
      }
    }

    public string Version
    {
      get
      {
        return getAttributeList()["version"];
      }
    }

    public bool IsNative
    {
      get
      {
        return HasAttribute("native");        
      }
    }

    public int MetaDataSize
    {
      get
      {
        int metaDataSize = 0;
        if (HasInternalAttribute("metasize"))
        {
          int.TryParse((getInternalAttributeList())["metasize"], out metaDataSize);
        }
        return metaDataSize;
      }
    }

    public IEnumerable<TypeInfo> TypeInfos
    {
      get
      {
        return getTypeInfoList();
      }
    }

    internal void AddTypeInfoItem(TypeInfo typeInfoItem)
    {
      getTypeInfoList().Add(typeInfoItem);
    }

    private List<TypeInfo> getTypeInfoList()
    {
      if (typeInfos == null)
      {
        typeInfos = new List<TypeInfo>();
      }
      return typeInfos;
    }
  }
}
