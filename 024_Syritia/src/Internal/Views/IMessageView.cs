/*
 * Declares a message view contract: severity filter, item adding, error, warning and message
 * counts, a culture setting, and an event raised when the item count changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syritia.Components;
namespace Syritia.Internal.Views
{
  public interface IMessageView
  {
    event EventHandler<EventArgs> ItemCountChangedEvent;

    CultureInfo CurrentCulture { get; set; }

    void SetFilter(IList<MessageSeverity> severities);

    void AddItem(MessageItem item);

    int ErrorCount { get; }

    int WarningCount { get; }

    int MessageCount { get; }

    IList<MessageItem> MessageItems { get; }
  }
}
