using Syritia.Fdt.Container;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syritia.Internal.Fdt.Container.Manager
{
    /// <summary>
    /// This class manages the Reference Target Values, in order to replace generated
    /// references/keys with the original value before serialisation.
    /// </summary>
    public class InvokeIdManager
    {
        #region Infrastructure

        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.InvokeIdManager", SourceLevels.Error);

        #endregion

        #region Members
        private readonly System.Resources.ResourceManager resourceManager;

        /// <summary>
        /// Hashtable which stores <key, value> pairs.
        /// </summary>
        private readonly IDictionary<string, object> invokeIdToValueTable;

        /// <summary>
        /// Store invokeIds and values in the same Hashtables
        /// </summary>
        private readonly IDictionary<object, IList<string>> valueToInvokeIdListTable;
        #endregion


        /// <summary>
        /// Default constructor.
        /// </summary>
        public InvokeIdManager(System.Resources.ResourceManager resourceManager, int defaultSize)
        {
            this.resourceManager = resourceManager;
            this.invokeIdToValueTable = new Dictionary<string, object>(defaultSize);
            this.valueToInvokeIdListTable = new Dictionary<object, IList<string>>(defaultSize);
        }
                /// <summary>
        /// Creates a new invokeId for the given value and stores the pair in this manager.
        /// </summary>
        /// <param name="value">Value which will be stored under the new invokeId.</param>
        /// <returns>The new invokeId of the given value.</returns>
        public string CreateInvokeIdForNewEntry(object value)
        {
            if (value == null)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.Value", TraceEventType.Critical);

                // throw Exception
                throw new ArgumentNullException("value");
            }

            // Ids are lower-case GUID strings, so a new id never collides with an existing one in
            // practice; every lookup below lower-cases its argument to match.
            string invokeId = Guid.NewGuid().ToString().ToLower();
            this.Add(invokeId, value);

            return invokeId;
        }

        
        /// <summary>
        /// Adds the specified value to the list.
        /// </summary>
        /// <param name="invokeId">The key of the element to add.</param>
        /// <param name="value">The value of the element to add. 
        /// The value can be null.</param>      
        private void Add(string invokeId, object value)
        {
            // An empty id is rejected the same way as a null one, with the same exception type.
            if (invokeId == null || invokeId.Length < 1)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.InvokeId", TraceEventType.Critical);

                // throw Exception
                throw new ArgumentNullException("invokeId");
            }

            if (value == null)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.value", TraceEventType.Critical);

                // throw Exception
                throw new ArgumentNullException("value");
            }

            // Keys are stored lower-case so that lookups are case-insensitive; every public lookup
            // lower-cases its argument before use.
            invokeId = invokeId.ToLower();
            // A duplicate id is refused before either table is touched, so both tables stay
            // consistent when this throws.
            if (this.invokeIdToValueTable.ContainsKey(invokeId))
            {

                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "InvokeIdToObjectManager.Add.KeyExists", TraceEventType.Error);

                // throw Exception 
                throw new ArgumentNullException("invokeId");
            }
            else
            {
                // Both tables must change together: every id in the forward table appears exactly
                // once in the list of its value in the reverse table.
                this.invokeIdToValueTable.Add(invokeId, value);

                IList<string> invokeIdList;
                // The value object is the reverse key, so lookup uses its Equals and GetHashCode;
                // two equal objects share one id list.
                if (this.valueToInvokeIdListTable.TryGetValue(value, out invokeIdList))
                {
                    foreach (string existingInvokeId in invokeIdList)
                    {
                        if (existingInvokeId == invokeId)
                        {
                            // display error
                            TraceWrapper.WriteMessageToLog(
                                traceSource, this.resourceManager, "InvokeIdToObjectManager.Add.ValueExists", TraceEventType.Error);

                            // throw Exception 
                            throw new ArgumentNullException("existingInvokeId");
                        }
                    }
                }
                else
                {
                    // Most values get a single id, hence the capacity of one.
                    invokeIdList = new List<string>(1);
                    this.valueToInvokeIdListTable.Add(value, invokeIdList);
                }
                invokeIdList.Add(invokeId);
            }
        }

        /// <summary>
        /// Returns whether the given value is contained in this manager.
        /// </summary>
        /// <param name="value">The value of the element to add.</param>
        /// <returns>true if the given value is contained.</returns>
        public bool ContainsValue(object value)
        {
            if (value == null)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.Value", TraceEventType.Error);
                // throw Exception
                throw new ArgumentNullException("value");
            }

            return (this.valueToInvokeIdListTable.ContainsKey(value));
        }

        /// <summary>
        /// Returns whether the given invokeId is contained in this manager.
        /// </summary>
        /// <param name="value">The InvokeId.</param>
        /// <returns>true if the given invokeId is contained.</returns>
        public bool ContainsInvokeId(string invokeId)
        {
            if (invokeId == null || invokeId.Length < 1)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                  traceSource, this.resourceManager, "ArgumentNullException.InvokeId", TraceEventType.Error);

                // throw Exception
                throw new ArgumentNullException("invokeId");

            }
            // Lower-cased to match the stored form of the key.
            return (this.invokeIdToValueTable.ContainsKey(invokeId.ToLower()));
        }

        /// <summary>
        /// Remove the value which is associated with the given invokeId.
        /// </summary>
        /// <param name="invokeId">The invokeId of the element to remove.</param>
        public void Remove(string invokeId)
        {
            this.GetRemovedValue(invokeId);
        }

        

        /// <summary>
        /// Returns the value that is linked to the given invokeId, but don not remove it.
        /// </summary>
        /// <param name="invokeId">The invokeId of the element to retrieve.</param>
        /// <returns>the associated value</returns>
        public object GetValue(string invokeId)
        {
            object value = null;
            // Unlike the other lookups, a null or empty id gives null here instead of throwing,
            // and so does an unknown id.
            if (!string.IsNullOrEmpty(invokeId))
            {
                invokeId = invokeId.ToLower();
                if (!this.invokeIdToValueTable.TryGetValue(invokeId, out value))
                {
                    value = null;
                }
            }
            return value;
        }
    

        public string[] GetInvokeIds(object value)
        {
            IList<string> invokeIdList = null;
            // Passing a null value throws from the dictionary lookup. The cast below relies on
            // every list being created as a List in Add.
            if (this.valueToInvokeIdListTable.TryGetValue(value, out invokeIdList))
            {
                invokeIdList = valueToInvokeIdListTable[value];
                return ((List<string>)invokeIdList).ToArray();
            }
            // An unknown value gives an empty array, never null.
            return new string[0];
        }

        internal string[] GetInvokeIds()
        {
            List<string> result = new List<string>();
            // Copies the keys, so the caller may remove entries while walking the result.
            foreach (string invokeId in this.invokeIdToValueTable.Keys)
            {
                result.Add(invokeId);
            }
            if (result.Count == 0)
            {
                return new string[0];
            }
            else
            {
                return result.ToArray();
            }
        }

        /// <summary>
        /// Returns the value that is linked to the given invokeId and remove it.
        /// </summary>
        /// <param name="invokeId">The invokeId of the element to retrieve.</param>
        /// <returns>the associated value</returns>
        public object GetRemovedValue(string invokeId)
        {
            if (String.IsNullOrEmpty(invokeId))
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.InvokeId", TraceEventType.Critical);

                // throw Exception
                throw new ArgumentNullException("invokeId");
            }

            invokeId = invokeId.ToLower();
            // An unknown id throws too, so Remove cannot be used on ids that might already be
            // gone.
            if (!this.invokeIdToValueTable.ContainsKey(invokeId))
            {

                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.InvokeId", TraceEventType.Error);

                // throw Exception
                throw new ArgumentNullException("invokeId");
            }

            IList<string> invokeIdList;
            object value = this.invokeIdToValueTable[invokeId];
            if (value == null)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.Value", TraceEventType.Error);

                // throw Exception
                throw new ArgumentNullException("value");
            }

            // The id leaves both tables; the value's reverse entry is dropped once its last id is
            // gone, so ContainsValue turns false only then.
            this.invokeIdToValueTable.Remove(invokeId);
            if (this.valueToInvokeIdListTable.TryGetValue(value, out invokeIdList))
            {
                invokeIdList.Remove(invokeId);
                if (invokeIdList.Count < 1)
                {
                    this.valueToInvokeIdListTable.Remove(value);
                }
            }
            return value;
        }
    }
}
