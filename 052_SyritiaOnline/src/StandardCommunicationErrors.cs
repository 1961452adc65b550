/*
 * Error codes as unsigned 32-bit values whose top bits name a layer. Bit 31 marks the
 * communication layer, bit 30 the remoting layer and bit 29 the common service layer; no top bit
 * marks service-specific errors. Common service codes run from 1 to 10 under 0x20000000. Service
 * codes are grouped by their hex hundreds: 0x2xx for the force list, 0x3xx for online change and
 * 0x4xx for subscriptions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Online
{
  [CLSCompliant(false), SuppressMessage("Common Practices and Code Improvements", "CPC001",
        Justification = "These values are defined by a service, the severity of the request is already given by the severity field.")
  ]
  public enum StandardCommunicationErrors : uint
  {
    None = 0x00000000,
    CommunicationLayerMask = 0x80000000,
    RemotingLayerMask = 0x40000000,
    CommonServiceLayerMask = 0x20000000,
    /// <summary>
    /// Zero, so ORing with it changes nothing. Service codes are bare numbers such as 1 or 0x201,
    /// and this member has the same value as None.
    /// </summary>
    ServiceLayerMask = 0x00000000,

    /// <summary>
    /// Requestor expected a reply to an unsupported protocol version
    /// </summary>
    InvalidProtocolVersion = CommonServiceLayerMask | 0x0001,
    UnknownServiceHandle = CommonServiceLayerMask | 0x0002,
    UnknownMethodHandle = CommonServiceLayerMask | 0x0003,
    InvalidCommand = CommonServiceLayerMask | 0x0004,

    /// <summary>
    /// These reuse the values of InvalidProtocolVersion through InvalidCommand; for example,
    /// OutOfMemory and InvalidProtocolVersion are both 0x20000001. The enum cannot tell them apart,
    /// and Enum.GetName returns only one of the names.
    /// </summary>
    OutOfMemory = CommonServiceLayerMask | 0x0001,
    InvalidHandle = CommonServiceLayerMask | 0x0002,
    ParameterOutOfRange = CommonServiceLayerMask | 0x0003,    
    InvalidServiceState = CommonServiceLayerMask | 0x0004,
    OtherMasterActive = CommonServiceLayerMask | 0x0005,
    NoProgramOnTheDevice = CommonServiceLayerMask | 0x0006,
    ExecutionError = CommonServiceLayerMask | 0x0007,
    ReadOnly = CommonServiceLayerMask | 0x0008,
    InvalidSolvadorState = CommonServiceLayerMask | 0x0009,
    InternalError = CommonServiceLayerMask | 0x000a,


    /// <summary>
    /// Bare service codes 1 to 6 lack bit 29, so they never equal a common service code with the
    /// same low number.
    /// </summary>
    TempListServiceActive = ServiceLayerMask | 0x00000001,
    NoTempListServiceActive = ServiceLayerMask | 0x00000002,

    CannotReadVariableValues = ServiceLayerMask | 0x00000003,
    CannotWriteVariableValues = ServiceLayerMask | 0x00000004,
    CannotCreateVariableGroup = ServiceLayerMask | 0x00000005,
    CannotAccessClrData = ServiceLayerMask | 0x00000006,

    CannotAddToForceList = ServiceLayerMask | 0x00000201,
    CannotReadForceList = ServiceLayerMask | 0x00000202,


    RealtimeErrorDuringOnlineChange = ServiceLayerMask | 0x00000301,
    PrologErrorDuringOnlineChange = ServiceLayerMask | 0x00000302,
    OutOfMemoryDuringOnlineChange = ServiceLayerMask | 0x00000303,
    DuplicatingForceListErrorDuringOnlineChange = ServiceLayerMask | 0x00000304,

    TooManyPreCyclesRecorded = ServiceLayerMask | 0x00000401,
    SubscriptionHandleNotFound = ServiceLayerMask | 0x00000402,
    ClientNotFound = ServiceLayerMask | 0x00000403,
    SubscriptionCouldNotBeCreated = ServiceLayerMask | 0x00000404,
    DebugValueListError = ServiceLayerMask | 0x00000405,
    InterfaceObjectCouldNotBeCreated = ServiceLayerMask | 0x00000406
  }
}
