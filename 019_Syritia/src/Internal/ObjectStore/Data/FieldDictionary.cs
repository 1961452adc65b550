/*
 * An ordered list of name/value pairs that stores field values by copy, looked up by a linear scan
 * with ordinal string equality. Add and SetValue keep names unique and store nulls and value types
 * as they are. Other objects are stored through IContextCloneable.Clone(context) when a context is
 * passed, else through ICloneable.Clone, and anything else throws ArgumentException. TryGetValue
 * with a context clones again on the way out. WriteValue, Load and ReadValue skip both the
 * duplicate check and the cloning: they append raw pairs and remove the first match when it is
 * read, like a queue keyed by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Data {

    [Serializable]
    public class FieldDictionary : IEnumerable<KeyValuePair<string, Object>> {
        #region Fields
        
        /// <summary>
        /// Insertion order is kept. Names are unique only while pairs come in through Add or
        /// SetValue, and every lookup takes the first match.
        /// </summary>
        private List<KeyValuePair<string, Object>> fields;
        #endregion
        #region Constructors
        
        internal FieldDictionary() {
            fields = new List<KeyValuePair<string, Object>>();
        }
        
        /// <summary>
        /// The new list copies the pairs, so both dictionaries share the same value instances.
        /// </summary>
        private FieldDictionary(FieldDictionary original) {
            fields = new List<KeyValuePair<string, Object>>(original.fields);
        }
        
        #endregion
        #region Methods
        
        internal bool Contains(string name) {
            foreach (KeyValuePair<String, Object> pair in fields) {
                if (pair.Key == name) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns the stored instance itself, not a clone. A missing name gives default(T), while
        /// a value of the wrong type throws InvalidCastException.
        /// </summary>
        internal T GetValue<T>(string name) {
            Object value;
            if (TryGetValue(name, out value)) {
                return (T)value;
            }
            else {
                return default(T);
            }
        }
        
        /// <summary>
        /// Without a context only ICloneable is accepted, so a value that implements just
        /// IContextCloneable is rejected here.
        /// </summary>
        internal void Add(string name, object value) {
            if (this.Contains(name)) {
                throw new ArgumentException("A field with the same name already exist.", "name");
            }
            if (value == null || value is ValueType) {
                fields.Add(new KeyValuePair<string, Object>(name, value));
            }
            else {
                ICloneable cloneable = value as ICloneable;
                if (cloneable != null) {
                    fields.Add(new KeyValuePair<string, Object>(name, cloneable.Clone()));
                }
                else {
                    throw new ArgumentException("Invalid type.", "value");
                }
            }
        }

        /// <summary>
        /// IContextCloneable is checked before ICloneable, so a value implementing both is copied
        /// with the context.
        /// </summary>
        internal void Add(Object context, string name, object value) {
            if (Contains(name)) {
                throw new ArgumentException("A field with the same name already exist.", "name");
            }

            if (value == null || value is ValueType) {
                fields.Add(new KeyValuePair<string, Object>(name, value));
            }
            else {
                IContextCloneable contextCloneable = value as IContextCloneable;
                if (contextCloneable != null) {
                    fields.Add(new KeyValuePair<string, Object>(name, contextCloneable.Clone(context)));
                }
                else {
                    ICloneable cloneable = value as ICloneable;
                    if (cloneable != null) {
                        fields.Add(new KeyValuePair<string, Object>(name, cloneable.Clone()));
                    }
                    else {
                        throw new ArgumentException("Invalid type.", "value");
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the value in place, so the field keeps its position. The return right after the
        /// write is required: a write through the List indexer changes the list's version, and
        /// continuing the foreach would throw InvalidOperationException.
        /// </summary>
        internal void SetValue(Object context, string name, object value) {
            int index = 0;
            foreach (KeyValuePair<string, object> pair in fields) {
                if (pair.Key == name) {
                    if (value == null || value is ValueType) {
                        fields[index] = new KeyValuePair<string, Object>(name, value);
                    }
                    else {
                        IContextCloneable contextCloneable = value as IContextCloneable;
                        if (contextCloneable != null) {
                            fields[index] = new KeyValuePair<string, Object>(name, contextCloneable.Clone(context));
                        }
                        else {
                            ICloneable cloneable = value as ICloneable;
                            if (cloneable != null) {
                                fields[index] = new KeyValuePair<string, Object>(name, cloneable.Clone());
                            }
                            else {
                                throw new ArgumentException("Invalid type.", "value");
                            }
                        }
                    }
                    return;
                }

                index++;
            }

            // No pair had this name, so the value is appended; Add scans the list once more for
            // the name.
            Add(context, name, value);
        }

        internal void SetValue(string name, object value) {
            int index = 0;
            foreach (KeyValuePair<string, object> pair in fields) {
                if (pair.Key == name) {
                    if (value == null || value is ValueType) {
                        fields[index] = new KeyValuePair<string, Object>(name, value);
                    }
                    else {
                        ICloneable cloneable = value as ICloneable;
                        if (cloneable != null) {
                            fields[index] = new KeyValuePair<string, Object>(name, cloneable.Clone());
                        }
                        else {
                            throw new ArgumentException("Invalid type.", "value");
                        }
                    }
                    return;
                }

                index++;
            }

            Add(name, value);
        }
        
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() {
            return fields.GetEnumerator();
        }
        
        IEnumerator IEnumerable.GetEnumerator() {
            return fields.GetEnumerator();
        }
        
        /// <summary>
        /// True means the name exists, not that the type matched: a value that fails the cast still
        /// returns true, with value set to default(T). Only InvalidCastException is swallowed;
        /// errors raised while cloning propagate.
        /// </summary>
        internal bool TryGetValue<T>(Object context, string name, out T value) {
            foreach (KeyValuePair<string, object> pair in fields) {
                if (pair.Key == name) {
                    try {
                        value = (T) CloneValue(context, pair.Value);
                    }
                    catch (InvalidCastException) {
                        value = default(T);
                    }
                    catch {
                        throw;
                    }
                    return true;
                }
            }
            value = default(T);
            return false;
        }
        
        /// <summary>
        /// Removes only the first pair with this name, which matters once WriteValue or Load have
        /// added duplicates.
        /// </summary>
        internal bool Remove(string name) {
            int index = 0;
            foreach (KeyValuePair<string, Object> pair in fields) {
                if (pair.Key == name) {
                    fields.RemoveAt(index);
                    return true;
                }
                
                index++;
            }
            return false;
        }

        /// <summary>
        /// The pair is removed before the cast, so it is consumed even when the cast fails and
        /// default(T) comes back. Removing inside the foreach is safe only because every path then
        /// returns.
        /// </summary>
        internal T ReadValue<T>(string name) {
            int index = 0;
            foreach (KeyValuePair<string, Object> pair in fields) {
                if (pair.Key == name) {
                    fields.RemoveAt(index);
                    try {
                        return (T)pair.Value;
                    }
                    catch (InvalidCastException) {
                        return default(T);
                    }
                    catch {
                        throw;
                    }
                }
                
                index++;
            }
            return default(T);
        }

        /// <summary>
        /// Appends without cloning or a duplicate check, so a name written twice is read back in
        /// write order by ReadValue.
        /// </summary>
        internal void WriteValue(string name, Object value) {
            fields.Add(new KeyValuePair<string, Object>(name, value));
        }
        
        /// <summary>
        /// A shallow copy: values are shared, unlike Clone(context), which copies each value
        /// through Add.
        /// </summary>
        internal FieldDictionary Clone() {
            return new FieldDictionary(this);
        }
        
        public FieldDictionary Clone(object context) {
            FieldDictionary clone = new FieldDictionary();
            foreach (KeyValuePair<string, object> pair in fields) {
                clone.Add(context, pair.Key, pair.Value);
            }
            return clone;
        }

        /// <summary>
        /// Adds one entry per pair. A duplicate name makes SerializationInfo.AddValue throw
        /// SerializationException.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            if (info == null) {
                throw new ArgumentNullException("info");
            }
            foreach (KeyValuePair<string, object> pair in fields) {
                info.AddValue(pair.Key, pair.Value);
            }
        }
        
        /// <summary>
        /// Makes field name match original and returns true if anything changed. Present in both:
        /// overwritten with a copy when the two instances differ. Only here: removed. Only in
        /// original: added. In neither: false. The comparison is by reference, so a boxed int 5
        /// stored in each dictionary counts as changed. After a shallow Clone() the instances are
        /// shared and compare equal.
        /// </summary>
        internal bool SetValue(object context, string name, FieldDictionary original) {
            object fieldValue;
            if (TryGetValue(name, out fieldValue)) {
                object originalFieldValue;
                if (original.TryGetValue(name, out originalFieldValue)) {
                    if (fieldValue != originalFieldValue) {
                        SetValue(context, name, originalFieldValue);
                        return true;
                    }
                }
                else {
                    Remove(name);
                    return true;
                }
            }
            else {
                object originalFieldValue;
                if (original.TryGetValue(name, out originalFieldValue)) {
                    Add(context, name, originalFieldValue);
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Same as WriteValue: a raw append with no check or copy.
        /// </summary>
        internal void Load(string name, object value) {
            fields.Add(new KeyValuePair<string, object>(name, value));
        }
        
        private bool TryGetValue(string name, out object value) {
            foreach (KeyValuePair<string, object> pair in fields) {
                if (pair.Key == name) {
                    value = pair.Value;
                    return true;
                }
            }
            value = null;
            return false;
        }
        
        /// <summary>
        /// Values stored by Add or SetValue are null, value types or cloneable. Raw values from
        /// Load or WriteValue are not checked.
        /// </summary>
        private static object CloneValue(object context, object value) {
            if (value == null || value is ValueType) {
                return value;
            }
            else {
                IContextCloneable contextCloneable = value as IContextCloneable;
                if (contextCloneable != null) {
                    return contextCloneable.Clone(context);
                }
                else {
                    return (value as ICloneable).Clone();
                }
            }
        }

        #endregion
    }
    
}
