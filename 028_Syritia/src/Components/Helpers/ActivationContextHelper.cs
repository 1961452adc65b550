/*
 * Looks up the class of a COM component by ProgID or CLSID in two sources: the platform's COM
 * registration and a cached list of managed component classes. FromRegistration wraps the
 * registration lookup so that any failure counts as not found. FindComponentType builds the
 * managed list on first use. A ProgID lookup tries the registration first and the managed list
 * second, while a CLSID lookup takes the reverse order. The list is shared static state guarded by
 * one lock, filled once from the assemblies loaded at that moment plus the DLLs of the DTMs folder
 * under the application's base directory.
 */
namespace Syritia.Components.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Finds the class of a COM component by its ProgID or CLSID: through the COM registration
    /// where the platform has one, else among the managed components of the application (its
    /// loaded assemblies and those in its DTMs folder), by their ProgId and Guid attributes.
    /// </summary>
    public static class ActivationContextHelper
    {
        /// <summary>
        /// Where the class is looked up first.
        /// </summary>
        public enum HandlingPreference
        {
            ActivationContextPreferred
        }

        private static readonly object lockObject = new object();
        private static List<Type> componentTypes;

        public static Type GetTypeFromProgID(string progId)
        {
            return GetTypeFromProgID(progId, HandlingPreference.ActivationContextPreferred, false);
        }

        public static Type GetTypeFromProgID(string progId, HandlingPreference handlingPreference, bool throwOnError)
        {
            Type type = null;
            // A null or empty ProgID skips both lookups and gives null, or the exception when
            // throwOnError is set.
            if (!string.IsNullOrEmpty(progId))
            {
                type = FromRegistration(() => Type.GetTypeFromProgID(progId, false));
                if (type == null)
                {
                    type = FindComponentType(t =>
                    {
                        var attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
                        // ProgIDs match ordinally ignoring case, and the first match in assembly
                        // order wins.
                        return attribute != null && string.Equals(attribute.Value, progId, StringComparison.OrdinalIgnoreCase);
                    });
                }
            }
            if (type == null && throwOnError)
            {
                throw new COMException("Class not registered: " + progId);
            }
            return type;
        }

        public static Type GetTypeFromCLSID(Guid classId, HandlingPreference handlingPreference, bool throwOnError)
        {
            // Requiring GuidAttribute keeps a class from matching by the GUID the runtime
            // generates for types without one.
            Type type = FindComponentType(t => Attribute.IsDefined(t, typeof(GuidAttribute)) && t.GUID == classId);
            if (type == null)
            {
                type = FromRegistration(() => Type.GetTypeFromCLSID(classId, false));
            }
            if (type == null && throwOnError)
            {
                throw new COMException("Class not registered: " + classId.ToString("B"));
            }
            return type;
        }

        /// <summary>
        /// Any exception from the look-up, not only a missing registration, turns into null.
        /// </summary>
        private static Type FromRegistration(Func<Type> lookUp)
        {
            try
            {
                return lookUp();
            }
            catch (Exception)
            {
                // No COM registration on this platform.
                return null;
            }
        }

        private static Type FindComponentType(Predicate<Type> match)
        {
            lock (lockObject)
            {
                // The list is built only on the first call, and assemblies loaded later are never
                // added to it.
                if (componentTypes == null)
                {
                    componentTypes = new List<Type>();
                    var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DTMs");
                    if (Directory.Exists(folder))
                    {
                        foreach (string file in Directory.GetFiles(folder, "*.dll"))
                        {
                            try
                            {
                                // Files that are not .NET assemblies throw BadImageFormatException
                                // and are left out.
                                assemblies.Add(Assembly.LoadFrom(file));
                            }
                            catch (BadImageFormatException)
                            {
                            }
                        }
                    }
                    foreach (Assembly assembly in assemblies)
                    {
                        // Dynamic assemblies are skipped, and an assembly whose exported types
                        // cannot be read is passed over rather than failing the whole search.
                        if (assembly.IsDynamic)
                        {
                            continue;
                        }
                        Type[] types;
                        try
                        {
                            types = assembly.GetExportedTypes();
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        foreach (Type t in types)
                        {
                            // Only concrete classes carrying both ComVisible and ProgId attributes
                            // are kept, so a CLSID lookup also needs a ProgId attribute.
                            if (t.IsClass && !t.IsAbstract && Attribute.IsDefined(t, typeof(ComVisibleAttribute)) && Attribute.IsDefined(t, typeof(ProgIdAttribute)))
                            {
                                componentTypes.Add(t);
                            }
                        }
                    }
                }
                return componentTypes.Find(match);
            }
        }
    }
}
