using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Syritia.Compiler.Internal;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;


namespace Syritia.Compiler.Model
{
    /// <summary>
    /// Base class for IEC model nodes.
    /// </summary>
    [Serializable]
    public abstract class CompilerProjectNode : IDeserializationCallback
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="CompilerProjectNode" />.
        /// </summary>
        /// <returns>A new instance of <see cref="CompilerProjectNode" />.</returns>
        internal CompilerProjectNode()
        {
            // Starts empty rather than null so ToString and callers that read Name see an empty
            // string on a fresh node.
            this.name = String.Empty;
            // Every node starts with the empty source label; deserialization may overwrite it
            // later.
            this.sourceLabel = SourceLabel.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Used for binary format to allow for conversion when elements are added
        /// on new versions. If elements are removed then you will need to change setter
        /// and getter so for example getters uses different depending on version.
        /// </summary>
        [NonSerialized]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int Version = 5;

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        /// <value>The name of the variable.</value>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Gets the parent of the node or <see langword="null" /> if it is the top level.
        /// </summary>
        [XmlIgnore]
        public CompilerProjectNode Parent
        {
            get
            {
                return this.parent;
            }
            // Only one owner at a time: a node must be detached (parent set to null) before it can
            // be attached elsewhere. Setting the same parent again is a no-op.
            protected internal set
            {
                // Parent will not be serialized for binary serialization so check
                // for circular reference here should not break any serialization.
                if (!Object.ReferenceEquals(this.parent, value))
                {
                    // Self-parenting is rejected; longer cycles through other nodes are not
                    // detected here.
                    if (Object.ReferenceEquals(value, this))
                    {
                        throw new ArgumentException("The parent cannot be set because this would result circular reference.");
                    }
                    // Only allow move operation if existing parent is not set (a collection)
                    // or value is null (a collection). This check won't work if the
                    // previous parent is a child of value since it's a valid move operation.
                    if (this.parent != null && value != null)
                    {
                        // Moving a node straight from one owner to another throws; clear the
                        // parent first, then assign the new one.
                        throw new ArgumentException("The parent cannot be set because another node or collection owns this node.");
                    }
                    this.parent = value;
                }
            }
        }

        /// <summary>
        /// Gets user data as a dictionary.
        /// </summary>
        public IDictionary<string, object> UserData
        {
            // Created lazily so nodes without user data carry no dictionary; the field is not
            // serialized, so it is null after deserialization until read.
            get
            {
                if (this.userData == null)
                {
                    this.userData = new Dictionary<string, object>();
                }
                return this.userData;
            }
        }

        /// <summary>
        /// Gets or sets source label.
        /// </summary>
        public SourceLabel SourceLabel
        {
            get
            {
                return this.sourceLabel;
            }
            set
            {
                this.sourceLabel = value;
            }
        }

        #endregion



        /// <summary>
        /// Returns a string representation of the current node.
        /// </summary>
        /// <returns>String representation of the current node.</returns>
        public override string ToString()
        {
            // A null or empty name falls back to the type name alone, e.g. "Ns.Method" instead of
            // "Ns.Method, Name=\"Run\"".
            if (!String.IsNullOrEmpty(this.name))
            {
                return String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "{0}, Name=\"{1}\"",
                    base.ToString(),
                    this.name);
            }
            return base.ToString();
        }

        #region Cloning members

        /// <summary>
        /// Deep copy by a binary serialization round trip, so every reachable serializable field is
        /// copied. Parent and user data are NonSerialized, so the clone has no parent and user data
        /// is copied by hand afterwards.
        /// </summary>
        public virtual CompilerProjectNode Clone()
        {
            CompilerProjectNode newNode = null;
            // 10240 bytes is only the initial capacity; the stream grows for larger graphs.
            using (MemoryStream memoryStream = new MemoryStream(10240))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(memoryStream, this);
                // Rewind so Deserialize reads from the start of what was just written.
                memoryStream.Position = 0;
                newNode = binaryFormatter.Deserialize(memoryStream) as CompilerProjectNode;

                // User data must be copied after deserialization because the round trip drops it;
                // entry values are shared, not cloned.
                newNode.CopyUserData(this);
            }

            return newNode;
        }

        /// <summary>
        /// Each node type copies user data for itself and for the child nodes it owns, pairing
        /// children by index.
        /// </summary>
        internal abstract void CopyUserData(CompilerProjectNode sourceNode);

        /// <summary>
        /// Copy user data from <paramref name="sourceNode" /> to <paramref name="destinationNode" />.
        /// </summary>
        /// <param name="destinationNode">User data will be copied into this destination node.</param>
        /// <param name="sourceNode">User data will copied from this source node.</param>
        internal static void StaticCopyUserData(CompilerProjectNode destinationNode, CompilerProjectNode sourceNode)
        {
            // A source without user data leaves the destination untouched.
            if (sourceNode.userData != null)
            {
                if (destinationNode.userData == null)
                {
                    destinationNode.userData = new Dictionary<string, object>();
                }
                foreach (KeyValuePair<string, object> kvp in sourceNode.userData)
                {
                    // Add throws on a duplicate key, so copying into a destination that already
                    // holds one of the keys fails.
                    destinationNode.userData.Add(kvp.Key, kvp.Value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the user data value from the specified key.
        /// </summary>
        /// <param name="key">User data key.</param>
        /// <returns>The user data value. If it is not found <see langword="null" /> is returned.</returns>
        public object GetUserDataValue(string key)
        {
            object returnValue = null;
            // Checks null first so a lookup never creates the dictionary; an absent key gives
            // null, as does a stored null value.
            if ((this.userData != null) && this.userData.ContainsKey(key))
            {
                returnValue = this.userData[key];
            }
            return returnValue;
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// Implements IDeserializationCallback interface for CompilerProjectNode.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // No generic implementation here.
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Serializes protected fields in CompilerProjectNode.
        /// </summary>
        /// <param name="info">SerializationInfo.</param>
        internal void SerializeFields(SerializationInfo info)
        {
            string typePrefix = String.Empty;

            // Derived types prefix the keys with the base class name and "+", e.g.
            // "CompilerProjectNode+name", keeping them apart from a derived field of the same
            // name.
            if (GetType() != typeof(CompilerProjectNode))
            {
                typePrefix = typeof(CompilerProjectNode).Name + "+";
            }

            info.AddValue(typePrefix + "name", this.name, typeof(String));
            info.AddValue(typePrefix + "sourceLabel", this.sourceLabel, typeof(SourceLabel));
        }

        /// <summary>
        /// Deserializes and restores serializable field members for this type.
        /// </summary>
        /// <param name="info">SerializationInfo.</param>
        internal void DeserializeFields(SerializationInfo info)
        {
            string typePrefix = String.Empty;

            // Must build the same prefix as SerializeFields, or no entry matches and the fields
            // keep their constructor defaults.
            if (GetType() != typeof(CompilerProjectNode))
            {
                typePrefix = typeof(CompilerProjectNode).Name + "+";
            }

            // Unknown entries are ignored, so streams with extra values still load.
            foreach (SerializationEntry serializationEmtry in info)
            {
                if (serializationEmtry.Name == typePrefix + "name")
                {
                    this.name = (string)serializationEmtry.Value;
                }
                else if (serializationEmtry.Name == typePrefix + "sourceLabel")
                {
                    this.sourceLabel = (SourceLabel)serializationEmtry.Value;
                }
            }
        }

        internal static void VisitItemHelper<T>(CompilerProjectNodeCollection<T> collection, CompilerProjectNodeVisitor visitor)
            where T : CompilerProjectNode
        {
            if (collection != null)
            {
                // Checks Count on every pass and tests cancellation before each item, so a cancel
                // stops before the next child is visited.
                for (int index = 0; index < collection.Count; index++)
                {
                    if (visitor.IsCanceled)
                    {
                        return;
                    }
                    T item = collection[index];
                    item.Accept(visitor);
                }
            }
        }

        internal static void VisitItemHelper<T>(T item, CompilerProjectNodeVisitor visitor)
            where T : CompilerProjectNode
        {
            // A null child is skipped rather than visited.
            if (item != null)
            {
                item.Accept(visitor);
            }
        }

        internal static void ExecuteVisitorActions(Action<CompilerProjectNodeVisitor> action, CompilerProjectNodeVisitor visitor)
        {
            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] { action }, visitor);
        }

        internal static void ExecuteVisitorActions(Action<CompilerProjectNodeVisitor> action1, Action<CompilerProjectNodeVisitor> action2, CompilerProjectNodeVisitor visitor)
        {
            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] { action1, action2 }, visitor);
        }

        internal static void ExecuteVisitorActions(Action<CompilerProjectNodeVisitor> action1, Action<CompilerProjectNodeVisitor> action2, Action<CompilerProjectNodeVisitor> action3, CompilerProjectNodeVisitor visitor)
        {
            ExecuteVisitorActions(new Action<CompilerProjectNodeVisitor>[] { action1, action2, action3 }, visitor);
        }

        internal static void ExecuteVisitorActions(
            IEnumerable<Action<CompilerProjectNodeVisitor>> actions,
            CompilerProjectNodeVisitor visitor)
        {
            foreach (Action<CompilerProjectNodeVisitor> action in actions)
            {
                // Cancellation is checked between actions, so an action already running is not
                // interrupted.
                if (visitor.IsCanceled)
                {
                    break;
                }
                action(visitor);
            }
        }

        #endregion

        #region Private fields for properties

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        /// <summary>
        /// Not serialized: the deserialization callbacks of owner nodes set it again after loading.
        /// </summary>
        [NonSerialized]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CompilerProjectNode parent;

        /// <summary>
        /// Not serialized, so clones and loaded nodes start without user data unless copied.
        /// </summary>
        [NonSerialized]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, object> userData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SourceLabel sourceLabel;

        #endregion

        public abstract void Accept(CompilerProjectNodeVisitor visitor);
    }
}
