/*
 * Static entry point for registering a type under an object URI and a mode; the call returns at
 * once and keeps nothing.
 */
namespace System.Runtime.Remoting {

  using System;

    internal static class RemotingConfiguration
  {
    //**********************************************
    // Registration APIs
    //**********************************************

    internal static void RegisterWellKnownServiceType(Type type, String objectUri, WellKnownObjectMode mode)
    {
    }

  } // class RemotingConfiguration
} // namespace System.Runtime.Remoting
