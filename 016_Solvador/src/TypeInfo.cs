/*
 * Static queries over nuint type handles: conversion between Type and handle, lookup by name,
 * fields, size and type code. Name-based lookups without a domain argument supply the current
 * domain handle from Environment and pass on to internal overloads. GetField with a string
 * converts the name to terminated UTF-8 and forwards to the byte* overload. Apart from
 * GetHandleFromType, the lookups return null or zero.
 */
using System;
using System.Runtime.CompilerServices;

namespace Solvador {

  public static class TypeInfo {
    // Returns a new instance of System.Type.
    public static Type GetTypeFromHandle(nuint rtthandle) { return null; }

    [Managed]
    public static unsafe nuint GetHandleFromType(Type type) {
      if (type == null) throw new ArgumentNullException();
      // Returns the pointer held in the type's RuntimeTypeHandle. A null type throws
      // ArgumentNullException first, before TypeHandle is touched.
      return new UIntPtr(type.TypeHandle.Value.ToPointer());
    }

    public static ushort GetType(nuint rtihndl) { return 0; }

    [Managed]
    public static ushort GetTypeCode(nuint rtihndl) { return GetType(rtihndl); }

    [Managed]
    public static unsafe  nuint GetType(byte* typeName) {
      // Overload resolution picks the internal (nuint, byte*) version because the domain handle is
      // passed first.
      return GetType(Environment.GetCurrentDomainHandle(), typeName);
    }
    [Managed]
    public static nuint GetTypeAnsi(string typeName)
    {
      return GetTypeAnsi(Environment.GetCurrentDomainHandle(), typeName);
    }
    internal static unsafe nuint GetType(nuint appDomain, byte* typeName)
    {
      return UIntPtr.Zero;
    }

    internal static nuint GetTypeAnsi(nuint appDomain, string typeName)
    {
      return UIntPtr.Zero;
    }
    internal static nuint GetMainEntryType(nuint appDomain) { return UIntPtr.Zero; }

    [Managed]
    public static nuint GetMainEntryType() {
      return GetMainEntryType(Environment.GetCurrentDomainHandle());
    }
    public static int GetFieldAmount(nuint rtthandle) { return 0; }

    [Managed]
    public static unsafe nuint GetField(nuint rtthndl, string name) {
      // Converts to UTF-8 and pins it; a zero terminator is appended, so the native lookup gets
      // a terminated string.
      byte[] utf8str = System.Text.Encoding.UTF8.GetBytes(name);
      // Array.Resize fills the added byte with zero: "id" becomes three bytes, with a trailing 0.
      Array.Resize(ref utf8str, utf8str.Length + 1);
      fixed(byte* pStr = utf8str) {
        // The pinned pointer is valid only inside this fixed block, so the callee must not keep it
        // after returning.
        return GetField(rtthndl, pStr);
      }
    }

    public static nuint GetFieldAnsi(nuint rtthndl, string ansiName) { return UIntPtr.Zero; }

    public static unsafe nuint GetField(nuint rtthndl, byte* utf8Name) { return UIntPtr.Zero; }

    public static nuint GetFieldInfo(nuint rthndl, int index) { return UIntPtr.Zero; }

    public static int GetSize(nuint rtihndl) { return 0; }
  }
}
