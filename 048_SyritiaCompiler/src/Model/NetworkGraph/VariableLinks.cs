/*
 * Defines the link kinds of a network graph: a plain, structured or array-indexed variable, an
 * output edge of another vertex, a jump to a label, or a return from the POU. Each sealed class
 * reports its kind through Kind. Accept throws on a null visitor and otherwise hands
 * ExecuteVisitorActions a call to the visitor method for its own type. Only ArrayVariableLink has
 * child nodes, its index expressions, which it also visits, copies user data into and re-parents
 * after deserialization.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using Syritia.Compiler.Model.Statements;

namespace Syritia.Compiler.Model.NetworkGraph
{
    /// <summary>
    /// Link to a plain variable; the node name is the variable name.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class SimpleVariableLink : VariableLink
    {
        public SimpleVariableLink(string variableName)
        {
            // The variable name is kept as the node name, not in a field of its own.
            Name = variableName;
        }

        public SimpleVariableLink() : this(string.Empty) { }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            ExecuteVisitorActions(
                temp => temp.VisitSimpleVariableLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }

        public override LinkKind Kind
        {
            get { return LinkKind.SimpleVariable; }
        }
    }

    /// <summary>
    /// Link to a field of a structured variable; the node name is the variable name.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class StructuredVariableLink : VariableLink
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fieldName;

        /// <summary>
        /// Variable and field are held apart: for variable Motor and field Speed, the link holds
        /// Name Motor and FieldName Speed.
        /// </summary>
        public StructuredVariableLink(string variableName, string fieldName)
        {
            Name = variableName;
            this.fieldName = fieldName;
        }

        public StructuredVariableLink() : this(string.Empty, string.Empty) { }

        /// <summary>
        /// Settable after construction; the parameterless constructor starts it as an empty string.
        /// </summary>
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            ExecuteVisitorActions(
                temp => temp.VisitStructuredVariableLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }

        public override LinkKind Kind
        {
            get { return LinkKind.StructuredVariable; }
        }
    }

    /// <summary>
    /// Link to an element of an array variable; the node name is the variable name.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ArrayVariableLink : VariableLink, IDeserializationCallback
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Expression> indices;

        public ArrayVariableLink(string variableName, params Expression[] indices)
        {
            Name = variableName;
            // A null index array leaves the field null until Indices is read. Any other array,
            // even the empty one the parameterless constructor passes, creates the collection at
            // once with this link as parent.
            if (indices != null)
            {
                this.indices = new CompilerProjectNodeCollection<Expression>(this);
                this.indices.AddRange(indices);
            }
        }

        public ArrayVariableLink() : this(string.Empty, new Expression[0]) { }

        /// <summary>
        /// Gets the index expressions, one per dimension.
        /// </summary>
        public CompilerProjectNodeCollection<Expression> Indices
        {
            get
            {
                if (indices == null)
                {
                    indices = new CompilerProjectNodeCollection<Expression>(this);
                }
                return indices;
            }
        }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // The index expressions are listed before the link itself. The raw field is passed, so
            // visiting creates no empty collection.
            ExecuteVisitorActions(
                temp => VisitItemHelper(indices, temp),
                temp => temp.VisitArrayVariableLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            // The source must be an ArrayVariableLink. Index expressions are paired by position,
            // so index i of this link takes the user data of the source's index i, and the source
            // needs at least as many indices.
            ArrayVariableLink source = (ArrayVariableLink)sourceNode;
            if (indices != null)
            {
                for (int i = 0; i < indices.Count; i++)
                {
                    indices[i].CopyUserData(source.indices[i]);
                }
            }
            StaticCopyUserData(this, sourceNode);
        }

        /// <summary>
        /// The collection and every index expression are pointed back at this link as their parent;
        /// a null field stays null.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (indices != null)
            {
                indices.Parent = this;
                foreach (Expression item in indices)
                {
                    item.Parent = this;
                }
            }
        }

        public override LinkKind Kind
        {
            get { return LinkKind.ArrayVariable; }
        }
    }

    /// <summary>
    /// Link straight to an output edge of another vertex of the same network.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class DirectConnectionLink : Link
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string vertexName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string edgeName;

        /// <summary>
        /// Unlike the other links, no node name is set: the target is named only by the vertex and
        /// by the edge of that vertex.
        /// </summary>
        public DirectConnectionLink(string vertexName, string edgeName)
        {
            this.vertexName = vertexName;
            this.edgeName = edgeName;
        }

        public DirectConnectionLink() : this(string.Empty, string.Empty) { }

        public string VertexName
        {
            get { return vertexName; }
            set { vertexName = value; }
        }

        public string EdgeName
        {
            get { return edgeName; }
            set { edgeName = value; }
        }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            ExecuteVisitorActions(
                temp => temp.VisitDirectConnectionLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }

        public override LinkKind Kind
        {
            get { return LinkKind.DirectConnection; }
        }
    }

    /// <summary>
    /// Link that jumps to a label; the node name is the label.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class JumpLink : Link
    {
        public JumpLink(string label)
        {
            // The label is kept as the node name; the link holds no other state.
            Name = label;
        }

        public JumpLink() : this(string.Empty) { }

        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            ExecuteVisitorActions(
                temp => temp.VisitJumpLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }

        public override LinkKind Kind
        {
            get { return LinkKind.Jump; }
        }
    }

    /// <summary>
    /// Link that returns from the POU.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class ReturnLink : Link
    {
        /// <summary>
        /// A return link has no name or target of its own, so the implicit parameterless
        /// constructor is its only constructor.
        /// </summary>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            ExecuteVisitorActions(
                temp => temp.VisitReturnLink(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            StaticCopyUserData(this, sourceNode);
        }

        public override LinkKind Kind
        {
            get { return LinkKind.Return; }
        }
    }
}
