using System;
using System.Windows.Forms;

namespace Syritia.UIFramework
{

  /// <summary>
  /// JumpEventArgs for the ISyritiaUIShell.Jump event.
  /// </summary>
  public sealed class JumpEventArgs : EventArgs
  {
    /// <summary>
    /// Both values are fixed at construction. Either one may be null.
    /// </summary>
    private Uri uri;
    private object tag;

    /// <summary>
    /// Target of the jump
    /// </summary>
    public Uri Uri { get { return uri; } }

    /// <summary>
    /// User defined tag.
    /// If ISyritiaSchemeJumpFactory.Create() sets 'tag' to a not null value then this value
    /// will always be passed to the event handler.
    /// </summary>
    public object Tag { get { return tag; } }

    /// <summary>
    /// Standard constructor.
    /// </summary>
    /// <param name="uri">Parameter for the uri.</param>
    /// <param name="tag">Parameter for the tag.</param>
    public JumpEventArgs(Uri uri, object tag)
    {
      this.uri = uri;
      this.tag = tag;
    }
  }

  /// <summary>
  /// The exception that is thrown when a jump target could not be found.
  /// </summary>
  [Serializable]
  public sealed class SyritiaJumpTargetNotFoundException : Syritia.Components.SyritiaException
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">Message describing the error.</param>
    /// <param name="innerException">Inner exception.</param>
    public SyritiaJumpTargetNotFoundException(
        String message,
        Exception innerException
      ) : base(message, innerException)
    { }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="message">Message describing the error.</param>
    public SyritiaJumpTargetNotFoundException(
        String message
      ) : base(message)
    { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public SyritiaJumpTargetNotFoundException()
      : base()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
    private SyritiaJumpTargetNotFoundException(
        System.Runtime.Serialization.SerializationInfo info,
        System.Runtime.Serialization.StreamingContext context
      ) : base(info, context)
    {
    }
  }
}
