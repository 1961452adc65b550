#if !WIN_PHONE_7 && !AIR && !WIN_RT
using System.Diagnostics;

namespace Syritia.Online {
  internal class Tracing {
    private Tracing () { }

    internal static TraceSource SyritiaOnline = new TraceSource ("Syritia.Online", SourceLevels.All);
  }
}
#endif
