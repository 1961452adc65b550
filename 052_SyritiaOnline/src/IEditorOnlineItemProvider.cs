/*
 * Lets an editor report the online item descriptors it offers, together with a worksheet name.
 */
using System.Collections.Generic;

namespace Syritia.Online
{
  public interface IEditorOnlineItemProvider
  {
    IEnumerable<OnlineItemDescriptor> GetOnlineItems();

    string WorksheetName { get; }
  }
}
