/*
 * Defines device run states and the event data that carries a new state. It also defines a flags
 * enum that packs a PLC state code into the low four bits alongside status bits, and the
 * SolvadorExceptionType codes.
 */
using System;
using System.ComponentModel;

namespace Syritia.Online.Services
{
  #region DeviceState

  public enum DeviceState
  {
    On = 0x00,
    Loading = 0x01,
    Starting = 0x02,
    Running = 0x03,
    HaltRequested = 0x04,
    Halt = 0x05,
    Stopping = 0x06,
    Stop = 0x07,
    Resetting = 0x08,
    NotConnected = 0x09,
  }

  public class DeviceStateChangedEventArgs : EventArgs
  {
    private readonly DeviceState newDeviceState;

    public DeviceStateChangedEventArgs(DeviceState newDeviceState)
    {
      this.newDeviceState = newDeviceState;
    }

    public DeviceState NewDeviceState
    {
      get
      {
        return this.newDeviceState;
      }
    }
  }

  [Flags]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum CombinedPlcState
  {
    /// <summary>
    /// Values 0 to 8 match DeviceState's On to Resetting. NotConnected has no counterpart here.
    /// </summary>
    PlcOn = 0x0000,
    PlcLoading = 0x0001,
    PlcStarting = 0x0002,
    PlcRunning = 0x0003,
    PlcHaltRequested = 0x0004,
    PlcHalt = 0x0005,
    PlcStopping = 0x0006,
    PlcStop = 0x0007,
    PlcResetting = 0x0008,
    /// <summary>
    /// Mask the state code rather than using HasFlag. PlcRunning is 3, so HasFlag(PlcLoading) also
    /// returns true for it; (state &amp; PlcState) == PlcRunning is the correct test.
    /// </summary>
    PlcState = 0x000F,
    MasterSet = 0x0100,
    IAmMaster = 0x0200,
    HotStartPossible = 0x0400,
    ErrorsOnClr = 0x0800,
    SourceOnClr = 0x1000,
    CallstackAvailable = 0x2000,
    BreakpointSet = 0x4000,
    CallstackChanged = 0x8000,
    /// <summary>
    /// These two bits sit above bit 15, leaving bits 16 to 23 unused.
    /// </summary>
    ForceListChanged = 0x01000000,
    ForceListAvailable = 0x02000000,
  }

  #endregion

  #region SolvadorExceptionType

  public enum SolvadorExceptionType
  {
    None = 0,
    OutOfMemory = 1,
    DivisionByZero = 2,
    IndexOutOfRange = 3,
    IllegalCast = 4,
    StackOverflow = 5,
    NullReference = 6,
    MissingMethod = 7,
    ThreadCreation = 8,
    ThreadAbort = 9,
    SynchronizationLockException = 10,
    BreakpointIllegal = 11,
    Breakpoint = 12,
    External = 128,
    String = 256,
  }

  #endregion
}
