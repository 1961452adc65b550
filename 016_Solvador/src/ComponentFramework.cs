/*
 * Keeps a process-wide registry that maps a Type to one object instance, stored as DictionaryEntry
 * pairs in a growable array that is scanned linearly. AddService appends, GetService returns the
 * value of the first entry whose key equals the type (or null), and RemoveService deletes matches
 * by shifting later entries down.
 */
using System;
using System.Collections;


namespace Solvador {
  [Managed]
 
    public static class ComponentFramework {
        /// <summary>
        /// Starts with 16 slots, and only the first size entries are live. Capacity doubles when
        /// full: the 17th add copies everything into 32 slots.
        /// </summary>
        static DictionaryEntry[] services = new DictionaryEntry[16];
        static int size;
        public static void AddService(Type serviceType, object serviceInstance) {
            GetService(serviceType);

            if (size >= services.Length) {
                DictionaryEntry[] newServices = new DictionaryEntry[services.Length * 2];
                Array.Copy(services, newServices, services.Length);
                services = newServices;
            }

            // Adding the same type again appends a second entry, and GetService keeps returning
            // the earlier instance.
            services[size].Key = serviceType;
            services[size].Value = serviceInstance;
            size++;
        }

        public static void RemoveService(Type serviceType) {
            for (int i = 0; i < size; i++) {
                if (serviceType.Equals(services[i].Key)) {
                    // The live count shrinks before the shift, so the inner loop moves the entries
                    // from i+1 up to the old last one.
                    size--;
                    for (int j = i; j < size; j++) {
                        services[j] = services[j + 1];
                    }
                }
            }
        }
        public static object GetService(Type serviceType) {
            for (int i = 0; i < size; i++) {
                if (serviceType.Equals(services[i].Key)) {
                    return services[i].Value;
                }
            }
            return null;
        }
    }
}
