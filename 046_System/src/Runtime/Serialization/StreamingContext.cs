/*
 * Value type pairing a set of context states with an optional extra object, which the one-argument
 * constructor leaves null. Equals needs the same state and the very same extra object, compared by
 * reference because both operands are typed Object.
 */
namespace System.Runtime.Serialization {
  using System;
  using System.Runtime.Remoting;
  /*

   *  This structure describes the source or destination of a serialization stream.
   *
   */
  public struct StreamingContext {
    internal Object m_additionalContext;
    internal StreamingContextStates m_state;

    public Object Context {
      get {
        return m_additionalContext;
      }
    }

    public StreamingContextStates State {
      get {
        return m_state;
      }
    }

    public StreamingContext(StreamingContextStates state) {
      m_state = state;
      m_additionalContext = null;
    }

    public StreamingContext(StreamingContextStates state, Object additional) {
      m_state = state;
      m_additionalContext = additional;
    }

    public override bool Equals(Object obj) {
      return (obj is StreamingContext) &&
             (((StreamingContext)obj).m_additionalContext == m_additionalContext) &&
             (((StreamingContext)obj).m_state == m_state);
    }

    public override int GetHashCode() {
      // Only the state is hashed, so contexts that differ only in their extra object share a hash,
      // while Equals still tells them apart.
      return (int)m_state;
    }
  }
}
