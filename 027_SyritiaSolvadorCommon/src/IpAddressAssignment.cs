/*
 * Serializable pairing of a processor type string with an IP address string, both stored as XML
 * attributes. Remote references never expire through the lease.
 */
using System;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common
{
  public class IpAddressAssignment : MarshalByRefObject
  {
    private string procType;
    private string ipAddress;

    public override object InitializeLifetimeService()
    {
      return null;
    }

    /// <summary>
    /// Both values start as empty strings, not null.
    /// </summary>
    public IpAddressAssignment()
      : base()
    {
      this.procType = string.Empty;
      this.ipAddress = string.Empty;
    }

    [XmlAttribute]
    public string ProcType
    {
      get
      {
        return this.procType;
      }
      set
      {
        this.procType = value;
      }
    }

    [XmlAttribute]
    public string IpAddress
    {
      get
      {
        return this.ipAddress;
      }
      set
      {
        this.ipAddress = value;
      }
    }
  }
}
