using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Syritia.Compiler.Model.NetworkGraph
{
    /// <summary>
    /// Represents a network graph statement.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class Network : Statement, IDeserializationCallback
    {
        #region Fields

        /// <summary>
        /// Created on first access through Vertices, with this network as the owner of the
        /// collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNodeCollection<Vertex> vertices;

        #endregion
        
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="name">
        /// The name of this network.
        /// </param>
        public Network(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public Network() : this(string.Empty) { }

        #region Properties

        /// <summary>
        /// Gets a collection of vertices which have been defined in this network.
        /// </summary>
        public CompilerProjectNodeCollection<Vertex> Vertices
        {
            get
            {
                if (vertices == null)
                {
                    vertices = new CompilerProjectNodeCollection<Vertex>(this);
                }
                return vertices;
            }
        }

        #endregion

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

            // The vertices are visited first, then the network.
            ExecuteVisitorActions(
                temp => VisitItemHelper(vertices, temp),
                temp => temp.VisitNetwork(this),
                visitor);
        }

        internal override void CopyUserData(CompilerProjectNode sourceNode)
        {
            Network network = (Network)sourceNode;

            // The vertices are copied by index, so the source network must have matching vertices
            // in the same order.
            if (vertices != null)
            {
                for (int i = 0; i < vertices.Count; i++)
                {
                    vertices[i].CopyUserData(network.vertices[i]);
                }
            }

            // The network's own user data is copied after its vertices.
            StaticCopyUserData(this, sourceNode);
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// Parent links on the collection and on each vertex are rebuilt after deserialization.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (vertices != null)
            {
                vertices.Parent = this;

                foreach (Vertex item in vertices)
                {
                    item.Parent = this;
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the kind of the statement represented.
        /// </summary>
        public override StatementKind Kind
        {
            get { return StatementKind.NetworkGraph; }
        }
    }
}
