/*
 * Exception derived from SystemException, created with or without a message.
 */
namespace System.Reflection {
  using System;

  public class TargetException : SystemException {
    public TargetException() {
    }

    public TargetException(String message) : base(message) {
    }
  }
}
