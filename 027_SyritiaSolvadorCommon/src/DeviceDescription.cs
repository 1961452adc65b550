/*
 * Holds the values a device reports about itself and maps them to XML with XmlSerializer. These
 * are size limits, CPU type, scheduling and threading settings, logic analyzer state, redundancy
 * role and a list of assembly versions. Every scalar becomes an XML attribute and each assembly a
 * repeated Assembly element. Deriving from MarshalByRefObject lets an instance be used by
 * reference across application domains or remoting boundaries instead of being copied.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Syritia.Solvador.Common.LogicAnalyzer;
using Syritia.Solvador.Common.VersionHandling;

namespace Syritia.Solvador.Common
{
  public class DeviceDescription : MarshalByRefObject
  {
    private long cpuType;
    private long maxProgramSize;
    private long maxDataSize;
    private long maxRetainDataSize;
    private long maxImageSize;
    private long maxImageFilesSize;
    private bool isDownloadChangesCapable;
    private long scheduleInterval;
    private long threadingPriorityLevel;
    private string threadingType;
    private LogicAnalyzerState logicAnalyzerState;
    private List<AssemblyVersion> assemblyList;
    private string redundancyRole;

    /// <summary>
    /// Returning null gives the remoting lease an infinite lifetime, so a proxy to this object is
    /// not disconnected after the default idle timeout.
    /// </summary>
    public override object InitializeLifetimeService()
    {
      return null;
    }

    /// <summary>
    /// XmlSerializer calls this constructor and then sets only the attributes present in the XML.
    /// The values here therefore remain for any attribute a document leaves out: -1 for the CPU
    /// type and every size limit, 1000 for the schedule interval, 19 for the priority level, and
    /// empty strings or None otherwise.
    /// </summary>
    public DeviceDescription()
    {
      this.cpuType = -1;
      this.maxProgramSize = -1;
      this.maxDataSize = -1;
      this.maxRetainDataSize = -1;
      this.maxImageSize = -1;
      this.maxImageFilesSize = -1;
      this.isDownloadChangesCapable = false;
      this.scheduleInterval = 1000;
      this.threadingPriorityLevel = 19;
      this.threadingType = "";
      this.logicAnalyzerState = LogicAnalyzerState.None;
      this.assemblyList = new List<AssemblyVersion>();
      this.redundancyRole = "";
    }

    [XmlAttribute("CPUType")]
    public long CpuType
    {
      get
      {
        return this.cpuType;
      }
      set
      {
        this.cpuType = value;
      }
    }

    [XmlAttribute("MaximumProgramSize")]
    public long MaximumProgramSize
    {
      get
      {
        return this.maxProgramSize;
      }
      set
      {
        this.maxProgramSize = value;
      }
    }

    [XmlAttribute("MaximumDataSize")]
    public long MaximumDataSize
    {
      get
      {
        return this.maxDataSize;
      }
      set
      {
        this.maxDataSize = value;
      }
    }

    [XmlAttribute("MaximumRetainDataSize")]
    public long MaximumRetainDataSize
    {
      get
      {
        return this.maxRetainDataSize;
      }
      set
      {
        this.maxRetainDataSize = value;
      }
    }

    [XmlAttribute("MaximumImageSize")]
    public long MaximumImageSize
    {
      get
      {
        return this.maxImageSize;
      }
      set
      {
        this.maxImageSize = value;
      }
    }

    [XmlAttribute("MaximumImageFilesSize")]
    public long MaximumImageFilesSize
    {
      get
      {
        return this.maxImageFilesSize;
      }
      set
      {
        this.maxImageFilesSize = value;
      }
    }

    [XmlAttribute("IsDownloadChangesCapable")]
    public bool IsDownloadChangesCapable
    {
      get
      {
        return this.isDownloadChangesCapable;
      }
      set
      {
        this.isDownloadChangesCapable = value;
      }
    }

    [XmlAttribute("ScheduleInterval")]
    public long ScheduleInterval
    {
      get
      {
        return this.scheduleInterval;
      }
      set
      {
        this.scheduleInterval = value;
      }
    }

    [XmlAttribute("ThreadingPriorityLevel")]
    public long ThreadingPriorityLevel
    {
      get
      {
        return this.threadingPriorityLevel;
      }
      set
      {
        this.threadingPriorityLevel = value;
      }
    }

    [XmlAttribute("ThreadingType")]
    public string ThreadingType
    {
      get
      {
        return this.threadingType;
      }
      set
      {
        this.threadingType = value;
      }
    }

    [XmlAttribute("LogicAnalyzerState")]
    public LogicAnalyzerState LogicAnalyzerState
    {
      get
      {
        return this.logicAnalyzerState;
      }
      set
      {
        this.logicAnalyzerState = value;
      }
    }

    /// <summary>
    /// There is no setter: XmlSerializer adds each Assembly element to the list created in the
    /// constructor, and callers fill it through this getter. The items are written directly under
    /// the parent element, with no wrapping list element.
    /// </summary>
    [XmlElement("Assembly")]
    public List<AssemblyVersion> AssemblyList
    {
      get
      {
        return this.assemblyList;
      }
    }

    [XmlAttribute("RedundancyRole")]
    public string RedundancyRole
    {
      get
      {
        return this.redundancyRole;
      }
      set
      {
        this.redundancyRole = value;
      }
    }
  }
}
