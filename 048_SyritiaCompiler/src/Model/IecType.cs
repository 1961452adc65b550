using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;
using Syritia.Internal.Compiler;

namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Base class for all Iec types.
    /// </summary>
    [Serializable]
    public abstract class IecType : CompilerProjectNode
    {
        #region Internal constructor

        /// <summary>
        /// Initializes a new instance of <see cref="IecType" />.
        /// </summary>
        /// <returns>A new instance of <see cref="IecType" />.</returns>
        internal IecType()
        {
        }

        #endregion

        /// <summary>
        /// Each subclass returns a fixed value, such as Elementary in ElementaryDataType, so
        /// callers can branch on the kind without type tests.
        /// </summary>
        public abstract IecTypeKind IecTypeKind { get; }

        public bool IsPreCompiled
        {
            get
            {
                return this.isPreCompiled;
            }
            set
            {
                this.isPreCompiled = value;
            }
        }

        public bool IsCompilerGenerated
        {
            get
            {
                return this.isCompilerGenerated;
            }
            set
            {
                this.isCompilerGenerated = value;
            }
        }

        /// <summary>
        /// Backed by isSafety, which is the field with the OptionalField attribute below.
        /// </summary>
        public bool IsSafeType
        {
            get { return this.isSafety; }
            set { this.isSafety = value; }
        }

        /// <summary>
        /// There is no setter; the list is created empty on first get and then edited in place.
        /// </summary>
        public IList<string> Dependencies
        {
            get
            {
                if (this.dependencies == null)
                {
                    this.dependencies = new List<string>();
                }

                return this.dependencies;
            }
        }

        public Pragma.PragmaDictionary Pragmas
        {
            get
            {
                if (this.pragmas == null)
                {
                    this.pragmas = new Pragma.PragmaDictionary();
                }

                return this.pragmas;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isPreCompiled;

        /// <summary>
        /// OptionalField lets binary data written without this field still deserialize, and
        /// isSafety then stays false instead of the read failing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never), OptionalField(VersionAdded = (int)CompilerProjectVersion.SeventhVersion)]
        private bool isSafety;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isCompilerGenerated;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> dependencies;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Pragma.PragmaDictionary pragmas;
    }
}
