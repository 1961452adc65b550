/*
 * Event data carrying one TraceSource; the internal constructor lets only this assembly create it,
 * and the property returns the source unchanged.
 */
using System;
using System.Diagnostics;

namespace Syritia.Fdt.Container
{
   public class TraceSourceAddedEventArgs : EventArgs
   {
      private TraceSource traceSource;
      internal TraceSourceAddedEventArgs(TraceSource traceSource)
      {
         this.traceSource = traceSource;
      }

      public TraceSource TraceSource
      {
         get
         {
            return traceSource;
         }
      }
   }
}
