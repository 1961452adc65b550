/*
 * Provides a single static trace source for the wizard, enabled at all levels; the class cannot be
 * instantiated from outside.
 */
using System.Diagnostics;
using Syritia.Components;
using System.Windows.Forms;

namespace ALROTRA.Wizard
{
    internal class Tracing
    {
        private Tracing()
        {}
           
        internal static TraceSource LEWizard = new TraceSource("ALROTRA.Wizard", SourceLevels.All);
 
    }
}
