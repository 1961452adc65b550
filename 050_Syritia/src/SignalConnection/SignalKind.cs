/*
 * Classifies signals as Simple, Split or Grouped; Unknown is listed first, so it is the default.
 */
namespace Syritia.SignalConnection
{
    public enum SignalKind
    {
        Unknown,
        Simple,
        Split,
        Grouped
    }
}
