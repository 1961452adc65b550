/*
 * Reads a line-based metadata dump into header pairs and a tree of assembly, type, method and
 * field entries. Header lines have the form "key: value" and run up to a line starting
 * "MetaBegin:". After that come "Assembly:" lines, each followed by "Type:" lines, each followed
 * by "Method:" and "Field:" lines, until "MetaEnd:". Each nested parse step returns the line that
 * ended it, so the caller acts on it without reading again. Malformed lines that leave too few
 * tokens become a SyritiaMetaDataParserException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Syritia.Solvador.Common.MetaData
{
  public class MetaDataParser
  {
    private const string metaBeginTag = "MetaBegin:";
    private const string metaEndTag = "MetaEnd:";
    private const string assemblyTag = "Assembly:";
    private const string typeTag = "Type:";
    private const string methodTag = "Method:";
    private const string fieldTag = "Field:";

    private TextReader metaDataTextReader;
    private Dictionary<string, string> headerData;
    private List<AssemblyInfo> assemblyInfos;
    private Dictionary<string, TypeInfo> typeInfoDictionary;

    /// <summary>
    /// The type index is left null and built on the first GetTypeInfo call.
    /// </summary>
    public MetaDataParser()
    {
      headerData = new Dictionary<string, string>();
      assemblyInfos = new List<AssemblyInfo>();      
    }

    /// <summary>
    /// The reader is closed on every path, even though the caller supplied it.
    /// </summary>
    public bool LoadMetaData(TextReader metaDataTextReader)
    {
      bool retValue = false;
      try
      {
        this.metaDataTextReader = metaDataTextReader;
        retValue = parseMetaData();
      }
      finally
      {
        metaDataTextReader.Close();
        metaDataTextReader = null;
      }    
      return retValue;
    }

    /// <summary>
    /// File.OpenText throws for a missing file. The finally block skips Close when no reader was
    /// opened.
    /// </summary>
    public bool LoadMetaData(string metaDataFile)
    {
      bool retValue = false;
      try
      {
        metaDataTextReader = File.OpenText(metaDataFile);
        retValue = parseMetaData();
      }
      finally
      {
        if (metaDataTextReader != null)
        {
          metaDataTextReader.Close();
        }
        metaDataTextReader = null;
      }
      return retValue;
    }

    public IEnumerable HeaderInfos
    {
      get
      {
        return headerData;
      }
    }

    public string GetHeaderInfoValue(string itemName)
    {
      if (!headerData.ContainsKey(itemName))
      {
        return null;
      }
      return headerData[itemName];
    }

    public IEnumerable<AssemblyInfo> AssemblyInfos
    {
      get
      {
        return assemblyInfos;
      }
    }

    /// <summary>
    /// The index covers every type of every assembly, keyed by TypeInfo.Name. When two assemblies
    /// declare the same name, the one parsed later wins.
    /// </summary>
    public TypeInfo GetTypeInfo(string typeName)
    {
      if (typeInfoDictionary == null)
      {
        typeInfoDictionary = new Dictionary<string,TypeInfo>();
        foreach (AssemblyInfo assemblyInfo in assemblyInfos)
        {
          foreach (TypeInfo typeInfo in assemblyInfo.TypeInfos)
          {
            typeInfoDictionary[typeInfo.Name] = typeInfo;
          }
        }
      }

      if (!typeInfoDictionary.ContainsKey(typeName))
      {
        return null;
      }
      return typeInfoDictionary[typeName];
    }

    private bool parseMetaData()
    {
      // The previous results are cleared, so each load replaces the earlier data rather than
      // merging with it.
      headerData.Clear();
      assemblyInfos.Clear();
      if (typeInfoDictionary != null)
      {
        typeInfoDictionary = null;
      }

      string actualReadLine = metaDataTextReader.ReadLine();

      // This means some error happened, instead of a MetaData structure
      if (actualReadLine.EndsWith("failed !"))
      {
        return false;
      }

      actualReadLine = parseHeader(actualReadLine);
      parseAssemblyInfos(actualReadLine);

      return true;
    }

    /// <summary>
    /// Splits each line at its first colon only and trims the value. "Build: 12:30" gives key
    /// "Build" and value "12:30". A line without a colon fails at dataItem[1] and is reported as a
    /// header error. A repeated key keeps its last value.
    /// </summary>
    private string parseHeader(string lastReadLine)
    {
      try
      {
        char[] splitToken = new char[] { ':' };

        string actualReadLine = lastReadLine;
        while ((actualReadLine != null) && !actualReadLine.StartsWith(metaBeginTag))
        {
          if (actualReadLine.Length > 0)
          {
            string[] dataItem = actualReadLine.Split(splitToken, 2);
            headerData[dataItem[0]] = dataItem[1].Trim();
          }
          actualReadLine = metaDataTextReader.ReadLine();
        }

        return actualReadLine;
      }
      catch (IndexOutOfRangeException retException)
      {
        throw new SyritiaMetaDataParserException("Error while parsing header information.", retException);
      }
    }

    /// <summary>
    /// The first line seen is the MetaBegin line. Like any non-Assembly line, it is skipped by
    /// reading the next one.
    /// </summary>
    private void parseAssemblyInfos(string lastReadLine)
    {
      try
      {
        char[] splitToken = new char[] { ' ' };

        string actualReadLine = lastReadLine;
        while ((actualReadLine != null) && !actualReadLine.StartsWith(metaEndTag))
        {
          if (actualReadLine.Length > 0)
          {
            // Tokens are separated by single spaces, so no name or attribute list may contain a
            // space. An Assembly line needs at least three tokens; a fourth holds internal
            // attributes, and any further tokens are ignored.
            string[] splitLine = actualReadLine.Split(splitToken);

            if (splitLine[0] == assemblyTag)
            {
              AssemblyInfo assemblyInfo = null;

              if (splitLine.Length > 3)
              {
                assemblyInfo = new AssemblyInfo(this, splitLine[1], splitLine[2], splitLine[3]);
              }
              else
              {
                assemblyInfo = new AssemblyInfo(this, splitLine[1], splitLine[2]);
              }

              assemblyInfos.Add(assemblyInfo);
              // The returned line is the next Assembly, MetaEnd or null. The loop tests it
              // directly instead of reading a new line.
              actualReadLine = parseTypeInfos(assemblyInfo);
            }
            else
            {
              actualReadLine = metaDataTextReader.ReadLine();
            }
          }
          else
          {
            actualReadLine = metaDataTextReader.ReadLine();
          }
        }
      }
      catch (IndexOutOfRangeException retException)
      {
        throw new SyritiaMetaDataParserException("Error while parsing assembly information.", retException);
      }
    }

    private string parseTypeInfos(AssemblyInfo assemblyInfo)
    {
      try
      {
        char[] splitToken = new char[] { ' ' };

        // Starts on the line after the Assembly line. It stops without consuming the next Assembly
        // or MetaEnd line, so that line is handed back to the caller.
        string actualReadLine = metaDataTextReader.ReadLine();
        while ((actualReadLine != null) &&
               !actualReadLine.StartsWith(metaEndTag) &&
               !actualReadLine.StartsWith(assemblyTag))
        {
          if (actualReadLine.Length > 0)
          {
            string[] splitLine = actualReadLine.Split(splitToken);

            if (splitLine[0] == typeTag)
            {
              TypeInfo typeInfo = null;
              if (splitLine.Length > 3)
              {
                typeInfo = new TypeInfo(this, assemblyInfo, splitLine[1], splitLine[2], splitLine[3]);
              }
              else
              {
                typeInfo = new TypeInfo(this, assemblyInfo, splitLine[1], splitLine[2]);
              }

              assemblyInfo.AddTypeInfoItem(typeInfo);
              actualReadLine = parseMethodsAndFields(typeInfo);
            }
            else
            {
              actualReadLine = metaDataTextReader.ReadLine();
            }
          }
          else
          {
            actualReadLine = metaDataTextReader.ReadLine();
          }
        }

        return actualReadLine;
      }
      catch (IndexOutOfRangeException retException)
      {
        throw new SyritiaMetaDataParserException("Error while parsing type information.", retException);
      }
    }

    private string parseMethodsAndFields(TypeInfo typeInfo)
    {
      try
      {
        char[] splitToken = new char[] { ' ' };

        string actualReadLine = metaDataTextReader.ReadLine();
        while ((actualReadLine != null) &&
               !actualReadLine.StartsWith(metaEndTag) &&
               !actualReadLine.StartsWith(assemblyTag) &&
               !actualReadLine.StartsWith(typeTag))
        {
          if (actualReadLine.Length > 0)
          {
            // "Field: INT counter size=2,offset=4" gives type "INT", name "counter" and attributes
            // "size=2,offset=4". A Method line needs four tokens and may carry internal attributes
            // as a fifth. Other line kinds are ignored.
            string[] splitLine = actualReadLine.Split(splitToken);

            if (splitLine[0] == methodTag)
            {
              MethodInfo methodInfo = null;
              if (splitLine.Length > 4)
              {
                methodInfo = new MethodInfo(this, typeInfo, splitLine[1], splitLine[2], splitLine[3], splitLine[4]);
              }
              else
              {
                methodInfo = new MethodInfo(this, typeInfo, splitLine[1], splitLine[2], splitLine[3]);
              }

              typeInfo.AddMethodInfoItem(methodInfo);
            }
            else if (splitLine[0] == fieldTag)
            {
              FieldInfo fieldInfo = new FieldInfo(this, typeInfo, splitLine[1], splitLine[2], splitLine[3]);
              typeInfo.AddFieldInfoItem(fieldInfo);
            }
          }
          // Unlike the outer loops, this always advances, because methods and fields have no child
          // lines to hand back.
          actualReadLine = metaDataTextReader.ReadLine();
        }

        return actualReadLine;
      }
      catch (IndexOutOfRangeException retException)
      {
        throw new SyritiaMetaDataParserException("Error while parsing method and field information.", retException);
      }
    }
  }
}
