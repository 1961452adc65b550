/*
 * Defines the callback shape for PMConnect's Match and Unmatch events.
 */
using ObjectStore = Syritia.ObjectStore;


namespace Syritia.Internal.ObjectStore.PatternMatching.Events
{
  /// <summary>
  /// PMConnect passes itself as sender, plus the query and matched objects.
  /// </summary>
  public delegate void MatchEventHandler(object sender, MatchEventArgs e);
}
