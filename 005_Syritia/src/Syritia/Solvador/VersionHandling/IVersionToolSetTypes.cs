using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Syritia.Solvador.VersionHandling
{
    #region Base Data Types
    /// <summary>
    /// Bitmask for the compiler options
    /// </summary>
    [Flags]
    public enum CompilerOptions
    {
        /// <summary>Default option, no checks are enabled</summary>
        None = 0x00,
        /// <summary>Compiler generates stack checking code</summary>
        StackCheck = 0x01,
        /// <summary>Compiler generates array boundary checking code</summary>
        ArrayBoundaryCheck = 0x02
    };
    
    /// <summary>
    /// Update type for the resources
    /// </summary>
    /// <seealso cref="ResourceProfile" />
    public enum UpdateType
    {
        /// <summary>The resources are automatically updated if no error was found</summary>
        Automatic,
        /// <summary>The resources are updated after question to the user if error message occurred
        /// during check but user can continue if no further error was found</summary>
        AskUser,
        /// <summary>The resources have to be updated manually</summary>
        Manual
    };
    
    /// <summary>
    /// Profile Type
    /// </summary>
    public enum ProfileType
    {
        /// <summary>The resources are profiled for a library</summary>
        LibraryProfile = 2,
        /// <summary>The resources are profiled for a target device</summary>
        DeviceProfile = 1,
        /// <summary>The resources are profiled for a core module</summary>
        CoreProfile = 0
    };
    #endregion
    
    #region common data structures
    /// <summary>
    /// ClrImageHeader according ICD 2620.0100.0001 for CIL applications
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    public unsafe struct ClrImageHeader
    {
        /// <summary>
        /// The explicit offsets fix the binary layout of the image header, so each field's offset
        /// must stay as written. For example, VersionMajor starts at 0x20 and the next field two
        /// bytes later at 0x22.
        /// </summary>
        [FieldOffset(0x0000)] public uint Signature;
        /// <summary>
        /// A pointer is 4 bytes in a 32-bit process and 8 bytes in a 64-bit one. Either way it ends
        /// before VersionMajor at 0x20, so bytes up to 0x1F past it are never covered by a field.
        /// </summary>
        [FieldOffset(0x0004)] public byte* AppDomainName;              // Application domain name (Idendification remote download via ethernet)
        [FieldOffset(0x0020)] public ushort VersionMajor;
        [FieldOffset(0x0022)] public ushort VersionMinor;
        [FieldOffset(0x0024)] public ushort VersionBuild;
        [FieldOffset(0x0026)] public ushort VersionRevision;
        [FieldOffset(0x0028)] public ushort ProcType;
        [FieldOffset(0x002A)] public ushort OsType;
        [FieldOffset(0x002C)] public ushort ProgModel;
        [FieldOffset(0x002E)] public ushort CompFlags;
        [FieldOffset(0x0030)] public uint MetaSize;
        [FieldOffset(0x0034)] public uint CodeSize;
        [FieldOffset(0x0038)] public uint FileSize;
        [FieldOffset(0x003C)] public ushort SolvadorMajor;
        [FieldOffset(0x003E)] public ushort SolvadorMinor;
        [FieldOffset(0x0040)] public uint CTimeHigh;
        [FieldOffset(0x0044)] public uint CTimeLow;
        /// <summary>
        /// The three checksums are 16-bit values, unlike the 32-bit signatures that follow.
        /// </summary>
        [FieldOffset(0x0048)] public ushort CheckSumHead;
        [FieldOffset(0x004A)] public ushort CheckSumCode;
        [FieldOffset(0x004C)] public ushort CheckSumData;
        [FieldOffset(0x004E)] public ushort Unused1;                   // Reserved
        [FieldOffset(0x0050)] public uint MetaSignature;
        [FieldOffset(0x0054)] public uint CodeSignature;
        [FieldOffset(0x0058)] public uint RetainSignature;
        [FieldOffset(0x005C)] public uint Unused2;                      // Reserved
        [FieldOffset(0x0060)] public uint RetainSize;
        [FieldOffset(0x0064)] public uint DataSize;
        [FieldOffset(0x0068)] public uint Unused3;                      // Reserved
        [FieldOffset(0x006C)] public uint Unused4;                      // Reserved
        [FieldOffset(0x0070)] public uint Unused5;                      // Reserved
        [FieldOffset(0x0074)] public uint Unused6;                      // Reserved
        [FieldOffset(0x0078)] public uint Unused7;                      // Reserved
        [FieldOffset(0x007C)] public uint Unused8;                      // Reserved
        /// <summary>
        /// The same signature is held in two byte orders, SolvadorSignature and SolvadorSignatureBigEndian.
        /// The header spans 0x88 bytes, from offset 0 to the end of this 4-byte field at 0x84.
        /// </summary>
        [FieldOffset(0x0080)] public uint SolvadorSignature;
        [FieldOffset(0x0084)] public uint SolvadorSignatureBigEndian;
    };
    #endregion
    
    #region profile elements
    /// <summary>
    /// Address of the IP of the controller
    /// </summary>
    public class IpAddressAssignment : MarshalByRefObject
    {
        private string m_sProcType;
        
        private string m_sIpAddress;
        
        /// <summary>Initialize class members</summary>
        public IpAddressAssignment()
        {
            m_sProcType = String.Empty;
            m_sIpAddress = String.Empty;
        }
        
        /// <summary>
        /// Type of the processor
        /// </summary>
        [XmlAttribute()]
        public string ProcType
        {
            get
            {
                return m_sProcType;
            }
            
            set
            {
                m_sProcType = value;
            }
        }
        
        /// <summary>
        /// The IPv4 address of the controller hosting the specified processor type
        /// </summary>
        [XmlAttribute()]
        public string IpAddress
        {
            get
            {
                return m_sIpAddress;
            }
            
            set
            {
                m_sIpAddress = value;
            }
        }
    }
    
    /// <summary>
    /// Paths of the resource files
    /// </summary>
    public class OnlineIncludeFiles : MarshalByRefObject
    {
        /// <summary>
        /// The list has only a getter. XmlSerializer fills it by adding to the existing instance on
        /// read, so it must be created here and never be null.
        /// </summary>
        private List<string> m_pFileList;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public OnlineIncludeFiles()
        {
            m_pFileList = new List<string>();
        }
        
        /// <summary>
        /// The relative paths from an element into a profile to all required assemblies
        /// </summary>
        [XmlElement("Include")]
        public List<string> FileList
        {
            get
            {
                return m_pFileList;
            }
        }
    }
    #endregion
    
    #region profile data sets
    /// <summary>
    /// Provides all relevant data of an assembly which is required for exact identification
    /// </summary>
    public class AssemblyVersion : MarshalByRefObject
    {
        private string m_sName;
        
        private string m_sPath;
        
        private string m_sVersion;
        
        private bool m_bIsFirmwareLibrary;
        
        private bool m_bIsNative;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public AssemblyVersion()
        {
            m_sName = String.Empty;
            m_sPath = String.Empty;
            m_sVersion = String.Empty;
            // m_bIsNative is not set, so it keeps the default false.
            m_bIsFirmwareLibrary = false;
        }
        
        /// <summary>
        /// The file name of the assembly
        /// </summary>
        [XmlAttribute()]
        public string Name
        {
            // Name has a setter, so XmlSerializer fills it from XML when reading.
            get
            {
                return m_sName;
            }
            
            set
            {
                m_sName = value;
            }
        }
        
        /// <summary>
        /// The absolute path to the assembly on disk
        /// </summary>
        [XmlIgnore()]
        public string Path
        {
            get
            {
                return m_sPath;
            }
            
            set
            {
                m_sPath = value;
            }
        }
        
        /// <summary>
        /// The version number of the assembly
        /// </summary>
        [XmlAttribute()]
        public string Version
        {
            get
            {
                return m_sVersion;
            }
            
            set
            {
                m_sVersion = value;
            }
        }
        
        /// <summary>
        /// A value which shows if the assembly is native or not
        /// </summary>
        [XmlAttribute()]
        public bool IsNative
        {
            // U1 marshals the bool as a single byte across interop instead of the default 4-byte
            // BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsNative;
            }
            
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bIsNative = value;
            }
        }
    }
    
    /// <summary>
    /// Provides all relevant data about the build tools of the CIL compiler
    /// </summary>
    public class CilCompilerVersion : MarshalByRefObject
    {
        private string m_sPrefix;
        
        private string m_sProcessorType;
        
        private string m_sProgrammingModel;
        
        private string m_sVersion;
        
        private CompilerOptions m_zCompilerOptions;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public CilCompilerVersion()
        {
            m_sPrefix = String.Empty;
            m_sProcessorType = String.Empty;
            m_sProgrammingModel = String.Empty;
            m_sVersion = String.Empty;
            // Array bound checks are on by default and stack checks are off, so a profile without
            // a CompilerOptions attribute gets the value 0x02.
            m_zCompilerOptions = Syritia.Solvador.VersionHandling.CompilerOptions.ArrayBoundaryCheck;
        }
        
        /// <summary>
        /// A string holding the hardware vendor specific prefix
        /// </summary>
        [XmlAttribute()]
        public string Prefix
        {
            get
            {
                return m_sPrefix;
            }
            
            set
            {
                m_sPrefix = value;
            }
        }
        
        /// <summary>
        /// A string holding the processor type
        /// </summary>
        [XmlAttribute()]
        public string ProcessorType
        {
            get
            {
                return m_sProcessorType;
            }
            
            set
            {
                m_sProcessorType = value;
            }
        }
        
        /// <summary>
        /// A string holding the programming model
        /// </summary>
        [XmlAttribute()]
        public string ProgrammingModel
        {
            get
            {
                return m_sProgrammingModel;
            }

            set
            {
                m_sProgrammingModel = value;
            }
        }
        
        /// <summary>
        /// A string holding the version of the CIL compiler
        /// </summary>
        [XmlAttribute()]
        public string Version
        {
            get
            {
                return m_sVersion;
            }
            
            set
            {
                m_sVersion = value;
            }
        }
        
        /// <summary>
        /// A bitmask holding settings used for compiling
        /// </summary>
        [XmlAttribute()]
        public int CompilerOptions
        {
            get
            {
                return (int)m_zCompilerOptions;
            }
            
            set
            {
                m_zCompilerOptions = (CompilerOptions)value;
            }
        }
    }
    
    /// <summary>
    /// Provides all relevant data about the metadata dump tools
    /// </summary>
    public class MetaDumpVersion : MarshalByRefObject
    {
        private string m_sFileName;
        
        private string m_sVersion;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public MetaDumpVersion()
        {
            m_sFileName = String.Empty;
            m_sVersion = String.Empty;
        }
        
        /// <summary>
        /// Get or set the verion of the metadata dump tool
        /// </summary>
        [XmlAttribute()]
        public string Version
        {
            get
            {
                return m_sVersion;
            }

            set
            {
                m_sVersion = value;
            }
        }
        
        /// <summary>
        /// Get or set the file name of the metadata dump tool (without path information)
        /// </summary>
        [XmlIgnore()]
        public string FileName
        {
            get
            {
                return m_sFileName;
            }

            set
            {
                m_sFileName = value;
            }
        }
    }

    /// <summary>
    /// Provides all relevant data about the image builder tools
    /// </summary>
    public class ImageBuilderVersion : MarshalByRefObject
    {
        private string m_sFileName;
        
        private string m_sVersion;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public ImageBuilderVersion()
        {
            m_sFileName = String.Empty;
            m_sVersion = String.Empty;
        }
        
        /// <summary>
        /// Get or set the verion of the image builder tool
        /// </summary>
        [XmlAttribute()]
        public string Version
        {
            get
            {
                return m_sVersion;
            }

            set
            {
                m_sVersion = value;
            }
        }
        
        /// <summary>
        /// Get or set the file name of the image builder tool (without path information)
        /// </summary>
        [XmlIgnore()]
        public string FileName
        {
            get
            {
                return m_sFileName;
            }

            set
            {
                m_sFileName = value;
            }
        }
    }
    
    /// <summary>
    /// Container class which associates a list of assemblies with a common full installed path
    /// </summary>
    public class Library
    {
        private string m_sName;
        
        private string m_sPath;
        
        private string m_sInternalVersion;
        
        private List<AssemblyVersion> m_pAssemblyList;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public Library()
        {
            m_sName = String.Empty;
            m_sPath = String.Empty;
            m_sInternalVersion = String.Empty;
            m_pAssemblyList = new List<AssemblyVersion>();
        }
        
        /// <summary>
        /// The name of the library
        /// </summary>
        [XmlAttribute()]
        public string Name
        {
            get
            {
                return m_sName;
            }
            
            set
            {
                m_sName = value;
            }
        }

        /// <summary>
        /// The absolute path to the assembly on disk
        /// </summary>
        [XmlAttribute()]
        public string Path
        {
            get
            {
                return m_sPath;
            }

            set
            {
                m_sPath = value;
            }
        }
        
        /// <summary>
        /// The internal version number of the library
        /// </summary>
        [XmlAttribute()]
        public string InternalVersion
        {
            get
            {
                return m_sInternalVersion;
            }

            set
            {
                m_sInternalVersion = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of all assemblies located in the above specified path
        /// </summary>
        [XmlElement("Assembly")]
        public List<AssemblyVersion> AssemblyList
        {
            // The list is filled by XmlSerializer through this getter; the field must be created
            // in the constructor.
            get
            {
                return m_pAssemblyList;
            }
        }
    }
    
    /// <summary>
    /// Provides a mapping of the same function for CIL and C# registered in different module
    /// configuration files
    /// </summary>
    public class EventMapping : MarshalByRefObject
    {
        private string m_sFromType;
        
        private string m_sFromID;
        
        private string m_sToType;
        
        private string m_sToID;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public EventMapping()
        {
            m_sFromType = String.Empty;
            m_sFromID = String.Empty;
            m_sToType = String.Empty;
            m_sToID = String.Empty;
        }
        
        /// <summary>
        /// Get or set the type of the source function
        /// </summary>
        [XmlAttribute()]
        public string FromType
        {
            get
            {
                return m_sFromType;
            }

            set
            {
                m_sFromType = value;
            }
        }
        
        /// <summary>
        /// Get or set the identifier of the source function
        /// </summary>
        [XmlAttribute()]
        public string FromID
        {
            get
            {
                return m_sFromID;
            }

            set
            {
                m_sFromID = value;
            }
        }
        
        /// <summary>
        /// Get or set the type of the destination function
        /// </summary>
        [XmlAttribute()]
        public string ToType
        {
            get
            {
                return m_sToType;
            }

            set
            {
                m_sToType = value;
            }
        }
        
        /// <summary>
        /// Get or set the identifier of the destination function
        /// </summary>
        [XmlAttribute()]
        public string ToID
        {
            get
            {
                return m_sToID;
            }

            set
            {
                m_sToID = value;
            }
        }
    }

    /// <summary>
    /// Provides the description of the device
    /// </summary>
    public class DeviceDescription : MarshalByRefObject
    {
        private long m_lCpuType;
        
        private long m_lMaxProgramSize;
        
        private long m_lMaxDataSize;
        
        private long m_lMaxRetainDataSize;
        
        private long m_lMaxImageSize;

        private long m_lMaxImageFilesSize;
        
        private List<AssemblyVersion> m_pAssemblyList;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public DeviceDescription()
        {
            // -1 marks a limit that the XML did not give, and every size starts at -1. Code that
            // compares sizes must check for -1 before using a value as a limit.
            m_lCpuType = -1;
            m_lMaxProgramSize = -1;
            m_lMaxDataSize = -1;
            m_lMaxRetainDataSize = -1;
            m_lMaxImageSize = -1;
            m_lMaxImageFilesSize = -1;
            m_pAssemblyList = new List<AssemblyVersion>();
        }
        
        /// <summary>
        /// Get or set the type of the CPU described by this device
        /// </summary>
        [XmlAttribute("CPUType")]
        public long CpuType
        {
            get
            {
                return m_lCpuType;
            }

            set
            {
                m_lCpuType = value;
            }
        }

        /// <summary>
        /// Get or set the maximum available memory of the target device for the Program
        /// </summary>
        [XmlAttribute("MaximumProgramSize")]
        public long MaximumProgramSize
        {
            get
            {
                return m_lMaxProgramSize;
            }

            set
            {
                m_lMaxProgramSize = value;
            }
        }

        /// <summary>
        /// Get or set the maximum available memory of the target device for the Data managed 
        /// by the OS
        /// </summary>
        [XmlAttribute("MaximumDataSize")]
        public long MaximumDataSize
        {
            get
            {
                return m_lMaxDataSize;
            }

            set
            {
                m_lMaxDataSize = value;
            }
        }

        /// <summary>
        /// Get or set the maximum available mumory of the target device for the Retain Data managed
        /// by the OS
        /// </summary>
        [XmlAttribute("MaximumRetainDataSize")]
        public long MaximumRetainDataSize
        {
            get
            {
                return m_lMaxRetainDataSize;
            }

            set
            {
                m_lMaxRetainDataSize = value;
            }
        }

        /// <summary>
        /// Get or set the maximum available memory of the target device for the application image
        /// </summary>
        [XmlAttribute("MaximumImageSize")]
        public long MaximumImageSize
        {
            get
            {
                return m_lMaxImageSize;
            }

            set
            {
                m_lMaxImageSize = value;
            }
        }

        /// <summary>
        /// Get or set the maximum available memory of the target device for the additional image
        /// files (resource files) stored in the IMG version folder in "program memory"
        /// </summary>
        [XmlAttribute("MaximumImageFilesSize")]
        public long MaximumImageFilesSize
        {
            get
            {
                return m_lMaxImageFilesSize;
            }

            set
            {
                m_lMaxImageFilesSize = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of necessary assemblies used to host the application
        /// </summary>
        [XmlElement("Assembly")]
        public List<AssemblyVersion> AssemblyList
        {
            get
            {
                return m_pAssemblyList;
            }
        }
    }

    /// <summary>
    /// A profile description for a core module
    /// </summary>
    public class CoreProfile : MarshalByRefObject
    {
        private string m_sInternalVersion;
        
        private AssemblyVersion     m_pCilGeneratorVersion;
        
        private ImageBuilderVersion m_pImageBuilderVersion;
        
        private MetaDumpVersion     m_pMetaDumpVersion;
        
        private List<AssemblyVersion> m_pAssemblyList;
        
        private List<string> m_pApplicationImageFileList;
        
        private bool m_bIsCurrent;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public CoreProfile()
        {
            m_sInternalVersion = String.Empty;
            m_pAssemblyList = new List<AssemblyVersion>();
            m_pApplicationImageFileList = new List<string>();
            m_bIsCurrent = false;
            // Tool descriptions stay null when their element is missing from the XML, so readers
            // must check for null.
            m_pCilGeneratorVersion = null;
            m_pMetaDumpVersion = null;
            m_pImageBuilderVersion = null;
        }

        /// <summary>
        /// Get or set the secondary internal version string of the module used in LDR services
        /// </summary>
        [XmlAttribute()]
        public string InternalVersion
        {
            get
            {
                return m_sInternalVersion;
            }

            set
            {
                m_sInternalVersion = value;
            }
        }
        
        /// <summary>
        /// A value which shows if the profile has been updated to the latest release
        /// </summary>
        [XmlAttribute()]
        public bool IsCurrent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsCurrent;
            }
            
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bIsCurrent = value;
            }
        }
        
        /// <summary>
        /// An object which described the profile of the CIL generator as a part of the core module
        /// </summary>
        [XmlElement("CILGenerator")]
        public AssemblyVersion CilGeneratorVersion
        {
            get
            {
                return m_pCilGeneratorVersion;
            }
            
            set
            {
                m_pCilGeneratorVersion = value;
            }
        }
        
        /// <summary>
        /// An object which described the profile of the metadata tool as a part of the core module
        /// </summary>
        [XmlElement("MetaDump")]
        public MetaDumpVersion MetaDumpVersion
        {
            get
            {
                return m_pMetaDumpVersion;
            }
            
            set
            {
                m_pMetaDumpVersion = value;
            }
        }
        
        /// <summary>
        /// An object which described the profile of the image builder as a part of the core module
        /// </summary>
        [XmlElement("ImageBuilder")]
        public ImageBuilderVersion ImageBuilderVersion
        {
            get
            {
                return m_pImageBuilderVersion;
            }

            set
            {
                m_pImageBuilderVersion = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of necessary assemblies used to host the application
        /// </summary>
        [XmlElement("Assembly")]
        public List<AssemblyVersion> AssemblyList
        {
            get
            {
                return m_pAssemblyList;
            }
        }
        
        /// <summary>
        /// A read-only collection of file paths pointing to the additional resource files
        /// </summary>
        [XmlElement("OnlineIncludeFile")]
        public List<string> ApplicationImageFileList
        {
            // The strings come from repeated OnlineIncludeFile elements, not from an
            // OnlineIncludeFiles wrapper.
            get
            {
                return m_pApplicationImageFileList;
            }
        }
    }
    
    /// <summary>
    /// A profile description for a target device
    /// </summary>
    public class DeviceProfile : MarshalByRefObject
    {
        private string m_sName;
        
        private string m_sInternalVersion;
        
        private string m_sCoreProfileVersion;
        
        private AssemblyVersion     m_pCilGeneratorVersion;
        
        private CilCompilerVersion m_pCilCompilerVersion;
        
        private ImageBuilderVersion m_pImageBuilderVersion;
        
        private MetaDumpVersion m_pMetaDumpVersion;
        
        private DeviceDescription m_pDeviceDescription;
        
        private List<AssemblyVersion> m_pAssemblyList;
        
        private List<string> m_pApplicationImageFileList;
        
        private List<EventMapping> m_pEventMappingList;
        
        private bool m_bIsDefault;
        
        private bool m_bIsCurrent;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public DeviceProfile()
        {
            m_sName = String.Empty;
            m_sInternalVersion = String.Empty;
            m_sCoreProfileVersion = String.Empty;
            m_bIsDefault = false;
            m_bIsCurrent = false;
            m_pAssemblyList = new List<AssemblyVersion>();
            m_pApplicationImageFileList = new List<string>();
            m_pCilGeneratorVersion = null;
            // The compiler description stays null unless the XML has a CILCompiler element.
            m_pCilCompilerVersion = null;
            m_pMetaDumpVersion = null;
            m_pImageBuilderVersion = null;
            // A DeviceDescription always exists, so its sizes read -1 when the element is missing.
            // XML content replaces this instance with a new one.
            m_pDeviceDescription = new DeviceDescription();
            m_pEventMappingList = new List<EventMapping>();
        }

        /// <summary>
        /// Get or set the name of the device
        /// </summary>
        [XmlAttribute()]
        public string Name
        {
            get
            {
                return m_sName;
            }

            set
            {
                m_sName = value;
            }
        }
        
        /// <summary>
        /// Get or set the secondary internal version string of the module used in LDR services
        /// </summary>
        [XmlAttribute()]
        public string InternalVersion
        {
            get
            {
                return m_sInternalVersion;
            }

            set
            {
                m_sInternalVersion = value;
            }
        }
        
        /// <summary>
        /// Get or set the version of the core profile required by this device profile
        /// </summary>
        [XmlAttribute()]
        public string CoreProfileVersion
        {
            get
            {
                return m_sCoreProfileVersion;
            }

            set
            {
                m_sCoreProfileVersion = value;
            }
        }
        
        /// <summary>
        /// A value which shows if the profile has been updated to the latest release
        /// </summary>
        [XmlAttribute()]
        public bool IsCurrent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsCurrent;
            }
            
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bIsCurrent = value;
            }
        }
        
        /// <summary>
        /// A value which shows if the profile is used as default device profile, e. g. for download
        /// </summary>
        [XmlAttribute()]
        public bool IsDefault
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsDefault;
            }
            
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bIsDefault = value;
            }
        }
        
        /// <summary>
        /// An object which described the profile of the CIL generator as a part of the device module
        /// </summary>
        [XmlElement("CILGenerator")]
        public AssemblyVersion CilGeneratorVersion
        {
            get
            {
                return m_pCilGeneratorVersion;
            }
            
            set
            {
                m_pCilGeneratorVersion = value;
            }
        }
        
        /// <summary>
        /// An object which described the profile of the CIL compiler as a part of the device module
        /// </summary>
        [XmlElement("CILCompiler")]
        public CilCompilerVersion CilCompilerVersion
        {
            get
            {
                return m_pCilCompilerVersion;
            }
            
            set
            {
                m_pCilCompilerVersion = value;
            }
        }
        
        /// <summary>
        /// An object which described the profile of the metadata tool as a part of the core module
        /// </summary>
        [XmlElement("MetaDump")]
        public MetaDumpVersion MetaDumpVersion
        {
            get
            {
                return m_pMetaDumpVersion;
            }
            
            set
            {
                m_pMetaDumpVersion = value;
            }
        }
        
        /// <summary>
        /// An object which described the profile of the image builder as a part of the core module
        /// </summary>
        [XmlElement("ImageBuilder")]
        public ImageBuilderVersion ImageBuilderVersion
        {
            get
            {
                return m_pImageBuilderVersion;
            }

            set
            {
                m_pImageBuilderVersion = value;
            }
        }
        
        /// <summary>
        /// A description of the device
        /// </summary>
        [XmlElement("DeviceDescription")]
        public DeviceDescription DeviceDescription
        {
            get
            {
                return m_pDeviceDescription;
            }
            
            set
            {
                m_pDeviceDescription = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of necessary assemblies used to host the application
        /// </summary>
        [XmlElement("Assembly")]
        public List<AssemblyVersion> AssemblyList
        {
            get
            {
                return m_pAssemblyList;
            }
        }
        
        /// <summary>
        /// A read-only collection of file paths pointing to the additional resource files
        /// </summary>
        [XmlElement("OnlineIncludeFile")]
        public List<string> ApplicationImageFileList
        {
            get
            {
                return m_pApplicationImageFileList;
            }
        }
        
        /// <summary>
        /// A read-only collection object holding the mapping of events
        /// </summary>
        [XmlElement("EventMapping")]
        public List<EventMapping> EventMappingList
        {
            get
            {
                return m_pEventMappingList;
            }
        }
    }
    
    /// <summary>
    /// A profile description for a target library
    /// </summary>
    public class LibraryProfile : MarshalByRefObject
    {
        private string m_sName;
        
        private string m_sInternalVersion;
        
        private string m_sRequiredProfileVersion;
        
        private string m_sRequiredProcType;
        
        private ProfileType m_nRequiredProfileType;
        
        private List<AssemblyVersion> m_pAssemblyList;
        
        private bool m_bIsCurrent;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public LibraryProfile()
        {
            m_sName = String.Empty;
            m_sInternalVersion = String.Empty;
            m_sRequiredProfileVersion = String.Empty;
            m_sRequiredProcType = String.Empty;
            // CoreProfile is 0, so the default matches both an omitted attribute and the zero
            // value of the enum.
            m_nRequiredProfileType = ProfileType.CoreProfile;
            m_bIsCurrent = false;
            m_pAssemblyList = new List<AssemblyVersion>();
        }

        /// <summary>
        /// Get or set the name of the library
        /// </summary>
        [XmlAttribute()]
        public string Name
        {
            get
            {
                return m_sName;
            }

            set
            {
                m_sName = value;
            }
        }
        
        /// <summary>
        /// Get or set the secondary internal version string of the module used in LDR services
        /// </summary>
        [XmlAttribute()]
        public string InternalVersion
        {
            get
            {
                return m_sInternalVersion;
            }

            set
            {
                m_sInternalVersion = value;
            }
        }
        
        /// <summary>
        /// Get or set the version of the profile required by this library profile
        /// </summary>
        [XmlAttribute()]
        public string RequiredProfileVersion
        {
            get
            {
                return m_sRequiredProfileVersion;
            }

            set
            {
                m_sRequiredProfileVersion = value;
            }
        }
        
        /// <summary>
        /// A value which shows if the profile has been updated to the latest release
        /// </summary>
        [XmlAttribute()]
        public bool IsCurrent
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_bIsCurrent;
            }
            
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_bIsCurrent = value;
            }
        }

        /// <summary>
        /// Get or set the type of profile required by this library profile
        /// </summary>
        [XmlAttribute()]
        public ProfileType RequiredProfileType
        {
            get
            {
                return m_nRequiredProfileType;
            }

            set
            {
                m_nRequiredProfileType = value;
            }
        }
        
        /// <summary>
        /// Get or set the processor type to determine the error category of the libraries error list
        /// if a version mismatch occurs
        /// </summary>
        [XmlAttribute()]
        public string RequiredProcType
        {
            get
            {
                return m_sRequiredProcType;
            }

            set
            {
                m_sRequiredProcType = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of necessary assemblies used by the library
        /// </summary>
        [XmlElement("Assembly")]
        public List<AssemblyVersion> AssemblyList
        {
            get
            {
                return m_pAssemblyList;
            }
        }
    }
    #endregion
    
    #region module configurations
    /// <summary>
    /// Contains the profile of a the core module description
    /// </summary>
    public class CoreModuleConfiguration : MarshalByRefObject
    {
        private List<CoreProfile>     m_pProfileList;

        /// <summary>
        /// Initialize class members
        /// </summary>
        public CoreModuleConfiguration()
        {
            m_pProfileList = new List<CoreProfile>();
        }

        /// <summary>
        /// A read-only collection of profiles for the core module
        /// </summary>
        [XmlElement("Profile")]
        public List<CoreProfile> ProfileList
        {
            get
            {
                return m_pProfileList;
            }
        }
    }
    
    /// <summary>
    /// Contains the complete profile description of a target device
    /// </summary>
    public class DeviceModuleConfiguration : MarshalByRefObject
    {
        private List<DeviceProfile>   m_pProfileList;

        /// <summary>
        /// Initialize class members
        /// </summary>
        public DeviceModuleConfiguration()
        {
            m_pProfileList = new List<DeviceProfile>();
        }
        
        /// <summary>
        /// A read-only collection of complete profiles for arbitrary targets
        /// </summary>
        [XmlElement("Profile")]
        public List<DeviceProfile> ProfileList
        {
            get
            {
                return m_pProfileList;
            }
        }
    }
    
    /// <summary>
    /// Contains the complete profile description of a library
    /// </summary>
    public class LibraryModuleConfiguration : MarshalByRefObject
    {
        private string m_sPath;
        
        private List<LibraryProfile>   m_pProfileList;

        /// <summary>
        /// Initialize class members
        /// </summary>
        public LibraryModuleConfiguration()
        {
            m_sPath = String.Empty;
            m_pProfileList = new List<LibraryProfile>();
        }

        /// <summary>
        /// Get or set the local path of the library
        /// </summary>
        [XmlIgnore()]
        public string Path
        {
            // Not serialized, so the library's local path must be set after reading.
            get
            {
                return m_sPath;
            }

            set
            {
                m_sPath = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of complete profiles for arbitrary targets
        /// </summary>
        [XmlElement("Profile")]
        public List<LibraryProfile> ProfileList
        {
            get
            {
                return m_pProfileList;
            }
        }
    }
    
    /// <summary>
    /// Contains all available information to verify and upgrade a set of resources and libraries
    /// </summary>
    public class ResourceProfile : MarshalByRefObject
    {
        private string m_sDeviceProfileName;
        
        private string m_sDeviceProfileVersion;
        
        private AssemblyVersion     m_pCilGeneratorVersion;
        
        /// <summary>
        /// Unlike the other tool descriptions, this field is not set in the constructor and just
        /// keeps the default null.
        /// </summary>
        private CilCompilerVersion  m_pCilCompilerVersion;
        
        private MetaDumpVersion     m_pMetaDumpVersion;
        
        private ImageBuilderVersion m_pImageBuilderVersion;
        
        private List<AssemblyVersion> m_pAssemblyList;
        
        private List<Library> m_pLibraryList;
        
        private List<string> m_pApplicationImageFileList;
        
        private List<EventMapping> m_pEventMappingList;
        
        private UpdateType m_nUpdateType;
        
        private DeviceDescription m_pDeviceDescription;
        
        /// <summary>
        /// The resource file path has no property and is written only in the constructor.
        /// </summary>
        private string m_sPathOfResFiles;
        
        private System.Security.Policy.Evidence m_pEvidence;
        
        /// <summary>
        /// Initialize class members
        /// </summary>
        public ResourceProfile()
        {
            // Without an UpdateType attribute, updates ask the user.
            m_nUpdateType = UpdateType.AskUser;
            m_sDeviceProfileName = String.Empty;
            m_sDeviceProfileVersion = String.Empty;
            m_pAssemblyList = new List<AssemblyVersion>();
            m_pLibraryList = new List<Library>();
            m_pApplicationImageFileList = new List<string>();
            m_pCilGeneratorVersion = null;
            m_pMetaDumpVersion = null;
            m_pImageBuilderVersion = null;
            m_pDeviceDescription = new DeviceDescription();
            m_sPathOfResFiles = String.Empty;
            m_pEventMappingList = new List<EventMapping>();
            
            // The evidence puts the host zone as MyComputer. No member shown reads m_pEvidence.
            System.Security.Policy.Evidence myEvidence = null;
            System.Security.Policy.Zone myZone = new System.Security.Policy.Zone(
                System.Security.SecurityZone.MyComputer);
            myEvidence = new System.Security.Policy.Evidence();
            m_pEvidence = myEvidence;
            myEvidence.AddHost(myZone);
        }
        
        /// <summary>
        /// The name of the device profile
        /// </summary>
        [XmlAttribute()]
        public string DeviceProfileName
        {
            get
            {
                return m_sDeviceProfileName;
            }
            
            set
            {
                m_sDeviceProfileName = value;
            }
        }
        
        /// <summary>
        /// The version number of the device profile
        /// </summary>
        [XmlAttribute()]
        public string DeviceProfileVersion
        {
            get
            {
                return m_sDeviceProfileVersion;
            }
            
            set
            {
                m_sDeviceProfileVersion = value;
            }
        }
        
        /// <summary>
        /// The type of resource update
        /// </summary>
        [XmlAttribute()]
        public UpdateType UpdateType
        {
            get
            {
                return m_nUpdateType;
            }
            
            set
            {
                m_nUpdateType = value;
            }
        }
        
        /// <summary>
        /// An object described in which version the profile of the CIL generator was built
        /// for the given device profile
        /// </summary>
        [XmlElement("CILGenerator")]
        public AssemblyVersion CilGeneratorVersion
        {
            get
            {
                return m_pCilGeneratorVersion;
            }
            
            set
            {
                m_pCilGeneratorVersion = value;
            }
        }
        
        /// <summary>
        /// An object described in which version the profile of the CIL compiler was built for the
        /// given device profile
        /// </summary>
        [XmlElement("CILCompiler")]
        public CilCompilerVersion CilCompilerVersion
        {
            get
            {
                return m_pCilCompilerVersion;
            }
            
            set
            {
                m_pCilCompilerVersion = value;
            }
        }
        
        /// <summary>
        /// An object described in which version the metadata tool was built for the given
        /// device profile
        /// </summary>
        [XmlElement("MetaDump")]
        public MetaDumpVersion MetaDumpVersion
        {
            get
            {
                return m_pMetaDumpVersion;
            }
            
            set
            {
                m_pMetaDumpVersion = value;
            }
        }
        
        /// <summary>
        /// An object described in which version the image buidler was built for the given
        /// device profile
        /// </summary>
        [XmlElement("ImageBuilder")]
        public ImageBuilderVersion ImageBuilderVersion
        {
            get
            {
                return m_pImageBuilderVersion;
            }
            
            set
            {
                m_pImageBuilderVersion = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of relative addresses of assemblies used by the target device
        /// for verification
        /// </summary>
        [XmlElement("Assembly")]
        public List<AssemblyVersion> AssemblyList
        {
            get
            {
                return m_pAssemblyList;
            }
        }
        
        /// <summary>
        /// A read-only collection of relative addresses of libraries used by the target device
        /// for verification
        /// </summary>
        [XmlElement("Library")]
        public List<Library> LibraryList
        {
            // Each Library groups its assemblies under one installed path, unlike the flat
            // AssemblyList.
            get
            {
                return m_pLibraryList;
            }
        }
        
        /// <summary>
        /// A set of values which describe the general properties of a device
        /// </summary>
        [XmlElement("DeviceDescription")]
        public DeviceDescription DeviceDescription
        {
            get
            {
                return m_pDeviceDescription;
            }
            
            set
            {
                m_pDeviceDescription = value;
            }
        }
        
        /// <summary>
        /// A read-only collection of relative addresses of files which are also managed as
        /// resources using the image builder
        /// </summary>
        [XmlElement("OnlineIncludeFile")]
        public List<string> ApplicationImageFileList
        {
            get
            {
                return m_pApplicationImageFileList;
            }
        }
        
        /// <summary>
        /// A read-only collection object holding the mapping of events
        /// </summary>
        [XmlElement("EventMapping")]
        public List<EventMapping> EventMappingList
        {
            get
            {
                return m_pEventMappingList;
            }
        }
    }
    #endregion
}
