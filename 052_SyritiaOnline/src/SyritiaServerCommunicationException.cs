/*
 * Recoverable communication exception that carries an error number and, optionally, a resource
 * name and format parameters used to build a message key. Message builds its text from the layer
 * bits of the error number, the matching StandardCommunicationErrors name if there is one, and the
 * base message. Serialization keeps the error number and resource name but not the parameters.
 */
using System;
using System.Globalization;
using System.Security.Permissions;
using System.Text;
using Syritia.Components;

namespace Syritia.Online
{
  [Serializable, CLSCompliant(false)]
  public sealed class SyritiaServerCommunicationException : SyritiaRecoverableCommunicationException
  {
    private uint errorNumber;
    private string resourceName;
    private object[] parameters;

    public uint ErrorNumber
    {
      get { return errorNumber; }
    }

    public SyritiaServerCommunicationException()
      : base()
    {
    }

    public SyritiaServerCommunicationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public SyritiaServerCommunicationException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// The message-only constructors leave errorNumber at 0, which Message formats as 0x0 followed
    /// by the name for 0.
    /// </summary>
    public SyritiaServerCommunicationException(uint errorNumber, string message)
      : base(message)
    {
      this.errorNumber = errorNumber;
    }

    private SyritiaServerCommunicationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
      if (info == null)
      {
        throw new ArgumentNullException("info");
      }
      // Reads back the two values that GetObjectData wrote. Parameters stays null, and
      // GetCommonResourceParameters turns that into an empty array.
      this.errorNumber = info.GetUInt32("ErrorNumber");
      this.resourceName = info.GetString("ResourceName");
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      base.GetObjectData(info, context);

      if (info == null)
      {
        throw new ArgumentNullException("info");
      }
      // These keys must match the names read in the serialization constructor.
      info.AddValue("ErrorNumber", this.errorNumber);
      info.AddValue("ResourceName", this.resourceName);
    }

    /// <summary>
    /// Uses the parameterless base constructor. A null parameters array is replaced by an empty
    /// one.
    /// </summary>
    public SyritiaServerCommunicationException(uint messageNumber, string resourceName, object[] parameters)
    {
      this.errorNumber = messageNumber;
      this.resourceName = resourceName;
      if (parameters != null)
      {
        this.parameters = parameters;
      }
      else
      {
        this.parameters = new object[] { };
      }
    }

    public string CommonResourceKey
    {
      get
      {
        // Without a resource name there is no key, even when an error number is set.
        if (String.IsNullOrEmpty(resourceName))
        {
          return null;
        }
        // X8 pads to eight upper-case hex digits, so error 0x1F with resource "Res" gives
        // "SOLVADOR0000001F@Res".
        return String.Format(CultureInfo.InvariantCulture, "SOLVADOR{0:X8}@{1}", this.errorNumber, resourceName);
      }
    }

    public object[] GetCommonResourceParameters()
    {
      if (parameters == null)
      {
        return new object[] { };
      }
      // Returns a shallow copy, so callers cannot replace entries in the stored array; the objects
      // themselves are shared.
      return (object[])parameters.Clone();
    }

    public override string Message
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        // Bit 31 is tested before bit 30, so a number with both bits set is reported as a
        // communication layer error. Bit 29 falls through to the generic text; for example,
        // 0x20000005 gives "Communication error 0x20000005 OtherMasterActive: " followed by the
        // base message.
        if ((this.errorNumber & 0x80000000) != 0)
        {
          sb.AppendFormat("Communication error on communcation layer 0x{0:X}", this.errorNumber);
        }
        else if ((this.errorNumber & 0x40000000) != 0)
        {
          sb.AppendFormat("Communication error on remoting layer 0x{0:X}", this.errorNumber);
        }
        else
        {
          sb.AppendFormat("Communication error 0x{0:X}", this.errorNumber);
        }
        // Enum.IsDefined needs a value of the enum's underlying type, which is uint here. For
        // duplicated codes, GetName may return either name.
        if (Enum.IsDefined(typeof(StandardCommunicationErrors), this.errorNumber))
        {
          sb.Append(" ");
          sb.Append(System.Enum.GetName(typeof(StandardCommunicationErrors), (StandardCommunicationErrors)this.errorNumber));
        }
        sb.Append(": ");
        sb.Append(base.Message);
        return sb.ToString();
      }
    }

  }
}
