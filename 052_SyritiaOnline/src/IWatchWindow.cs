/*
 * Adds variables to a watch window from a data type name, a runtime Type, a watch item, or an
 * online item descriptor with a name. It can also clear all variables and test whether a data type
 * can be added.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Syritia.Online
{
  #region ITrackedValue

  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IWatchWindow
  {
    void AddVariable(string id, string name, string dataType);
    void AddVariable(string id, string name, Type type);

    void AddVariable(IWatchItem item);
    void AddVariable(OnlineItemDescriptor itemDescriptor, string name);

    void RemoveAllVariables();

    bool CanAddVariableOfType(string dataType);
  }

  #endregion
}
