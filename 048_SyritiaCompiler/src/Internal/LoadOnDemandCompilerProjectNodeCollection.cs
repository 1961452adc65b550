/*
 * Node collection that, when serialized with an ISerializationHelper in the streaming context,
 * writes each element to its own stream. On deserialization it holds default placeholders and
 * reads the real element the first time its position is indexed. While helper is set, the
 * collection is in lazy mode: indices maps names to positions and streamNames maps pending
 * positions to stream names. The mutating overrides shift both maps so positions stay aligned, and
 * once no pending entry is left all three fields are cleared and the base behavior takes over.
 * Without a helper the elements are written inline as an array. With OnlyEmptyCodeWorksheets set,
 * the array holds fresh default elements instead.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization; 
using System.Collections; 
using System.Security.Permissions;
using System.Diagnostics;
using System.Xml.Linq;

namespace Syritia.Compiler.Internal
{
    /// <summary>
    /// A specialized collection that loads elements dynamically on demand.
    /// </summary>
    /// <typeparam name="T">The type of elements to be stored in the collection.</typeparam>
    [Serializable]
    class LoadOnDemandCompilerProjectNodeCollection<T> :
        Syritia.Compiler.Model.CompilerProjectNodeCollection<T>, ISerializable, IDeserializationCallback
        where T : Syritia.Compiler.Model.CompilerProjectNode, new()
    {    
           
        /// <summary>
        /// Name-to-position map for lookups by name while elements are pending. It is filled only
        /// by GetObjectData, and for duplicate names the first position wins.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, int> indices;
        /// <summary>
        /// Maps a position to the stream name of an element that has not been read yet. The entry
        /// disappears once that position is loaded or assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<int, string> streamNames;
        /// <summary>
        /// A non-null value means lazy mode. It is cleared together with both maps.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ISerializationHelper helper;

        public LoadOnDemandCompilerProjectNodeCollection(Syritia.Compiler.Model.CompilerProjectNode parent)
            : base(parent)
        {
            this.helper = null;
        }

        /// <summary>
        /// This must mirror GetObjectData: the same helper test decides between reading the two
        /// maps and reading the inline "items" array.
        /// </summary>
        protected LoadOnDemandCompilerProjectNodeCollection(SerializationInfo info, StreamingContext context) {             
              ISerializationHelper helper = context.Context as ISerializationHelper;
            if (helper != null && !helper.OnlyEmptyCodeWorksheets)
            {
                this.helper = helper;
                // A deserialized Dictionary fills itself only in its own OnDeserialization, which
                // this class's OnDeserialization calls before using the maps.
                this.indices = (Dictionary<string, int>)info.GetValue("indices",
                  typeof(Dictionary<string, int>));
                this.streamNames = (Dictionary<int, string>)info.GetValue("streamNames",
                  typeof(Dictionary<int, string>));
            }
            else
            {
                AddRange((T[])info.GetValue("items",
                    typeof(T[])));
            }
        }

        public override T this[string name]
        {
            get
            {
                T result = null;
                if (this.helper != null)
                {
                    // In lazy mode, a name missing from indices yields null without falling back
                    // to the base lookup.
                    if (this.indices.ContainsKey(name)) {
                        // Going through the int indexer loads the element first if it is still
                        // pending.
                        result = this[this.indices[name]];
                    }
                }
                else
                {
                    result = base[name];
                }
                return result;
            }
        }

        public override T this[int index]
        {
            get
            {
                T result = null;
                if (this.helper != null && this.streamNames.ContainsKey(index))
                {
                    // The as cast gives null for a stream object that is not a T, and that null
                    // then replaces the placeholder.
                    result = this.helper.ReadSeperateStream(this.streamNames[index]) as T;
                    // Storing through the setter removes the stream entry, so later reads go to
                    // base. This can also end lazy mode.
                    this[index] = result;                    
                }               
                else
                {
                    result = base[index];
                }
                return result;
            }
            set
            {
                if (this.helper != null)
                {
                    // Assigning to a pending position discards its stream, so a later read cannot
                    // overwrite the assigned value.
                    if (this.streamNames.ContainsKey(index))
                    {
                        this.streamNames.Remove(index);
                    }
                    if (this.streamNames.Count == 0)
                    {
                        this.indices = null;
                        this.streamNames = null;
                        this.helper = null;
                    }
                }
                base[index] = value;
            }
        }

        public override void Clear()
        {
            // Once no positions remain there is nothing left to load, so lazy mode ends as well.
            base.Clear();
            this.indices = null;
            this.streamNames = null;
            this.helper = null;
        }

        public override void RemoveAt(int index)
        {
            base.RemoveAt(index);
            if (this.streamNames != null)
            {
                List<KeyValuePair<int, string>> oldValues = new List<KeyValuePair<int, string>>();
                foreach (KeyValuePair<int, string> onSeperateStream in this.streamNames)
                {
                    // Entries at or after the removed position are taken out and then re-added one
                    // lower, and the removed position's own entry is dropped. Example: with
                    // pending positions 1 and 3, RemoveAt(1) leaves only position 2 pending.
                    if (onSeperateStream.Key >= index)
                    {
                        oldValues.Add(onSeperateStream);                        
                    }
                }
                foreach (KeyValuePair<int, string> onSeperateStream in oldValues)
                {
                    this.streamNames.Remove(onSeperateStream.Key);
                }
                // The removed item's name leaves indices, and the names after it move down by one.
                foreach (string key in new List<string>(this.indices.Keys))
                {
                    if (this.indices[key] == index)
                    {
                        this.indices.Remove(key);
                    }
                    else if (this.indices[key] > index)
                    {
                        this.indices[key] = this.indices[key] - 1;
                    }
                }
                foreach (KeyValuePair<int, string> onSeperateStream in oldValues)
                {
                    if (onSeperateStream.Key != index)
                    {
                        this.streamNames.Add(onSeperateStream.Key-1, onSeperateStream.Value);
                    }
                }
                // If the removed element was the last pending one, the collection returns to base
                // behavior.
                if (this.streamNames.Count == 0)
                {
                    this.indices = null;
                    this.streamNames = null;
                    this.helper = null;
                }
            }
        }

        /// <summary>
        /// Goes through RemoveAt, so the stream and name positions move as they do there.
        /// </summary>
        public override bool Remove(T item)
        {
            int index = this.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            this.RemoveAt(index);
            return true;
        }

        public override void Insert(int index, T item)
        {
            // Pending positions and name positions at or after index move up by one before
            // base.Insert. Example: pending at 2, Insert(0, x) leaves it pending at 3.
            if (this.streamNames != null) {

                List<KeyValuePair<int, string>> oldValues = new List<KeyValuePair<int, string>>();
                foreach (KeyValuePair<int, string> onSeperateStream in this.streamNames)
                {
                    if (onSeperateStream.Key >= index)
                    {
                        oldValues.Add(onSeperateStream);
                    }
                }
                foreach (KeyValuePair<int, string> onSeperateStream in oldValues)
                {
                    this.streamNames.Remove(onSeperateStream.Key);
                }
                foreach (KeyValuePair<int, string> onSeperateStream in oldValues)
                {
                    this.streamNames.Add(onSeperateStream.Key+1, onSeperateStream.Value);                        
                }
                foreach (string key in new List<string>(this.indices.Keys))
                {
                    if (this.indices[key] >= index)
                    {
                        this.indices[key] = this.indices[key] + 1;
                    }
                }
            }
            base.Insert(index, item);                                  
        }

        public override void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // Reading through this[i] loads every pending element, so copying ends lazy mode. An
            // array that is too short raises IndexOutOfRangeException.
            for (int i = 0; i < this.Count; ++i)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public override IEnumerator<T> GetEnumerator()
        {
            // Count is re-read on each step, and each pending element is loaded when it is
            // reached.
            for (int i = 0; i < this.Count; i++)
            {
                yield return this[i];
            }
        }       

        #region ISerializable Members

        /// <summary>
        /// Callers must hold SerializationFormatter permission.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, 
        SerializationFormatter=true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {                     
            if (null == info)
            {
                throw new ArgumentNullException("info");
            }

            ISerializationHelper helper = context.Context as ISerializationHelper;
            if (helper != null && !helper.OnlyEmptyCodeWorksheets)
            {
                // Pending items are loaded first so their real content is written.
                this.CopyTo(new T[this.Count], 0);
                // Lazy mode is entered only while writing. Reads of position i still go to base,
                // because its stream entry is added after those reads.
                this.helper = helper;
                this.indices = new Dictionary<string, int>();
                this.streamNames = new Dictionary<int, string>();

                for (int i = 0; i < this.Count; i++) {
                    T item = this[i];
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        // Elements without a name get no entry in indices, and a repeated name
                        // keeps its first position.
                        if (!this.indices.ContainsKey(this[i].Name))
                        {
                            this.indices.Add(this[i].Name, i);
                        }
                    }
                    // Every element gets its own stream and an entry, so deserialization creates
                    // one placeholder per position.
                    string name = helper.WriteSeperateStream(this[i]);
                    this.streamNames.Add(i, name);
                }

                info.AddValue("indices", this.indices, typeof(Dictionary<string, int>));
                info.AddValue("streamNames", this.streamNames, typeof(Dictionary<int, string>));

                // With helper reset, indexer reads go to base again.
                this.helper = null;
            }
            else
            {
                T[] items = new T[this.Count];

                // The element count is kept, but each element is written as a new default T and no
                // content is copied.
                if (helper != null && helper.OnlyEmptyCodeWorksheets)
                {                    
                    for (int i = 0; i < this.Count; i++) {
                        items[i] = new T();
                    }
                }
                else
                {
                    this.CopyTo(items, 0);
                }

                info.AddValue("items", items, typeof(T[]));
            }            
        }              

        #endregion

        #region IDeserializationCallback Members

        public void OnDeserialization(object sender)
        {           
            if (this.helper != null)
            {
                // Without these calls, streamNames.Count would still read 0 and no placeholders
                // would be added.
                indices.OnDeserialization(sender);
                streamNames.OnDeserialization(sender);
                                
                // Adds one placeholder per pending entry, matching positions 0 through n-1 as
                // written by GetObjectData.
                for (int i = 0; i < this.streamNames.Count; ++i)
                {
                    T temp = new T();
                    Add(temp);
                }
                // A collection that was empty when serialized in this form leaves lazy mode right
                // away.
                if (this.streamNames.Count == 0)
                {
                    this.indices = null;
                    this.streamNames = null;
                    this.helper = null;
                }
            }
        }

        #endregion        
    }
}
