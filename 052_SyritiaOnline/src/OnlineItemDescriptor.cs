/*
 * Mutable description of one online item. It holds an id and data type, a source span given by
 * start and end line and column, and a display width. It also holds kind flags, forcing and
 * overwriting permissions, enumeration values with their base type, true and false labels, units,
 * value ranges and alarm limits. The copy constructor takes each property from another descriptor
 * and gives the copy its own enumeration dictionary, filled with the source's entries.
 */
using System.Collections.Generic;

namespace Syritia.Online
{
  public class OnlineItemDescriptor
  {
    /// <summary>
    /// EnumerationValues is set here and has a private setter. Callers therefore get a non-null
    /// dictionary they can fill but cannot replace.
    /// </summary>
    public OnlineItemDescriptor()
    {
      this.EnumerationValues = new Dictionary<string, string>();
    }

    public OnlineItemDescriptor(OnlineItemDescriptor onlineItemDescriptor)
    {
      this.EnumerationValues = new Dictionary<string, string>();

      // A null source leaves a default descriptor with an empty enumeration dictionary, instead of
      // throwing.
      if (onlineItemDescriptor == null)
      {
        return;
      }

      this.DataType = onlineItemDescriptor.DataType;
      this.EndColumn = onlineItemDescriptor.EndColumn;
      this.EndLine = onlineItemDescriptor.EndLine;
      this.FalseLabel = onlineItemDescriptor.FalseLabel;
      this.IsArray = onlineItemDescriptor.IsArray;
      this.IsStructure = onlineItemDescriptor.IsStructure;
      this.IsEnumeration = onlineItemDescriptor.IsEnumeration;
      this.IsForcingAllowed = onlineItemDescriptor.IsForcingAllowed;
      this.IsOverwritingAllowed = onlineItemDescriptor.IsOverwritingAllowed;
      this.IsString = onlineItemDescriptor.IsString;
      this.ItemId = onlineItemDescriptor.ItemId;
      this.StartColumn = onlineItemDescriptor.StartColumn;
      this.StartLine = onlineItemDescriptor.StartLine;
      this.TrueLabel = onlineItemDescriptor.TrueLabel;
      this.Width = onlineItemDescriptor.Width;
      // Ranges and Limits are structs, so these assignments give the copy its own values.
      this.Ranges = onlineItemDescriptor.Ranges;
      this.AlarmLimits = onlineItemDescriptor.AlarmLimits;
      this.Units = onlineItemDescriptor.Units;
      this.EnumerationBaseDataType = onlineItemDescriptor.EnumerationBaseDataType;

      // Entries are added one at a time, so later changes to either dictionary do not affect the
      // other. A source whose dictionary is null leaves the copy's dictionary empty.
      if (onlineItemDescriptor.EnumerationValues != null)
      {
        foreach (var kvp in onlineItemDescriptor.EnumerationValues)
        {
          this.EnumerationValues.Add(kvp);
        }
      }
    }

    public string ItemId
    {
      get;
      set;
    }

    public string DataType
    {
      get;
      set;
    }

    public int StartLine
    {
      get;
      set;
    }

    public int StartColumn
    {
      get;
      set;
    }

    public int EndLine
    {
      get;
      set;
    }

    public int EndColumn
    {
      get;
      set;
    }

    public int Width
    {
      get;
      set;
    }

    public bool IsString
    {
      get;
      set;
    }

    public bool IsEnumeration
    {
      get;
      set;
    }

    public bool IsArray
    {
      get;
      set;
    }

    public bool IsStructure
    {
      get;
      set;
    }

    public bool IsForcingAllowed
    {
      get;
      set;
    }

    public bool IsOverwritingAllowed
    {
      get;
      set;
    }

    public IDictionary<string, string>EnumerationValues
    {
      get;
      private set;
    }
   
    public string TrueLabel
    {
      get;
      set;
    }

    public string FalseLabel
    {
      get;
      set;
    }
    
    public string Units
    {
      get;
      set;
    }

    public Ranges Ranges
    {
      get;
      set;
    }

    public Limits AlarmLimits
    {
      get;
      set;
    }

    public string EnumerationBaseDataType
    {
      get;
      set;
    }
  }
}
