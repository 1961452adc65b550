using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.NetworkGraph
{
    /// <summary>
    /// Represents a vertex of a network: a function or function block call, an assignment or a
    /// label, with its predecessor (input) and successor (output) edges.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Vertex : CompilerProjectNode, IDeserializationCallback
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VertexType type;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string typeName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Edge> predecessors;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Edge> successors;
        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">The name of this vertex (the instance name of a function block call).</param>
        /// <param name="type">The kind of this vertex.</param>
        /// <param name="typeName">The called function or function block type, if any.</param>
        public Vertex(string name, VertexType type, string typeName)
        {
            Name = name;
            this.type = type;
            this.typeName = typeName;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public Vertex() : this(string.Empty, VertexType.None, string.Empty) { }

        #region Properties
        public VertexType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }

        /// <summary>
        /// Gets the edges that lead into this vertex.
        /// </summary>
        public CompilerProjectNodeCollection<Edge> Predecessors
        {
            get
            {
                if (predecessors == null)
                {
                    predecessors = new CompilerProjectNodeCollection<Edge>(this);
                }
                return predecessors;
            }
        }

        /// <summary>
        /// Gets the edges that lead out of this vertex.
        /// </summary>
        public CompilerProjectNodeCollection<Edge> Successors
        {
            get
            {
                if (successors == null)
                {
                    successors = new CompilerProjectNodeCollection<Edge>(this);
                }
                return successors;
            }
        }
        #endregion

        /// <summary>
        /// Executes the visitor action to visit this instance of this class.
        /// </summary>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // The input edges are visited first, then the output edges, then the vertex.
            ExecuteVisitorActions(
                temp => VisitItemHelper(predecessors, temp),
                temp => VisitItemHelper(successors, temp),
                temp => temp.VisitVertex(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            Vertex source = (Vertex)sourceNode;
            if (predecessors != null)
            {
                for (int i = 0; i < predecessors.Count; i++)
                {
                    predecessors[i].CopyUserData(source.predecessors[i]);
                }
            }
            if (successors != null)
            {
                for (int i = 0; i < successors.Count; i++)
                {
                    successors[i].CopyUserData(source.successors[i]);
                }
            }
            StaticCopyUserData(this, sourceNode);
        }

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (predecessors != null)
            {
                predecessors.Parent = this;
                foreach (Edge item in predecessors)
                {
                    item.Parent = this;
                }
            }
            if (successors != null)
            {
                successors.Parent = this;
                foreach (Edge item in successors)
                {
                    item.Parent = this;
                }
            }
        }
    }
}
