/*
 * Enumerations the object store shares for object and transaction status, child loading progress,
 * copy modes and message severity.
 */
namespace Syritia.Internal.ObjectStore.Model
{
  using System;
  using System.Security.Permissions;
  using Syritia.Internal.ObjectStore.Common;
  using Syritia.Internal.ObjectStore.Data;
  using Syritia.ObjectStore;

  [Serializable]
  internal enum ObjectStatus : short
  {
    Created,
    Modified,
    Saved,
    Memento,
    Removed,
    Disposed
  }

  [Serializable]
  internal enum TransactionState
  {
    created,
    active,
    committed,
    failed,
    destroyed
  }

  [Serializable]
  public enum ChildrenStatus : short
  {
    /// <summary>
    /// Empty is 0, and the aliases None and DBInfo below take the same value, so comparisons can't
    /// tell the three apart.
    /// </summary>
    Empty,
    Loading,
    Loaded,
    Finished,
    Expanded,
    // The names of another version for the state before any child is loaded.
    None = Empty,
    DBInfo = Empty
  }

  public enum CopyMode
  {
    Copy,
    Clone,
    CreateExemplar,
    CreateTransient,
    CopyModule,
    CopyTemplate
  }

  public enum MessageType
  {
    Information,
    Warning,
    Error
  }
}
