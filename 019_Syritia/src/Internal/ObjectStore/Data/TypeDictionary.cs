/*
 * Maps numeric type ids to type entries and qualified names back to ids, and keeps a base type id
 * for each entry. Names are resolved through the shared TypeBinder. A name that does not bind is
 * still stored under its raw qualified name, so ids remain known for types that cannot be loaded.
 * Lookups by Type build the key from the type's full name and its assembly's simple name, with no
 * version. The two maps are filled and cleared together.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syritia.Internal.ObjectStore.Data {

    internal class TypeDictionary {
        #region Fields
        
        private Dictionary<Int32, TypeEntry> dict = new Dictionary<Int32, TypeEntry>();
        private Dictionary<String, Int32> reversDict = new Dictionary<String, Int32>();
        private TypeBinder binder;
        
        #endregion
        #region Constructors
        
        public TypeDictionary(TypeBinder binder) {
            this.binder = binder;
        }
        
        #endregion
        #region Properties
        
        /// <summary>
        /// A live view of the entries, in no order that the code defines.
        /// </summary>
        public ICollection Entries {
            get { return dict.Values; }
        }

        #endregion
        #region Methods
        
        /// <summary>
        /// A repeated typeId or qualified name makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void Add(Int32 typeId, String qualifiedName, Int32 baseTypeId) {
            Type type;
            if (binder.TryBindToType(qualifiedName, out type)) {
                TypeEntry entry = new TypeEntry(typeId, type, baseTypeId);
                
                dict.Add(typeId, entry);
                reversDict.Add(entry.QualifiedName, typeId);
            }
            else {
                // Keyed by the name exactly as given, because no Type is available to build
                // another form.
                dict.Add(typeId, new TypeEntry(typeId, qualifiedName, baseTypeId));
                reversDict.Add(qualifiedName, typeId);
            }
        }

        public void Add(Int32 typeId, Type type, Int32 baseTypeId) {
            TypeEntry entry = new TypeEntry(typeId, type, baseTypeId);
            
            dict.Add(typeId, entry);
            reversDict.Add(entry.QualifiedName, typeId);
        }

        public void Clear() {
            dict.Clear();
            reversDict.Clear();
        }
        
        public bool TryToFind(Type type, out Int32 typeId) {
            // For example, List<int> gives "System.Collections.Generic.List`1[[System.Int32,
            // ...]], mscorlib" on .NET Framework, because FullName itself embeds the qualified
            // names of generic arguments.
            String qualifiedName = type.FullName + ", " + type.Assembly.GetName().Name;
            return reversDict.TryGetValue(qualifiedName, out typeId);
        }
        
        public bool TryToFind(String qualifiedName, out Int32 typeId) {
            return reversDict.TryGetValue(qualifiedName, out typeId);
        }
        
        /// <summary>
        /// Both indexers and the Get methods throw KeyNotFoundException for an unknown key; use
        /// TryToFind when a key may be absent.
        /// </summary>
        public Type this[Int32 typeId] {
            get { return dict[typeId].Type; }
        }
        
        public Int32 this[String qualifiedName] {
            get { return reversDict[qualifiedName]; }
        }

        public Int32 GetBaseTypeId(int typeId) {
            return dict[typeId].BaseTypeId;
        }
        
        public string GetQualifiedName(int typeId) {
            return dict[typeId].QualifiedName;
        }
        
        #endregion

    }
    
}
