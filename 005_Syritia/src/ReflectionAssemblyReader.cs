/*
 * Resolves a method from a library path, a class name and a method name through System.Reflection,
 * caching at three levels. It keeps assemblies by path, types by class name within an assembly,
 * and methods by name within a type. Each level creates its entry on the first request and returns
 * the stored one afterwards, so repeated lookups reuse the same objects. A missing class is cached
 * as a LoadedType holding a null type, and every method lookup on it then yields null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal class ReflectionAssemblyReader
{
    private Dictionary<String, LoadedAsmLib> m_loadedAsmLibs;

    public MethodInfo getMethodInfo(String libPath, String className, String methodName)
    {
        // A missing class or method gives null rather than an exception. Type.GetMethod by name
        // alone throws AmbiguousMatchException when the method is overloaded.
        return getAsmLib(libPath).getLoadedType(className).getLoadedMethod(methodName);
    }

    public LoadedAsmLib getAsmLib(String libPath)
    {
        if (!m_loadedAsmLibs.ContainsKey(libPath))
        {
            // If LoadFrom throws, no entry is added, so the next call for this path tries to load
            // it again.
            Assembly lib = Assembly.LoadFrom(libPath);
            LoadedAsmLib loadedLib = new LoadedAsmLib(lib);
            m_loadedAsmLibs.Add(libPath, loadedLib);
        }
        return m_loadedAsmLibs[libPath];
    }

    public ReflectionAssemblyReader()
    {
        m_loadedAsmLibs = new Dictionary<string, LoadedAsmLib>();
    }

    public class LoadedType
    {
        private Type m_type;
        private Dictionary<String, MethodInfo> m_loadedMethods;

        public LoadedType(Type type)
        {
            m_type = type;
            m_loadedMethods = new Dictionary<string, MethodInfo>();
        }

        /// <summary>
        /// Methods are cached by name like the types; a name the type lacks is cached as null.
        /// </summary>
        public MethodInfo getLoadedMethod(String methodName)
        {
            if (!m_loadedMethods.ContainsKey(methodName))
            {
                m_loadedMethods.Add(methodName, m_type != null ? m_type.GetMethod(methodName) : null);
            }
            return m_loadedMethods[methodName];
        }
    }

    public class LoadedAsmLib
    {
        private Assembly m_asmlib;
        private Dictionary<String, LoadedType> m_loadedTypes;

        public LoadedType getLoadedType(String className)
        {
            if (!m_loadedTypes.ContainsKey(className))
            {
                // Assembly.GetType returns null for an unknown name, and that null is cached
                // inside the LoadedType.
                LoadedType loadedType = new LoadedType(m_asmlib.GetType(className));
                m_loadedTypes.Add(className, loadedType);
            }
            return m_loadedTypes[className];
        }

        public LoadedAsmLib(Assembly asmlib)
        { 
            m_asmlib = asmlib;
            m_loadedTypes = new Dictionary<String,LoadedType>();
        }
    }
}
