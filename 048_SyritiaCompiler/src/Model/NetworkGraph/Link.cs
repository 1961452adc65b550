using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Syritia.Compiler.Model.NetworkGraph
{
    /// <summary>
    /// Link abstract class - all other link types deived from it.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class Link : CompilerProjectNode
    {

        #region abstract member

        /// <summary>
        /// Each concrete link type reports its kind, so callers can tell links apart without type
        /// checks.
        /// </summary>
        public abstract LinkKind Kind { get; }

        #endregion

        #region Public properties

        public bool IsNegated
        {
            get
            {
                return this.isNegated;
            }
            set
            {
                this.isNegated = value;
            }
        }

        #endregion

        #region Internal constructor

        /// <summary>
        /// Initializes a new instance of <see cref="Link"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="Link"/>.</returns>
        protected Link()
        {
        }

        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isNegated;
    }


    /// <summary>
    /// VariableLink - this is the abstract class used to represent link between a variable in
    /// a network. This link is used for inner connections as well as connections to and from networks.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class VariableLink : Link
    {
        #region Internal constructor

        /// <summary>
        /// Initializes a new instance of <see cref="VariableLink"/>.
        /// </summary>
        /// <returns>A new instance of <see cref="VariableLink"/>.</returns>
        internal VariableLink()
        {
            // New variable links start with no storage and no edge kind until set.
            this.storageType = StorageType.None;
            this.edgeType = EdgeType.None;
        }

        #endregion

        public StorageType StorageType
        {
            get
            {
                return this.storageType;
            }
            set
            {
                this.storageType = value;
            }
        }

        public EdgeType EdgeType
        {
            get
            {
                return this.edgeType;
            }
            set
            {
                this.edgeType = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StorageType storageType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EdgeType edgeType;
    }
}
