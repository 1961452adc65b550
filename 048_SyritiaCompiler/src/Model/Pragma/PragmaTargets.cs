/*
 * Flags values; Variables | ProgramOrganizationUnits yields 3, which names both targets.
 */
namespace Syritia.Compiler.Model.Pragma {
    using System;

    [Flags]
    public enum PragmaTargets
    {
        None = 0,
        Variables = 1,
        ProgramOrganizationUnits = 2,
    }
}
