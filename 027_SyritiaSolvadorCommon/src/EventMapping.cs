/*
 * Serializable record linking a source type and ID to a target type and ID, each held as an XML
 * attribute. The lease override keeps remote proxies alive indefinitely.
 */
using System;

using System.Xml.Serialization;

namespace Syritia.Solvador.Common
{
  public class EventMapping : MarshalByRefObject
  {
    private string fromType;
    private string fromID;
    private string toType;
    private string toID;

    public override object InitializeLifetimeService()
    {
      return null;
    }

    /// <summary>
    /// All four start empty rather than null, so an attribute missing from the XML reads as an
    /// empty string.
    /// </summary>
    public EventMapping() : base()
    {
      this.fromType = string.Empty;
      this.fromID = string.Empty;
      this.toType = string.Empty;
      this.toID = string.Empty;
    }

    [XmlAttribute]
    public string FromType
    {
      get
      {
        return this.fromType;
      }
      set
      {
        this.fromType = value;
      }
    }

    [XmlAttribute]
    public string FromID
    {
      get
      {
        return this.fromID;
      }
      set
      {
        this.fromID = value;
      }
    }

    [XmlAttribute]
    public string ToType
    {
      get
      {
        return this.toType;
      }
      set
      {
        this.toType = value;
      }
    }

    [XmlAttribute]
    public string ToID
    {
      get
      {
        return this.toID;
      }
      set
      {
        this.toID = value;
      }
    }
  }
}
