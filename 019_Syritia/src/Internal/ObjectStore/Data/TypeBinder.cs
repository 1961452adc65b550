/*
 * Resolves qualified type names to Type objects and caches every successful lookup by the exact
 * name asked for. A lookup first tries Type.GetType with the full name. If that yields nothing, it
 * strips the Version, Culture and PublicKeyToken attributes and tries again. Failures are traced
 * as warnings and not cached, so the same name is tried again on the next call. BindToType joins
 * the type and assembly names and goes through the same path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Syritia.Internal.ObjectStore.Data {

    internal sealed class TypeBinder : SerializationBinder {
        #region Fields
        
        private readonly Dictionary<String, Type> dictionary = new Dictionary<String, Type>();
        
        #endregion
        #region Methods
        
        /// <summary>
        /// Exceptions from the first Type.GetType are traced and swallowed, but the retry with
        /// relaxed names is not guarded, so its exceptions reach the caller. The return value is
        /// false whenever type ends up null.
        /// </summary>
        public bool TryBindToType(string qualifiedName, out Type type) {
            if (!dictionary.TryGetValue(qualifiedName, out type)) {
                try {
                    type = Type.GetType(qualifiedName);
                }
                catch (Exception exception) {
                    Syritia.ObjectStore.Tracing.TraceWarning("Unable to get type '{0}': {1}", qualifiedName, exception.Message);
                }
                
                if (type == null) {
                    // Prevent unnecessary information in the type info.
                    string typeInfo = SuppressAttribute("Version", SuppressAttribute("Culture", SuppressAttribute("PublicKeyToken", qualifiedName)));
                    
                    // Try again with more relaxed type info.
                    type = Type.GetType(typeInfo);
                }
                
                if (type != null) {
                    // Cache the a successful type look up.
                    dictionary.Add(qualifiedName, type);
                }
                else {
                    Syritia.ObjectStore.Tracing.TraceWarning("Unable to bind '{0}' to a type.", qualifiedName);
                }
            }
            
            return type != null;
        }
        
        private static string SuppressAttribute(string attribute, string typeInfo) {
            attribute = ", " + attribute + "=";
            int index;
            while ((index = typeInfo.IndexOf(attribute, StringComparison.Ordinal)) >= 0) {
                // The searches start at index + 1 to skip the comma that begins the attribute
                // itself.
                int commaIndex = typeInfo.IndexOf(",", index + 1, StringComparison.Ordinal);
                int bracketIndex = typeInfo.IndexOf("]", index + 1, StringComparison.Ordinal);
                
                int stopIndex = -1;
                if (commaIndex >= 0 && bracketIndex >= 0) {
                    stopIndex = Math.Min(commaIndex, bracketIndex);
                }
                else if (commaIndex >= 0) {
                    stopIndex = commaIndex;
                }
                else if (bracketIndex >= 0) {
                    stopIndex = bracketIndex;
                }
                
                if (stopIndex >= 0) {
                    typeInfo = typeInfo.Substring(0, index) + typeInfo.Substring(stopIndex);
                }
                else {
                    typeInfo = typeInfo.Substring(0, index);
                }
            }
            
            return typeInfo;
        }
        
        /// <summary>
        /// Drops all cached bindings, so later lookups go back to Type.GetType.
        /// </summary>
        public void Clear() {
            dictionary.Clear();
        }

        public override Type BindToType(string assemblyName, string typeName) {
            if (assemblyName == null) {
                throw new ArgumentNullException("assemblyName");
            }
            if (typeName == null) {
                throw new ArgumentNullException("typeName");
            }
            
            Type type;
            // Failures are not reported here: an unbound name simply returns null.
            this.TryBindToType(typeName + ", " + assemblyName, out type);
            
            return type;
        }

        #endregion
    }

}
