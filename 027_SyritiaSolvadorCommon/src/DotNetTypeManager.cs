/*
 * Wraps a dictionary of reflected types and builds two further lookups from it: program units
 * recognised by marker attributes, and loaded assemblies keyed by simple name. UpdatePouList and
 * CheckAssemblyNames rebuild those lookups. They must run before GetPouFromList or the dump
 * methods can find anything there. CheckAssemblyNames also raises AssemblyNameError when an
 * assembly's file name differs from its name. The remaining getters read types, enum values and
 * field or property values by name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Syritia.Solvador.Common
{
  public class DotNetTypeManager
  {
    public event AssemblyNameErrorHandler AssemblyNameError;

    private Dictionary<string, Type> typeList;
    private Dictionary<string, Type> pouList;
    private Dictionary<string, Assembly> assemblyList;

    /// <summary>
    /// The given dictionary is kept by reference, so entries the caller adds later are visible here
    /// and through TypeList. A null argument gives an empty list, and then every lookup returns
    /// null or 0.
    /// </summary>
    public DotNetTypeManager(Dictionary<string, Type> typeList)
    {
      if (typeList != null)
      {
        this.typeList = typeList;
      }
      else
      {
        this.typeList = new Dictionary<string, Type>();
      }

      pouList = new Dictionary<string, Type>();
      assemblyList = new Dictionary<string, Assembly>();
    }

    #region Public methods
    /// <summary>
    /// The file is overwritten, not appended to. The POU and assembly sections come out empty
    /// unless UpdatePouList and CheckAssemblyNames ran beforehand.
    /// </summary>
    public void DumpToFile(string fileName)
    {
      StreamWriter sw = new StreamWriter(fileName, false, System.Text.Encoding.Default);

      sw.WriteLine("-------------------------------------------------------------------------------------------");
      sw.WriteLine("Type list");
      sw.WriteLine("-------------------------------------------------------------------------------------------");

      foreach (Type actualType in typeList.Values)
      {
        sw.WriteLine(actualType.FullName);
      }

      sw.WriteLine("-------------------------------------------------------------------------------------------");
      sw.WriteLine();
      sw.WriteLine();
      sw.WriteLine();
      sw.WriteLine();

      sw.WriteLine("-------------------------------------------------------------------------------------------");
      sw.WriteLine("POU list");
      sw.WriteLine("-------------------------------------------------------------------------------------------");

      foreach (KeyValuePair<string, Type> pouItem in pouList)
      {
        sw.WriteLine(string.Format("{0,-24}  -->  {1}", pouItem.Key, pouItem.Value.FullName));
      }

      sw.WriteLine("-------------------------------------------------------------------------------------------");
      sw.WriteLine();
      sw.WriteLine();
      sw.WriteLine();
      sw.WriteLine();

      sw.WriteLine("-------------------------------------------------------------------------------------------");
      sw.WriteLine("Assembly list");
      sw.WriteLine("-------------------------------------------------------------------------------------------");

      foreach (Assembly assembly in assemblyList.Values)
      {
        sw.WriteLine(assembly.FullName);
        sw.WriteLine("\t--> " + assembly.Location);
        sw.WriteLine();
      }

      sw.WriteLine("-------------------------------------------------------------------------------------------");
      sw.WriteLine();
      sw.WriteLine();
      sw.WriteLine();
      sw.WriteLine();

      sw.WriteLine("-------------------------------------------------------------------------------------------");
      sw.WriteLine(string.Format("Types:      {0,5}", typeList.Count));
      sw.WriteLine(string.Format("POUs:       {0,5}", pouList.Count));
      sw.WriteLine(string.Format("Assemblies: {0,5}", assemblyList.Count));
      sw.WriteLine("-------------------------------------------------------------------------------------------");

      sw.Close();
    }

    /// <summary>
    /// Writes one PouInfo element per entry, with the lowercase key as Name and the type's full
    /// name as Namespace.
    /// </summary>
    public void DumpPouList(string fileName)
    {
      XmlWriter xmlWriter = null;

      try
      {
        XmlWriterSettings xmlSettings = new XmlWriterSettings();
        xmlSettings.Encoding = System.Text.Encoding.UTF8;
        xmlSettings.Indent = true;
        xmlSettings.IndentChars = "\t";
        xmlSettings.NewLineChars = Environment.NewLine;
        xmlSettings.NewLineOnAttributes = false;
        xmlSettings.ConformanceLevel = ConformanceLevel.Auto;

        xmlWriter = XmlWriter.Create(fileName, xmlSettings);

        xmlWriter.WriteStartDocument();
        xmlWriter.WriteStartElement("PouInfoList");

        foreach (KeyValuePair<string, Type> pouItem in pouList)
        {
          xmlWriter.WriteStartElement("PouInfo");
          xmlWriter.WriteAttributeString("Name", pouItem.Key);
          xmlWriter.WriteAttributeString("Namespace", pouItem.Value.FullName);
          xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        xmlWriter.WriteEndDocument();
        xmlWriter.Close();
      }
      catch (Exception)
      {
        // Failures are not passed on: the writer is closed and the method returns normally,
        // possibly leaving a partial file.
        if (xmlWriter != null)
        {
          xmlWriter.Close();
          xmlWriter = null;
        }
      }
    }

    /// <summary>
    /// All three marker types must be present in typeList; if any is missing, the POU list stays
    /// empty after the Clear.
    /// </summary>
    public void UpdatePouList()
    {
      pouList.Clear();

      Type functionType = GetTypeFromList("System.Iec61131Lib.FUNCTION");
      Type functionBlockType = GetTypeFromList("System.Iec61131Lib.FUNCTION_BLOCK");
      Type programType = GetTypeFromList("System.Iec61131Lib.PROGRAM");

      // GetCustomAttributes(true) also returns inherited attributes, so a class deriving from a
      // marked program unit is listed too.
      if ((functionType != null) && (functionBlockType != null) && (programType != null))
      {
        foreach (Type actualType in typeList.Values)
        {
          object[] attributes = actualType.GetCustomAttributes(true);
          if ((attributes != null) && (attributes.Length > 0))
          {
            for (int x = 0; x < attributes.Length; x++)
            {
              if ((attributes[x].GetType() == functionType) ||
                  (attributes[x].GetType() == functionBlockType) ||
                  (attributes[x].GetType() == programType))
              {
                // Keys are the lowercase simple type name, so namespaces are dropped. With types
                // A.Motor and B.MOTOR, both map to "motor" and only the one enumerated first is
                // kept.
                string key = actualType.Name.ToLowerInvariant();
                if (!string.IsNullOrEmpty(key))
                {
                  if (!pouList.ContainsKey(key))
                  {
                    // Add
                    pouList.Add(key, actualType);
                    break;
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the assembly list from the assemblies of all known types, examining each distinct
    /// simple name once.
    /// </summary>
    public void CheckAssemblyNames()
    {
      assemblyList.Clear();

      foreach (Type actualType in typeList.Values)
      {
        Assembly assembly = actualType.Assembly;
        if (assembly != null)
        {
          AssemblyName assemblyName = new AssemblyName(assembly.FullName);
          if (!assemblyList.ContainsKey(assemblyName.Name.ToLower()))
          {
            assemblyList.Add(assemblyName.Name.ToLower(), assembly);

            string assemblyFileName = Path.GetFileNameWithoutExtension(assembly.Location);
            string loadedAssemblyName = assemblyName.Name;

            // Compares case-insensitively. For example, an assembly named Plc.Core loaded from
            // plccore.dll gives "plccore" against "plc.core" and raises the event with
            // ("Plc.Core", "plccore").
            if (assemblyFileName.ToLower() != loadedAssemblyName.ToLower())
            {
              OnAssemblyNameError(loadedAssemblyName, assemblyFileName);
            }
          }
        }
      }
    }

    /// <summary>
    /// Lookup is by exact, case-sensitive full name. The result is null for a null, empty or
    /// unknown name.
    /// </summary>
    public Type GetTypeFromList(string typeName)
    {
      Type retValue = null;
      if (!string.IsNullOrEmpty(typeName))
      {
        if (typeList.ContainsKey(typeName))
        {
          retValue = typeList[typeName];
        }
      }
      return retValue;
    }

    /// <summary>
    /// Returns null when the marker attribute type is absent from typeList or no type carries it.
    /// </summary>
    public Type GetResGlobalVarsType()
    {
      Type retValue = null;

      Type resGlobalVarsType = GetTypeFromList("System.Iec61131Lib.ResGlobalVars");

      if (resGlobalVarsType != null)
      {
        foreach (Type actualType in typeList.Values)
        {
          object[] attributes = actualType.GetCustomAttributes(true);
          if ((attributes != null) && (attributes.Length > 0))
          {
            for (int x = 0; x < attributes.Length; x++)
            {
              if (attributes[x].GetType() == resGlobalVarsType)
              {
                retValue = actualType;
                // This break leaves only the attribute loop while the outer loop continues, so the
                // last matching type in typeList order is returned.
                break;
              }
            }
          }
        }
      }

      return retValue;
    }

    /// <summary>
    /// Matches case-insensitively by lowering the name the same way UpdatePouList lowers its keys.
    /// </summary>
    public Type GetPouFromList(string pouName)
    {
      Type retValue = null;
      if (!string.IsNullOrEmpty(pouName))
      {
        string key = pouName.ToLowerInvariant();

        if (pouList.ContainsKey(key))
        {
          retValue = pouList[key];
        }
      }
      return retValue;
    }

    public int GetEnumValue(string enumName, string value)
    {
      Type enumType = GetTypeFromList(enumName);
      // Enum.Parse throws ArgumentNullException for an unknown enumName and ArgumentException for
      // a value that is neither a member name nor a number.
      return Convert.ToInt32(Enum.Parse(enumType, value));
    }

    /// <summary>
    /// Returns 0 when the type or member is not found. Pass null as instance to read a static
    /// member.
    /// </summary>
    public int GetIntegerFieldValue(string typeName, string fieldName, object instance)
    {
      int retValue = 0;
      Type type = GetTypeFromList(typeName);
      if (type != null)
      {
        // A public field takes precedence over a property of the same name. The unboxing cast
        // throws if the value is not exactly an int, for example a short.
        FieldInfo fieldInfo = type.GetField(fieldName);
        if (fieldInfo != null)
        {
          retValue = (int)fieldInfo.GetValue(instance);
        }
        else
        {
          PropertyInfo propertyInfo = type.GetProperty(fieldName);
          if (propertyInfo != null)
          {
            retValue = (int)propertyInfo.GetValue(instance, null);
          }
        }
      }
      return retValue;
    }

    public string GetStringFieldValue(string typeName, string fieldName, object instance)
    {
      string retValue = null;
      Type type = GetTypeFromList(typeName);
      if (type != null)
      {
        FieldInfo fieldInfo = type.GetField(fieldName);
        if (fieldInfo != null)
        {
          // The as cast gives null for non-string values, so null can mean missing type, missing
          // member, a null value or a value of another type.
          retValue = fieldInfo.GetValue(instance) as string;
        }
        else
        {
          PropertyInfo propertyInfo = type.GetProperty(fieldName);
          if (propertyInfo != null)
          {
            retValue = propertyInfo.GetValue(instance, null) as string;
          }
        }
      }
      return retValue;
    }
    #endregion

    #region Event raising methods
    /// <summary>
    /// Called once per distinct assembly whose file name and name differ. Nothing happens if no
    /// handler is attached.
    /// </summary>
    protected virtual void OnAssemblyNameError(string assemblyName, string assemblyFileName)
    {
      if (AssemblyNameError != null)
      {
        AssemblyNameError(assemblyName, assemblyFileName);
      }
    }
    #endregion

    #region Properties
    public Dictionary<string, Type> TypeList
    {
      get
      {
        return typeList;
      }
    }
    #endregion
  }
}
