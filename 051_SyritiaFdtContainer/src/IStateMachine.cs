/*
 * Tracks a DTM's state, says whether an FDT method may run now, updates the state after a call and
 * raises DtmStateChanged.
 */
using System;

namespace Syritia.Fdt.Container
{
    public interface IStateMachine : ICloneable
    {
        event EventHandler<DtmStateChangedEventArgs> DtmStateChanged;

        DtmState DtmState { get; }

        bool CanExecuteMethod(FdtMethod fdtMethod);
        bool ChangeStateAfterMethodCall(FdtMethod fdtMethod, bool success);
        bool ChangeStateAfterMethodCall(FdtMethod fdtMethod);
    }
}
