using System;
using System.Runtime.Serialization;
using Syritia.Components;

namespace Syritia.UserManagementUI
{
  ///<summary>
  /// The base Exception of this Library.
  ///</summary>
  ///<remarks>
  /// If you create your own subclasses of the Syritia Library Exceptions please follow
  /// the Exception pattern and use the same constructors!
  ///</remarks>
  [Serializable]
  public sealed class SyritiaUserManagementUIException : SyritiaException
  {
    /// <summary>
    /// Private because the class is sealed; the formatter calls it when deserializing.
    /// </summary>
    private SyritiaUserManagementUIException (SerializationInfo info, StreamingContext context)
      : base (info, context)
    { }

    public SyritiaUserManagementUIException (string message, Exception innerException)
      : base (message, innerException)
    { }

    public SyritiaUserManagementUIException (string message)
      : base (message)
    { }

    /// <summary>
    /// All four constructors pass straight to the base class, following the exception pattern the
    /// remarks ask for.
    /// </summary>
    public SyritiaUserManagementUIException ()
      : base ()
    { }
  }
}
