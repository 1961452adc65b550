using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics;
using System.ComponentModel;

namespace Syritia.Compiler.Model.NetworkGraph
{
    /// <summary>
    /// Represents an edge in a instruction list or a network.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Edge : CompilerProjectNode, IDeserializationCallback
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Link> links;

        #endregion

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of this edge.
        /// </param>
        /// <param name="links">
        /// A collection of links which are to be contained in this edge.
        /// </param>
        public Edge(string name, params Link[] links)
        {
            Name = name;

            // An explicit null array leaves the collection unset until Links is first read; the
            // parameterless constructor passes an empty array instead, so the collection is
            // created at once.
            if (links != null)
            {
                this.links = new CompilerProjectNodeCollection<Link>(this);
                // Because the collection is owned by this edge, the added links are expected to
                // take this edge as their parent.
                this.links.AddRange(links);
            }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="links">
        /// A collection of links which are to be contained in this edge.
        /// </param>
        public Edge(params Link[] links) : this(string.Empty, links) { }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public Edge() : this(string.Empty, new Link[0]) { }

        #region Properties

        /// <summary>
        /// Gets a collection of elements which have been defined in this body.
        /// </summary>
        public CompilerProjectNodeCollection<Link> Links
        {
            get
            {
                if (links == null)
                {
                    links = new CompilerProjectNodeCollection<Link>(this);
                }
                return links;
            }
        }

        #endregion

        /// <summary>
        /// Determines whether this instance is a predeccessor edge of its parent vertex.
        /// </summary>
        public bool IsPredecessorEdge()
        {
            bool isPredecessorEdge = false;

            // An edge whose parent is not a Vertex, or that has no parent, counts as neither a
            // predecessor nor a successor.
            Vertex parent = Parent as Vertex;

            if (parent != null)
            {
                // Membership is looked up in the parent's Predecessors list; an edge can be a
                // child of the vertex and still appear in neither list.
                isPredecessorEdge = parent.Predecessors.Contains(this);
            }

            return isPredecessorEdge;
        }

        /// <summary>
        /// Determines whether this instance is a successor edge of its parent vertex.
        /// </summary>
        public bool IsSuccessorEdge()
        {
            bool isSuccessorEdge = false;

            Vertex parent = Parent as Vertex;

            if (parent != null)
            {
                // This checks the parent's Successors list, which is separate from Predecessors,
                // so both methods may return false.
                isSuccessorEdge = parent.Successors.Contains(this);
            }

            return isSuccessorEdge;
        }

        /// <summary>
        /// Executes the visitor action to visit this instance of this class.
        /// </summary>
        /// <param name="visitor">
        /// The visitor object. May not be null.
        /// </param>
        public override void Accept(CompilerProjectNodeVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");

            // The links are visited before the edge itself.
            ExecuteVisitorActions(
                temp => VisitItemHelper(links, temp),
                temp => temp.VisitEdge(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            Edge edge = (Edge)sourceNode;

            // The links are paired by position with the source edge's links, so both edges must
            // have the same shape.
            if (links != null)
            {
                for (int i = 0; i < links.Count; i++)
                {
                    links[i].CopyUserData(edge.links[i]);
                }
            }

            // The edge's own user data is copied after its links.
            StaticCopyUserData(this, sourceNode);
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// After deserialization the parent links on the links collection and on each link are set
        /// again.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (links != null)
            {
                links.Parent = this;

                foreach (Link item in links)
                {
                    item.Parent = this;
                }
            }
        }

        #endregion
    }
}
