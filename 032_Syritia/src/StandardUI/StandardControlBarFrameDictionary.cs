/*
 * Presents a framework ControlBarFrameDictionary as a generic IDictionary with string keys and
 * IControlBarFrame2 values. Every member forwards to the wrapped dictionary. Values are cast to
 * ControlBarFrame on the way in and to IControlBarFrame2 on the way out, so stored objects must be
 * of both types or the casts throw. Keys, Values and the enumerator build list snapshots, so
 * iterating them is unaffected by later changes, and editing those lists does not reach the
 * dictionary.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
    /// <summary>
    /// Holds no state of its own; Count, IsReadOnly and every lookup come from the wrapped
    /// dictionary.
    /// </summary>
    internal class StandardControlBarFrameDictionary : IDictionary<String, IControlBarFrame2>
    {
        #region Fields
        /// <summary>
        /// The constructor keeps the given instance, so entries added here appear in that
        /// dictionary for everyone holding it.
        /// </summary>
        private readonly Syritia.UIFramework.Implementation.ControlBarFrameDictionary dictionary;
        #endregion

        #region Constructors
        internal StandardControlBarFrameDictionary(Syritia.UIFramework.Implementation.ControlBarFrameDictionary baseDictionary)
        {
            this.dictionary = baseDictionary;
        }
        #endregion

        #region IDictionary<string,IControlBarFrame> Members

        /// <summary>
        /// 添加KeyValuePair<string, ControlBarFrame>(key,value)插入集合中..
        /// </summary>
        /// <param name="key">String键</param>
        /// <param name="value">IControlBarFrame2对象</param>
        public void Add(string key, IControlBarFrame2 value)
        {
            // The cast throws InvalidCastException for a value that is not a ControlBarFrame; a
            // null value passes the cast.
            dictionary.Add(key, (ControlBarFrame)value);
        }

        /// <summary>
        /// 判断key是否存在于集合中.
        /// </summary>
        /// <param name="key">String键</param>
        public bool ContainsKey(string key)
        {
            return dictionary.ContainsKey(key);
        }

        /// <summary>
        /// 获取键的集合..
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                // Copies the keys into a new list sized to the current count, giving a snapshot.
                List<string> keys = new List<string>(dictionary.Keys.Count);
                foreach (string key in dictionary.Keys)
                {
                    keys.Add(key);
                }

                return keys;
            }
        }

        /// <summary>
        /// 通过key移除之前插入的KeyValuePair<string, IControlBarFrame2>(key,value)..
        /// </summary>
        /// <param name="key">String键</param>
        public bool Remove(string key)
        {
            // Checking first lets the method report false for a missing key without relying on
            // what the base Remove does with it.
            if (dictionary.ContainsKey(key))
            {
                dictionary.Remove(key);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 通过key获取之前插入的KeyValuePair<string, IControlBarFrame2>(key,value)中的value值..
        /// </summary>
        /// <param name="key">string值 匹配判断条件</param>
        /// <param name="value">IControlBarFrame2 值</param>
        public bool TryGetValue(string key, out IControlBarFrame2 value)
        {
            // An unknown key returns false with value set to null, without going through the
            // indexer.
            if (dictionary.ContainsKey(key))
            {
                value = (IControlBarFrame2)dictionary[key];
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// 获取集合中的值
        /// </summary>
        public ICollection<IControlBarFrame2> Values
        {
            get
            {
                List<IControlBarFrame2> values = new List<IControlBarFrame2>(dictionary.Values.Count);

                // The foreach casts each stored value to IControlBarFrame2 and throws on any value
                // that is not one.
                foreach (IControlBarFrame2 value in this.dictionary.Values)
                {
                    values.Add(value);
                }

                return values;
            }
        }

        /// <summary>
        /// 找到集合中的String 键值,获取并设置KeyValuePair<string, ControlBarFrame>(key,value)中的value值...
        /// </summary>
        public IControlBarFrame2 this[string key]
        {
            get
            {
                return (IControlBarFrame2)dictionary[key];
            }
            set
            {
                // The cast runs before the base indexer is called, so a value that is not a
                // ControlBarFrame throws before anything is stored.
                dictionary[key] = (ControlBarFrame)value;
            }
        }

        #endregion

        #region ICollection<KeyValuePair<string,IControlBarFrame>> Members

        /// <summary>
        /// 添加KeyValuePair<string, ControlBarFrame>(key,value)..
        /// </summary>
        public void Add(KeyValuePair<string, IControlBarFrame2> item)
        {
            dictionary.Add(item.Key, (ControlBarFrame)item.Value);
        }

        /// <summary>
        /// 清空集合
        /// </summary>
        public void Clear()
        {
            dictionary.Clear();
        }

        /// <summary>
        /// 通过Key判断匹配之前插入的KeyValuePair<string, IControlBarFrame>(key,value)中的value是否存在集合中..
        /// </summary>
        /// <param name="item">键值对</param>
        public bool Contains(KeyValuePair<string, IControlBarFrame2> item)
        {
            // A pair matches only when the key exists and its stored value Equals the given value;
            // the right key with a different frame gives false.
            return dictionary.ContainsKey(item.Key) && dictionary[item.Key].Equals(item.Value);
        }

        /// <summary>
        /// 将集合中的元素复制到数组的指定位置..
        /// </summary>
        public void CopyTo(KeyValuePair<string, IControlBarFrame2>[] array, int arrayIndex)
        {
            // All checks run before any copying, so a bad argument leaves the array untouched. For
            // example, 3 entries into an array of length 4 at index 2 fail the last check, because
            // 2 + 3 > 4.
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }
            if (array.Rank > 1)
            {
                throw new ArgumentException("Rank of \"array\" is multidimensional");
            }
            if (arrayIndex >= array.Length)
            {
                throw new ArgumentException("\"arrayIndex\" is equal to or greater than the length of array.");
            }
            if (arrayIndex + dictionary.Count > array.Length)
            {
                throw new ArgumentException("The number of elements in the source collection is greater than the available space from \"arrayIndex\" to the end of the destination array.");
            }

            int index = arrayIndex;
            // Entries are written in the wrapped dictionary's enumeration order, starting at
            // arrayIndex.
            foreach (DictionaryEntry de in dictionary)
            {
                array[index] = new KeyValuePair<string, IControlBarFrame2>((string)de.Key, (IControlBarFrame2)de.Value);
                index++;
            }
        }

        /// <summary>
        /// 获取集合中存在的KeyValue键值对的数量..
        /// </summary>
        public int Count
        {
            get { return dictionary.Count; }
        }

        /// <summary>
        /// 获取一个值,指示集合是否为只读..
        /// </summary>
        public bool IsReadOnly
        {
            get { return dictionary.IsReadOnly; }
        }

        /// <summary>
        /// 移除之前插入的KeyValuePair<string, IControlBarFrame>(key,value)中的value值..
        /// </summary>
        public bool Remove(KeyValuePair<string, IControlBarFrame2> item)
        {
            // Removes only when both key and value match, using Contains above.
            if (this.Contains(item))
            {
                dictionary.Remove(item.Key);
                return true;
            }

            return false;
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,IControlBarFrame>> Members

        /// <summary>
        /// 获取键值对的枚举器,<string, ControlBarFrame>(key,value)..
        /// 返回IEnumerator接口是一个对结果集进行迭代访问的方法
        /// </summary>
        public IEnumerator<KeyValuePair<string, IControlBarFrame2>> GetEnumerator()
        {
            // Builds the full list of pairs first and enumerates that list, so the wrapped
            // dictionary can change during iteration without disturbing the loop.
            List<KeyValuePair<string, IControlBarFrame2>> list = new List<KeyValuePair<string, IControlBarFrame2>>();
            foreach (DictionaryEntry de in dictionary)
            {
                list.Add(new KeyValuePair<string, IControlBarFrame2>((string)de.Key, (IControlBarFrame2)de.Value));
            }

            return list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// 返回循环访问集合的枚举器..
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reuses the generic snapshot.
            return this.GetEnumerator();
        }

        #endregion
    }
}
