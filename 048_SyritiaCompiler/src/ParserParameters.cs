using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syritia.Compiler
{
  /// <summary>
  /// Parameters provided to the parser.
  /// </summary>
  [Serializable]
  public class ParserParameters
  {
    #region [ Fields ]

    /// <summary>
    /// Allocated lazily by the Properties getter.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<string, string> properties;

    #endregion

    #region [ Initialization ]

    /// <summary>
    /// Initializes a new instance of the <see cref="ParserParameters"/> class.
    /// </summary>
    /// <param name="identifierType">The recommended <see cref="T:Syritia.Compiler.IdentifierType" /> used when encountering
    /// identifiers that are not variable names.</param>
    public ParserParameters(IdentifierType identifierType)
    {
      // The parameterless constructor passes IdentifierType.Iec here.
      this.IdentifierType = identifierType;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParserParameters"/> class.  The <see cref="IdentifierType" /> is
    /// set to <see cref="Syritia.Compiler.IdentifierType.Iec"/>
    /// </summary>
    public ParserParameters() : this(IdentifierType.Iec)
    {
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Gets or sets the recommended <see cref="T:Syritia.Compiler.IdentifierType" /> used when encountering
    /// identifiers that are not variable names.
    /// </summary>
    public IdentifierType IdentifierType { get; set; }

    /// <summary>
    /// Gets the properties.
    /// </summary>
    public IDictionary<string, string> Properties
    {
      get
      {
        // Created on first access so Properties never returns null; the keys compare
        // case-sensitively with the default comparer.
        if (this.properties == null)
        {
          this.properties = new Dictionary<string, string>();
        }
        return this.properties;
      }
    }

    #endregion
  }
}
