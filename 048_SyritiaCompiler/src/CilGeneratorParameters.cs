using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
    /// <summary>
    /// Stores the parameters used by the CIL Generator.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CilGeneratorParameters
    {
        #region private fields

        /// <summary>
        /// The field is hidden in the debugger. The lazily created dictionary is inspected through
        /// Properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, string> properties;

        #endregion // private fields

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CilGeneratorParameters"/> class.
        /// </summary>
        public CilGeneratorParameters()
        {
            // By default a full rebuild is requested unless the caller clears this flag.
            IsRebuild = true;
        }

        #endregion // ctor

        #region properties

        /// <summary>
        /// Indicates whether a full rebuild should be done or not.
        /// </summary>
        public bool IsRebuild { get; set; }

        /// <summary>
        /// Specifies the version of the CilGenerator that is requested.
        /// </summary>
        public Version CilGeneratorVersion { get; set; }

        /// <summary>
        /// Exposes a dictionary of additional properties.
        /// </summary>
        public IDictionary<string, string> Properties
        {
            get 
            {  
                // The dictionary is created on first access, so Properties never returns null and
                // every call returns the same instance.
                if (properties == null)
                    properties = new Dictionary<string, string>();
                return properties;
            }
        }

        #endregion // properties
    }
}
