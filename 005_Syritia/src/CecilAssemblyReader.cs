/*
 * Loads an assembly with Mono.Cecil from the library path held in a MethodPath. It finds the named
 * class in the main module and picks the overload of the named method whose parameter types match
 * a list of runtime types. The constructor does all the work, and GetMethodInfo only hands back
 * the stored result. Types are matched by comparing their names as strings: Cecil's text for each
 * parameter type against System.Type.ToString.
 */
using Microsoft.CSharp;
using Mono.Cecil;
using System;

internal class CecilAssemblyReader:AssemblyReader
{
    Mono.Cecil.AssemblyDefinition m_asmlib;
    Mono.Cecil.TypeDefinition m_type;
    Mono.Cecil.MethodDefinition m_method;


    /// <summary>
    /// Reads the library of the method path and looks up its class and the method with the given
    /// parameter types; both stay null when not found.
    /// </summary>
    public CecilAssemblyReader(MethodPath methodPath, System.Type[] pRequiredParameterTypes)
    {
        m_methodPath = methodPath;
        // ReadAssembly throws if the file cannot be read or is not an assembly, and nothing here
        // catches that.
        m_asmlib = Mono.Cecil.AssemblyDefinition.ReadAssembly(methodPath.m_libPath);
        // GetType expects the full type name and returns null when the module has no such type.
        m_type = m_asmlib.MainModule.GetType(methodPath.m_className);
        if (m_type != null)
        {
            m_method = GetMethod(m_type, methodPath.m_methodName, pRequiredParameterTypes);
        }
    }

    public Mono.Cecil.MethodDefinition GetMethodInfo()
    {
        return m_method;
    }


    /// <summary>
    /// Walks the methods in declaration order and returns the first one whose name, parameter count
    /// and every parameter type string match, or null if none does.
    /// </summary>
    protected static Mono.Cecil.MethodDefinition GetMethod(Mono.Cecil.TypeDefinition pType, String pMethodName, System.Type[] pRequiredParameterTypes)
    {
        MethodDefinition lResultMethod = null;

        Mono.Cecil.MethodDefinition[] lTypeMethods = pType.Methods.ToArray();
        for (int nMethodSeqNum = 0; nMethodSeqNum < lTypeMethods.Length; nMethodSeqNum++)
        {
            Mono.Cecil.MethodDefinition lMethod = lTypeMethods[nMethodSeqNum];
            if (pMethodName.CompareTo(lMethod.Name) == 0)
            {
                // An empty array matches only parameterless overloads.
                int nParameterCount = pRequiredParameterTypes.Length;
                if (lMethod.Parameters.Count == nParameterCount)
                {
                    bool bRequiredMethodFound = true;
                    for (int nParameterSeqNum = 0; nParameterSeqNum < nParameterCount; nParameterSeqNum++)
                    {
                        Mono.Cecil.ParameterDefinition lParameterInfo = lMethod.Parameters[nParameterSeqNum];
                        System.Type lCurrentType = pRequiredParameterTypes[nParameterSeqNum];
                        // For example, an int parameter prints as "System.Int32" in Cecil, and
                        // typeof(int).ToString() gives the same text, so they compare equal.
                        String currentParameterType = lParameterInfo.ParameterType.ToString();
                        String requiredType = lCurrentType.ToString();
                        if (currentParameterType.CompareTo(requiredType) != 0)
                        {
                            bRequiredMethodFound = false;
                            break;
                        }
                    }
                    if (bRequiredMethodFound)
                    {
                        lResultMethod = lMethod;
                        // The first match wins, so later overloads with the same signature text
                        // are never considered.
                        break;
                    }
                }//if
            }//if
        }//for

        return lResultMethod;
    }
}
