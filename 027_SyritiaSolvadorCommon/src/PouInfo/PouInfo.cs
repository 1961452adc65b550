/*
 * Gathers code and memory size figures for program units and global variables from a compiled
 * image and stores them as gzip-compressed XML. A caller registers each unit instance with Add and
 * names the global variable type with SetGlobalVariables. ParseMetaData then resolves those names
 * in the image, sums field sizes through the recursive getFieldSize, reads whole-image totals from
 * the image header and lists the assemblies involved. SaveToGZippedXML and CreateFromGZippedXML
 * write and read the whole PouInfoList. The remoting classes return a null lifetime, so remote
 * references to them do not expire.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Diagnostics;
using System.IO.Compression;

using Syritia.Solvador.Reflection;

namespace Syritia.Solvador.Common.PouInfo
{
    /// <summary>
    /// Size figures for the global variable type, filled by ParseMetaData and serialized as XML
    /// attributes.
    /// </summary>
    public class GlobalVariablesInfo : MarshalByRefObject
    {
        /// <summary>
        /// Full type name that is looked up in the image; set through
        /// PouInfoList.SetGlobalVariables.
        /// </summary>
        private string nameSpace;

        private int nonRetainSize;
        private int retainSize;
        private int metaDataSize;

        private string assembly;

        public override object InitializeLifetimeService()
        {
            return null; // null lifetime overrides the .MarshalByRefObject
        }

        internal GlobalVariablesInfo()
        {
            nameSpace = string.Empty;
            
            nonRetainSize = 0;
            retainSize = 0;
            metaDataSize = 0;

            assembly = string.Empty;
        }

        [XmlAttribute]
        public string Namespace
        {
            get
            {
                return nameSpace;
            }
            set
            {
                nameSpace = value;
            }
        }
        [XmlAttribute]
        public int NonRetainSize
        {
            get
            {
                return nonRetainSize;
            }
            set
            {
                nonRetainSize = value;
            }
        }
        [XmlAttribute]
        public int RetainSize
        {
            get
            {
                return retainSize;
            }
            set
            {
                retainSize = value;
            }
        }
        [XmlAttribute]
        public int MetaDataSize
        {
            get
            {
                return metaDataSize;
            }
            set
            {
                metaDataSize = value;
            }
        }
        [XmlAttribute]
        public string Assembly
        {
            get
            {
                return assembly;
            }

            set
            {
                assembly = value;
            }
        }
    }
    /// <summary>
    /// One entry per distinct unit name: Add counts its instances and ParseMetaData fills in its
    /// sizes and assembly.
    /// </summary>
    public class PouInfo : MarshalByRefObject
    {
        private string name;
        private string nameSpace;
        /// <summary>
        /// Sum of the code sizes of the type's methods, computed in ParseMetaData.
        /// </summary>
        private int codeSize;

        private int nonRetainSize;
        private int retainSize;
        private int metaDataSize;

        /// <summary>
        /// Raised by one on every Add call with this name.
        /// </summary>
        private int instancesNum;

        private PouType type;

        private string assembly;

        public override object InitializeLifetimeService()
        {
            return null; // null lifetime overrides the .MarshalByRefObject
        }

        internal PouInfo()
        {
            name = string.Empty;
            nameSpace = string.Empty;
            codeSize = 0;

            nonRetainSize = 0;
            retainSize = 0;
            metaDataSize = 0;

            instancesNum = 0;

            type = PouType.None;

            assembly = string.Empty;
        }

        [XmlAttribute]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        [XmlAttribute]
        public string Namespace
        {
            get
            {
                return nameSpace;
            }
            set
            {
                nameSpace = value;
            }
        }
        [XmlAttribute]
        public int CodeSize
        {
            get
            {
                return codeSize;
            }
            set
            {
                codeSize = value;
            }
        }
        [XmlAttribute]
        public int NonRetainSize
        {
            get
            {
                return nonRetainSize;
            }
            set
            {
                nonRetainSize = value;
            }
        }
        [XmlAttribute]
        public int RetainSize
        {
            get
            {
                return retainSize;
            }
            set
            {
                retainSize = value;
            }
        }
        [XmlAttribute]
        public int MetaDataSize
        {
            get
            {
                return metaDataSize;
            }
            set
            {
                metaDataSize = value;
            }
        }
        [XmlAttribute]
        public int NumberOfInstances
        {
            get
            {
                return instancesNum;
            }
            set
            {
                instancesNum = value;
            }
        }
        [XmlAttribute]
        public PouType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        [XmlAttribute]
        public string Assembly
        {
            get
            {
                return assembly;
            }
            set
            {
                assembly = value;
            }
        }
    }
    public class PouInfoList : MarshalByRefObject
    {
        /// <summary>
        /// Registered units in the order of their first Add; serialized as PouInfo elements.
        /// </summary>
        private List<PouInfo> internalList;
        /// <summary>
        /// Appended to by each successful ParseMetaData and never cleared here, so repeated calls
        /// add more entries.
        /// </summary>
        private List<ReferencedAssemblyInfo> assemblyList;
        private StringBuilder metaDumpStringBuilder;
        private GlobalVariablesInfo globalVariablesInfo;
        private TotalInfo totalInfo;
        /// <summary>
        /// Type names currently being expanded by getFieldSize, outermost first; used to skip types
        /// already on the path.
        /// </summary>
        private List<string> fieldTypeChain = new List<string>();

        public override object InitializeLifetimeService()
        {
            return null; // null lifetime overrides the .MarshalByRefObject
        }

        public PouInfoList()
        {
            internalList = new List<PouInfo>();
            assemblyList = new List<ReferencedAssemblyInfo>();
            metaDumpStringBuilder = new StringBuilder();
            globalVariablesInfo = new GlobalVariablesInfo();
            totalInfo = new TotalInfo();
        }

        /// <summary>
        /// Units are matched by name only: a second Add with the same name reuses the entry,
        /// overwrites its namespace and type with the new values and raises the count, e.g. two
        /// Adds of "Pump" leave one entry with NumberOfInstances 2.
        /// </summary>
        public void Add(string pouName, string pouNameSpace, PouType pouType)
        {
            PouInfo item = null;
            foreach (PouInfo pouInfo in internalList)
            {
                if (pouInfo.Name == pouName)
                {
                    item = pouInfo;
                    break;
                }
            }
            if (item == null)
            {
                item = new PouInfo();
                internalList.Add(item);
            }

            item.Name = pouName;
            item.Namespace = pouNameSpace;
            item.Type = pouType;

            item.NumberOfInstances += 1;
        }
        public void SetGlobalVariables(string nameSpace)
        {
            globalVariablesInfo.Namespace = nameSpace;
        }
        public bool ParseMetaData(string metaDumpPath, string imageFileName)
        {
            bool result = false;
            // Clearing here drops names left on the stack when an earlier run threw in the middle
            // of a recursion.
            fieldTypeChain.Clear();

            Syritia.Solvador.Reflection.MetaData vm = null;

            try
            {
                vm = Syritia.Solvador.Reflection.MetaData.Create(imageFileName);

                // Nothing is filled and false is returned unless the image file exists; any
                // exception is swallowed and also yields false, though values already written to
                // entries stay.
                if (File.Exists(imageFileName))
                {
                    // Keyed by assembly name so each assembly is listed once; the first assembly
                    // object seen for a name is kept.
                    Dictionary<string, SolvadorAssembly> includedAssemblies = new Dictionary<string,SolvadorAssembly>();

                    foreach (PouInfo item in internalList)
                    {
                        // Entries whose namespace does not resolve to a type keep whatever sizes
                        // they had before.
                        SolvadorType type = vm.GetType(item.Namespace);
                        if (type != null)
                        {
                            item.Assembly = type.SolvadorAssembly.Name;

                            // Starts from the type's own size, and getFieldSize adds the nested
                            // sizes on top; retain and code sizes restart at 0 so a repeated parse
                            // does not accumulate them.
                            item.NonRetainSize = (int)type.Size;
                            item.RetainSize = 0;
                            item.CodeSize = 0;

                            SolvadorFieldInfo[] fieldInfos = type.GetSolvadorFields();
                            foreach (SolvadorFieldInfo fieldInfo in fieldInfos)
                            {
                                int nonretainSize = 0;
                                int retainSize = 0;
                                // Fresh zeroed counters per field, because getFieldSize adds into
                                // the counters it is given.
                                getFieldSize(fieldInfo, ref nonretainSize, ref retainSize, vm);
                                item.NonRetainSize += nonretainSize;
                                item.RetainSize += retainSize;
                            }

                            // Assumes every method the type returns is an SolvadorMethodInfo. Any
                            // other kind throws, and ParseMetaData then returns false.
                            System.Reflection.MethodInfo[] methodInfos = type.GetMethods();
                            foreach (System.Reflection.MethodInfo methodInfo in methodInfos)
                            {
                                SolvadorMethodInfo info = (SolvadorMethodInfo)methodInfo;
                                item.CodeSize += (int)info.CodeSize;
                            }

                            item.MetaDataSize = (int)type.MetaSize;

                            if (!includedAssemblies.ContainsKey(type.SolvadorAssembly.Name))
                            {
                                includedAssemblies.Add(type.SolvadorAssembly.Name, type.SolvadorAssembly);
                            }
                        }

                    }

                    SolvadorType globalVarType = vm.GetType(globalVariablesInfo.Namespace);
                    if (globalVarType != null)
                    {
                        globalVariablesInfo.Assembly = globalVarType.SolvadorAssembly.Name;

                        // The global type also counts its static size, which unit entries leave
                        // out.
                        globalVariablesInfo.NonRetainSize = (int)(globalVarType.Size + globalVarType.StaticSize);
                        globalVariablesInfo.RetainSize = 0;

                        SolvadorFieldInfo[] fieldInfos = globalVarType.GetSolvadorFields();
                        foreach (SolvadorFieldInfo fieldInfo in fieldInfos)
                        {
                            int nonretainSize = 0;
                            int retainSize = 0;
                            getFieldSize(fieldInfo, ref nonretainSize, ref retainSize, vm);
                            globalVariablesInfo.NonRetainSize += nonretainSize;
                            globalVariablesInfo.RetainSize += retainSize;
                        }

                        globalVariablesInfo.MetaDataSize = (int)globalVarType.MetaSize;

                        if (!includedAssemblies.ContainsKey(globalVarType.SolvadorAssembly.Name))
                        {
                            includedAssemblies.Add(globalVarType.SolvadorAssembly.Name, globalVarType.SolvadorAssembly);
                        }
                    }

                    int codeSize = 0;
                    // Header values go through text so any numeric type fits; a value outside the
                    // int range fails to parse and leaves the previous total in place.
                    if (int.TryParse(vm.Header.CodeSize.ToString(), out codeSize))
                    {
                        totalInfo.CodeSize = codeSize;
                    }
                    int metaSize = 0;
                    if (int.TryParse(vm.Header.MetaSize.ToString(), out metaSize))
                    {
                        totalInfo.MetaDataSize = metaSize;
                    }
                    int dataSize = 0;
                    if (int.TryParse(vm.Header.DataSize.ToString(), out dataSize))
                    {
                        totalInfo.NonRetainSize = dataSize;
                    }
                    int retainSize2 = 0;
                    if (int.TryParse(vm.Header.RetainSize.ToString(), out retainSize2))
                    {
                        totalInfo.RetainSize = retainSize2;
                    }
                    // Assemblies from both the units and the global variables become
                    // ReferencedAssemblyInfo entries with their metadata size.
                    foreach (SolvadorAssembly o in includedAssemblies.Values)
                    {
                        ReferencedAssemblyInfo item = new ReferencedAssemblyInfo();
                        item.Name = o.Name;
                        item.MetaDataSize = (int)o.MetaSize;
                        assemblyList.Add(item);
                    }

                    result = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The image is disposed on success and on failure alike.
                if (vm != null)
                {
                    vm.Dispose();
                }
            }

            return result;
        }

        private Syritia.Solvador.Common.MetaData.TypeInfo getTypeInfo(string typeName, Syritia.Solvador.Reflection.MetaData metaData)
        {
            Syritia.Solvador.Common.MetaData.TypeInfo info = null;
            if (!string.IsNullOrEmpty(typeName))
            {
                SolvadorAssembly[] infos = metaData.GetAssemblies();
                foreach (SolvadorAssembly assemblyInfo in infos)
                {
                }
            }
            return info;
        }
        /// <summary>
        /// Adds one field's sizes into the caller's counters. Pointer and array markers are
        /// stripped from the type name. A pointer field named __R contributes its target type's
        /// size as retain data. A non-retain field of class type contributes its class size plus,
        /// through recursion, the sizes of that class's fields. Example: a non-retain field of a
        /// class of size 16 holding one field of a class of size 8 adds 8 from the recursion and
        /// then 16, giving 24 non-retain.
        /// </summary>
        private void getFieldSize(SolvadorFieldInfo fieldInfo, ref int nonretainSize, ref int retainSize, Syritia.Solvador.Reflection.MetaData metaData)
        {
            string fieldTypeName = fieldInfo.FieldType.Name;
            if (fieldTypeName.EndsWith("*"))
            {
                // TrimEnd removes every trailing star or bracket, so "T**" and "T[][]" both become
                // "T".
                fieldTypeName = fieldTypeName.TrimEnd('*');
            }
            else if (fieldTypeName.EndsWith("[]"))
            {
                fieldTypeName = fieldTypeName.TrimEnd('[', ']');
            }
            SolvadorType fieldType = metaData.GetType(fieldTypeName);

            uint blockSize = 0;
            uint retainBlockSize = 0;

            // This test uses the full type text from ToString, while the lookup above used Name.
            if (fieldInfo.Name == "__R" &&
                fieldInfo.FieldType.ToString().EndsWith("*") &&
                fieldType != null)
            {
                retainBlockSize = fieldType.Size;
            }
            else if (!fieldInfo.IsRetain && fieldType != null && fieldType.IsClass)
            {
                // Reached only for non-retain fields whose type resolves to a class; retain fields
                // and other types are not expanded and add nothing unless they are an __R pointer.
                blockSize = fieldType.Size;
                fieldTypeChain.Add(fieldTypeName);

                SolvadorFieldInfo[] fieldInfos = fieldType.GetSolvadorFields();
                foreach (SolvadorFieldInfo fieldInfoPouInstance in fieldInfos)
                {
                    string fieldInfoType = fieldInfoPouInstance.FieldType.Name;
                    if (fieldInfoType.EndsWith("*"))
                    {
                        fieldInfoType = fieldInfoType.TrimEnd('*');
                    }
                    else if (fieldInfoType.EndsWith("[]"))
                    {
                        fieldInfoType = fieldInfoType.TrimEnd('[', ']');
                    }
                    SolvadorType fieldInfoPouInstanceType = metaData.GetType(fieldInfoType);
                    // Skipping self-typed fields and types already being expanded stops recursion
                    // through type cycles.
                    if (fieldInfoPouInstanceType != null && fieldInfoPouInstanceType != fieldType && !fieldTypeChain.Contains(fieldInfoType))
                    {
                        // Each nested field gets its own zeroed counters, whose totals are then
                        // added to this field's counters.
                        int fieldInfoRetainSize = 0;
                        int fieldInfoNonretainSize = 0;
                        // Recursive call...
                        getFieldSize(fieldInfoPouInstance, ref fieldInfoNonretainSize, ref fieldInfoRetainSize, metaData);
                        nonretainSize += fieldInfoNonretainSize;
                        retainSize += fieldInfoRetainSize;
                    }
                }
                // Removes the name pushed above; nested calls have already removed their own
                // entries.
                fieldTypeChain.RemoveAt(fieldTypeChain.Count - 1);
            }

            // A retain field keeps its __R target size on the retain side; for a non-retain field
            // both parts count as non-retain, so __R adds retain size only when the __R field
            // itself is retain.
            if (fieldInfo.IsRetain)
            {
                nonretainSize = nonretainSize + (int)blockSize;
                retainSize = retainSize + (int)retainBlockSize;
            }
            else
            {
                nonretainSize = nonretainSize + (int)(blockSize + retainBlockSize);
            }
        }
        /// <summary>
        /// Appends each output line of a process to the dump buffer; a null line at end of output
        /// is appended as an empty line.
        /// </summary>
        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            metaDumpStringBuilder.AppendLine(e.Data);
        }

        public void SaveToGZippedXML(Stream stream)
        {
            StreamWriter streamWriter = null;
            try
            {
                // Closing the writer also closes the gzip stream and, with leaveOpen false, the
                // caller's stream; the gzip data is only complete after that close.
                streamWriter = new StreamWriter(new GZipStream(stream, CompressionMode.Compress, false), Encoding.UTF8);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace keeps the default xsi and xsd
                // declarations off the root element.
                ns.Add(string.Empty, string.Empty);
                XmlSerializer serializer = new XmlSerializer(typeof(PouInfoList));
                serializer.Serialize(streamWriter, this, ns);
                streamWriter.Close();
            }
            catch (Exception)
            {
                // Errors are swallowed, so callers cannot tell a failed save from a successful
                // one.
                if (streamWriter != null)
                {
                    streamWriter.Close();
                    streamWriter = null;
                }
            }
        }
        public void SaveToGZippedXML(string fileName)
        {
            FileStream fileStream = null;
            try
            {
                // File.Create overwrites an existing file; on success the overload above closes
                // the stream.
                fileStream = File.Create(fileName);
                SaveToGZippedXML(fileStream);
            }
            catch (Exception)
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
            }
        }
        public static PouInfoList CreateFromGZippedXML(Stream stream)
        {
            PouInfoList pouInfoList = null;
            StreamReader streamReader = null;
            try
            {
                // Same close chain as in saving: closing the reader also closes the caller's
                // stream.
                streamReader = new StreamReader(new GZipStream(stream, CompressionMode.Decompress, false), Encoding.UTF8);
                XmlSerializer deserializer = new XmlSerializer(typeof(PouInfoList));
                // The as cast gives null when the root is not a PouInfoList, and any exception
                // also leaves the result null.
                pouInfoList = deserializer.Deserialize(streamReader) as PouInfoList;
                streamReader.Close();
            }
            catch (Exception)
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                    streamReader = null;
                }
            }

            return pouInfoList;
        }
        public static PouInfoList CreateFromGZippedXML(string fileName)
        {
            PouInfoList pouInfoList = null;
            FileStream fileStream = null;
            try
            {
                fileStream = File.OpenRead(fileName);
                pouInfoList = CreateFromGZippedXML(fileStream);
            }
            catch (Exception)
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
            }

            return pouInfoList;
        }

        /// <summary>
        /// Getter only; on load XmlSerializer adds entries to this existing list.
        /// </summary>
        [XmlElement("PouInfo")]
        public List<PouInfo> Pous
        {
            get
            {
                return internalList;
            }
        }
        [XmlElement("GlobalVariablesInfo")]
        public GlobalVariablesInfo GlobalVariables
        {
            get
            {
                return globalVariablesInfo;
            }
            set
            {
                globalVariablesInfo = value;
            }
        }
        [XmlElement("TotalInfo")]
        public TotalInfo Total
        {
            get
            {
                return totalInfo;
            }
            set
            {
                totalInfo = value;
            }
        }
        [XmlElement("Assembly")]
        public List<ReferencedAssemblyInfo> Assemblies
        {
            get
            {
                return assemblyList;
            }
        }
    }

    /// <summary>
    /// Name and metadata size of one assembly used by the parsed types, written as an Assembly
    /// element.
    /// </summary>
    public class ReferencedAssemblyInfo
    {
        private string name;
        private int metaDataSize;

        internal ReferencedAssemblyInfo()
        {
            name = string.Empty;
            metaDataSize = 0;
        }

        [XmlAttribute]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        [XmlAttribute]
        public int MetaDataSize
        {
            get
            {
                return metaDataSize;
            }
            set
            {
                metaDataSize = value;
            }
        }
    }

    /// <summary>
    /// Whole-image totals copied from the image header by ParseMetaData; a value that cannot be
    /// converted to int keeps its earlier value, 0 at first.
    /// </summary>
    public class TotalInfo : MarshalByRefObject
    {
        private int codeSize;

        private int nonRetainSize;
        private int retainSize;
        private int metaDataSize;

        internal TotalInfo()
        {
            codeSize = 0;

            nonRetainSize = 0;
            retainSize = 0;
            metaDataSize = 0;
        }

        public override object InitializeLifetimeService()
        {
            return null; // null lifetime overrides the .MarshalByRefObject
        }

        [XmlAttribute]
        public int CodeSize
        {
            get
            {
                return codeSize;
            }
            set
            {
                codeSize = value;
            }
        }
        [XmlAttribute]
        public int NonRetainSize
        {
            get
            {
                return nonRetainSize;
            }
            set
            {
                nonRetainSize = value;
            }
        }
        [XmlAttribute]
        public int RetainSize
        {
            get
            {
                return retainSize;
            }
            set
            {
                retainSize = value;
            }
        }
        [XmlAttribute]
        public int MetaDataSize
        {
            get
            {
                return metaDataSize;
            }
            set
            {
                metaDataSize = value;
            }
        }
    }
}
