/*
 * Holds a resource profile that XmlSerializer reads from and writes to XML, and turns the
 * assemblies the profile lists into a type lookup. CreateFromFile deserializes a file and records
 * the file's directory in pathOfResFiles, a field that is never serialized. CreateTypeManager
 * needs that directory, so it yields a manager only for an instance that came from CreateFromFile
 * with a directory part in its path. WriteToFile writes the same serialized properties that
 * CreateFromFile reads.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
namespace Syritia.Solvador.Common.VersionHandling
{
        /// <summary>
        /// Only public properties with XML attributes make up the file format. Private state such
        /// as pathOfResFiles is never written and exists only in memory.
        /// </summary>
        public class ResourceProfile : MarshalByRefObject
        {
                private string deviceProfileName;
                private string deviceProfileVersion;
                private AssemblyVersion cilGeneratorVersion;
                private CilCompilerVersion cilCompilerVersion;
                private bool simulationSupported;
				private ImageBuilderVersion imageBuilderVersion;
				private MetaDumpVersion metaDumpVersion;		
				/// <summary>
				/// assemblyList, libraryList, applicationImageFileList and eventMappingList have
				/// getters only and are created in the constructor, so they are never null.
				/// XmlSerializer fills them by adding items to these existing instances.
				/// </summary>
				private List<AssemblyVersion> assemblyList;
                private List<Library> libraryList;
                private List<string> applicationImageFileList;
                private List<EventMapping> eventMappingList;
                private UpdateType updateType;
				private DeviceDescription deviceDescription;

				private VirtualLimitation virtualLimitation;

			    private bool downloadPouInfoList = false;
			    private bool downloadSfcPouList = false;
			    private TaskProperties taskProperties;

			    // -------------------- RUNTIME ---------------------
                private string pathOfResFiles;
			    private List<PreInitializedIOs> preInitializedIOsList;

                /// <summary>
                /// XmlSerializer runs this constructor before it reads, so any element or attribute
                /// missing from a file keeps the value set here. For example, UpdateType stays
                /// AskUser.
                /// </summary>
                public ResourceProfile()
                {
                        this.updateType = UpdateType.AskUser;
                        this.deviceProfileName = string.Empty;
                        this.deviceProfileVersion = string.Empty;
                        this.assemblyList = new List<AssemblyVersion>();
                        this.libraryList = new List<Library>();
                        this.applicationImageFileList = new List<string>();						
                        // The tool version references start out null, and XmlSerializer omits null
                        // elements. A profile written before they are set therefore has no
                        // CILGenerator, CILCompiler, MetaDump or ImageBuilder element.
                        this.cilGeneratorVersion = null;
                        this.cilCompilerVersion = null;
                        this.simulationSupported = false;
						this.metaDumpVersion = null;
						this.imageBuilderVersion = null;
						// Nested settings objects start as fresh instances, so their own
						// constructor defaults apply. For example, every VirtualLimitation size
						// starts at -1.
						this.deviceDescription = new DeviceDescription();
						this.virtualLimitation = new VirtualLimitation();
					    this.downloadPouInfoList = false;
					    this.downloadSfcPouList = false;
					    this.taskProperties = new TaskProperties();
						
                        // --------------------- RUNTIME ---------------------
                        this.pathOfResFiles = string.Empty;
                        this.eventMappingList = new List<EventMapping>();
				        this.preInitializedIOsList = new List<PreInitializedIOs>();
                }

				/// <summary>
				/// Returning null gives the remoting lease no expiry, so a remote reference to this
				/// object is not dropped after the default lease time.
				/// </summary>
				public override object InitializeLifetimeService()
				{
				    return null;
				}

				// ---------------------------------------------------------------------
				// --------------- serializable from here on ---------------------------
				// ---------------------------------------------------------------------


                [XmlAttribute]
                public string DeviceProfileName
                {
                        get
                        {
                                return deviceProfileName;
                        }
                        set
                        {
                                deviceProfileName = value;
                        }
                }

                [XmlAttribute]
                public string DeviceProfileVersion
                {
                        get
                        {
                                return deviceProfileVersion;
                        }
                        set
                        {
                                deviceProfileVersion = value;
                        }
                }

                [XmlAttribute]
                public UpdateType UpdateType
                {
                        get
                        {
                                return updateType;
                        }
                        set
                        {
                                updateType = value;
                        }
                }

                [XmlElement("CILGenerator")]
                public AssemblyVersion CilGeneratorVersion
                {
                        get
                        {
                                return cilGeneratorVersion;
                        }
                        set
                        {
                                cilGeneratorVersion = value;
                        }
                }				

                [XmlElement("CILCompiler")]
                public CilCompilerVersion CilCompilerVersion
                {
                        get
                        {
                                return cilCompilerVersion;
                        }
                        set
                        {
                                cilCompilerVersion = value;
                        }
                }				

                [XmlElement("SimulationSupported")]
                public bool SimulationSupported
                {
                        get
                        {
                                return simulationSupported;
                        }
                        set
                        {
                                simulationSupported = value;
                        }
                }

				[XmlElement("MetaDump")]
				public MetaDumpVersion MetaDumpVersion
				{
					get
					{
						return metaDumpVersion;
					}
					set
					{
						metaDumpVersion = value;
					}
				}				

				[XmlElement("ImageBuilder")]
				public ImageBuilderVersion ImageBuilderVersion
				{
					get
					{
						return imageBuilderVersion;
					}
					set
					{
						imageBuilderVersion = value;
					}
				}				

				/// <summary>
				/// XmlElement on a list writes each entry as its own Assembly element directly
				/// under the root, with no wrapping element.
				/// </summary>
				[XmlElement("Assembly")]
				public  List<AssemblyVersion> AssemblyList
				{
					get
					{
						return assemblyList;
					}
				}	
	
				/// <summary>
				/// Each Library carries its own AssemblyList, which CreateTypeManager scans after
				/// the profile's own assemblies.
				/// </summary>
				[XmlElement("Library")]
			    public List<Library> LibraryList
				{
					get
					{
						return libraryList;
					}
				}

				[XmlElement("DeviceDescription")]
				public DeviceDescription DeviceDescription
				{
					get
					{
						return deviceDescription;
					}
					set
					{
						deviceDescription = value;
					}
				}

				[XmlElement("VirtualLimitation")]
				public VirtualLimitation VirtualLimitation
				{
					get
					{
						return virtualLimitation;
					}
					set
					{
						virtualLimitation = value;
					}
				}


			    [XmlElement("DownloadPouInfoList")]
			    public bool DownloadPouInfoList
			    {
			        get
			        {
			            return downloadPouInfoList;
			        }
			        set
			        {
			            downloadPouInfoList = value;
			        }
			        
			    }

			    [XmlElement("DownloadSfcPouList")]
			    public bool DownloadSfcPouList
			    {
			        get
			        {
			            return downloadSfcPouList;
			        }
			        set
			        {
			            downloadSfcPouList = value;
			        }
			       
			    }

                /// <summary>
                /// The entries are read and written as OnlineIncludeFile elements, a name that
                /// differs from the property name.
                /// </summary>
                [XmlElement("OnlineIncludeFile")]
                public List<string> ApplicationImageFileList
                {
                    get
                    {
                        return applicationImageFileList;
                    }
                }

				[XmlElement("EventMapping")]
				public List<EventMapping> EventMappingList
				{
					get
					{
						return eventMappingList;
					}
				}

				[XmlElement("TaskProperties")]
			    [CLSCompliant(false)]
				public TaskProperties TaskProperties
				{
					get
					{
						return taskProperties;
					}
					set
					{
						taskProperties = value;
					}
				}

				/// <summary>
				/// Unlike the other list properties, this one can be replaced through its setter,
				/// so code reading it cannot count on it being non-null.
				/// </summary>
				[XmlElement("PreInitializedIOs")]
				public List<PreInitializedIOs> PreInitializedIOsList
				{
				    get
				    {
				        return preInitializedIOsList;
				    }
				    set
				    {
				        preInitializedIOsList = value;
				    }
				}


            // ---------------------------------------------------------------------
            // --------------- RUNTIME from here on --------------------------------
            // ---------------------------------------------------------------------			



				public bool WriteToFile ( string fileName )
				{
					// Returns false without touching the disk when fileName is null or empty, and
					// also returns false on any exception. The writer is closed on both the
					// success path and the failure path. An existing file is overwritten in
					// StreamWriter's default UTF-8 encoding.
					bool ret = true;
					StreamWriter writer = null;

					try
					{					
						if ( !(String.IsNullOrEmpty ( fileName ) ) )
						{
							writer = new StreamWriter ( fileName );

							// Mapping the empty prefix to the empty namespace stops XmlSerializer
							// from adding xsi and xsd namespace declarations to the root element.
							XmlSerializerNamespaces ns = new XmlSerializerNamespaces ();
							ns.Add ( String.Empty, String.Empty );

							XmlSerializer s = new XmlSerializer (typeof(ResourceProfile));
							s.Serialize ( writer, this, ns );
							writer.Close ();
							writer = null;
						}
						else
						{
							ret = false;
						}
					}
					catch ( Exception )
					{
						if ( writer != null )
						{
							writer.Close();
							writer = null;
						}
						ret = false;
					}
					return ret;
				}

				/// <summary>
				/// Returns null when fileName is null or empty, when the file does not exist, or
				/// when reading or deserializing throws. Exceptions raised while reading are caught
				/// and turned into a null result.
				/// </summary>
				public static ResourceProfile CreateFromFile ( string fileName )
				{
					ResourceProfile rp = null;

					StreamReader reader = null;

					try
					{
						if ( !(String.IsNullOrEmpty ( fileName ) ) && File.Exists ( fileName ) )
						{
							// The file is read as UTF-8, the encoding WriteToFile uses. A
							// byte-order mark, if present, still selects the encoding.
							reader = new StreamReader ( fileName, System.Text.Encoding.UTF8 );										
							XmlSerializer s = new XmlSerializer (typeof(ResourceProfile));
							XmlReaderSettings settings = new XmlReaderSettings ();
							// A document containing a DTD makes the reader throw, and the caught
							// exception yields null. With no resolver set, no external resource is
							// fetched.
							settings.DtdProcessing = DtdProcessing.Prohibit;
							settings.XmlResolver = null;
							using ( XmlReader xmlReader = XmlReader.Create ( reader, settings ) )
							{
								rp = s.Deserialize(xmlReader) as ResourceProfile;
							}
							reader.Close ();
							reader = null;							
						}
					}
					catch ( Exception  )
					{
						if ( reader != null )
						{
							reader.Close();
							reader = null;
						}						
					}

					if ( rp != null )
					{
						// For "res\profile.xml" the recorded directory is "res". For a bare name
						// such as "profile.xml", GetDirectoryName gives an empty string, so
						// CreateTypeManager on the result returns null.
						rp.pathOfResFiles = Path.GetDirectoryName ( fileName );
					}

					return rp;
				}

				/// <summary>
				/// Returns null when pathOfResFiles is empty; otherwise it returns a manager, whose
				/// dictionary may be empty. Types are keyed by full name and the first one seen is
				/// kept, so the profile's own assemblies win over library assemblies, and earlier
				/// list entries win over later ones.
				/// </summary>
				public DotNetTypeManager CreateTypeManager ()
				{
					DotNetTypeManager ret = null;

					if ( !(String.IsNullOrEmpty (pathOfResFiles) ))
					{
						Dictionary<string,Type> types = new Dictionary<string, Type> ();

						try
						{			
							// 
							// Handle assemblies from device profile
							//
							foreach ( AssemblyVersion a in assemblyList )
							{
								// An entry named mscorlib, in any letter case, is skipped, and no
								// file is loaded for it.
								if ( String.Compare ( a.Name.ToLower(), "mscorlib", true ) != 0 )
								{
									string assemblyFileName = Path.Combine ( pathOfResFiles, a.Name );
									// ".dll" is appended unless the extension is already .dll in
									// any case. For example, "Foo.Bar" becomes "Foo.Bar.dll"
									// because its extension is ".Bar", while "Foo.DLL" is kept as
									// it is.
									if ( Path.GetExtension ( assemblyFileName ).ToLower () != ".dll" )
									{
										assemblyFileName += ".dll";
									}

									// A failure for one assembly, such as a missing file or types
									// that cannot be loaded, is swallowed. All of that assembly's
									// types are skipped, and the scan goes on with the next entry.
									try 
									{
										Assembly assembly = System.Reflection.Assembly.LoadFrom ( assemblyFileName );

										if ( assembly != null )
										{
											Type[] assemblyTypes = assembly.GetTypes ();
											if ( assemblyTypes != null )
											{
												foreach ( Type t in assemblyTypes )
												{
													if ( !(types.ContainsKey ( t.FullName )))
													{
														types.Add ( t.FullName, t );
													}
												}
											}
										}
									} 
									catch ( Exception )
									{
									}											
								}
							}

							// 
							// Handle assemblies from libraries
							//
							foreach ( Library l in libraryList )
							{
								foreach ( AssemblyVersion a in l.AssemblyList )
								{
									// Library assemblies go through the same name check, path
									// building and loading as the profile's own list.
									if ( String.Compare ( a.Name.ToLower(), "mscorlib", true ) != 0 )
									{
										string assemblyFileName = Path.Combine ( pathOfResFiles, a.Name );
										if ( Path.GetExtension ( assemblyFileName ).ToLower () != ".dll" )
										{
											assemblyFileName += ".dll";
										}

										try 
										{
											Assembly assembly = System.Reflection.Assembly.LoadFrom ( assemblyFileName );

											if ( assembly != null )
											{
												Type[] assemblyTypes = assembly.GetTypes ();
												if ( assemblyTypes != null )
												{
													foreach ( Type t in assemblyTypes )
													{
														if ( !(types.ContainsKey ( t.FullName )))
														{
															types.Add ( t.FullName, t );
														}
													}
												}
											}
										} 
										catch ( Exception )
										{
										}											
									}
								}
							}
						}
						catch ( Exception  )
						{
						}
						// This line is also reached after the outer handler catches an exception
						// raised outside the per-assembly try, for example from a null assembly
						// name. In that case the types gathered up to that point are still used.
						ret = new DotNetTypeManager ( types );
					}
					return ret;
				}
		}
}
