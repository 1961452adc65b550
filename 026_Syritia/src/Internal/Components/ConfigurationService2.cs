/*
 * Builds one layered configuration from the application config, its sibling config files and
 * extension folder files, and lets components read and write their sections in it.
 * GetMergedConfiguration tries targets in this order: an up-to-date merge in the app config, then
 * one in the merge file, then a fresh merge into the app config, then one into the merge file, and
 * finally the unmerged app config. A merge combines the files two at a time through temporary
 * files and stamps the result with a MergeInfo section, which later runs compare. The chosen file
 * is opened with the user file layered on top, and writes raise change events through the shared
 * sections list.
 */
using System; 
using System.Collections; 
using System.Collections.Generic; 
using System.Configuration; 
using System.Diagnostics; 
using System.Globalization; 
using System.IO; 
using Syritia.Components; 

namespace Syritia.Internal.Components 
{ 
   using static Syritia.Components.Tracing;

   internal class ConfigurationService2 : ISyritiaConfigurationService, ISyritiaConfigurationManagementService 
   { 
      /// <summary>
      /// Merged configuration with the user file on top. Every read, write and save uses it, and
      /// ReloadUserConfiguration replaces it.
      /// </summary>
      private Configuration configuration; 
      /// <summary>
      /// Section names that IsImplicitSection exempts from forced declaration during a merge.
      /// </summary>
      internal const string RESERVED_SECTION_PROTECTED_CONFIGURATION = "configProtectedData";
      internal const string Microsoft_CONFIGURATION_SECTION = "System.Windows.Forms.ApplicationConfigurationSection";

      /// <summary>
      /// Section name of the MergeInfo stamp. Its presence marks a file as a merge result in
      /// GetMergeInfo and BackupRestoreAppConfig.
      /// </summary>
      private const string MERGE_INFO_SECTION_NAME = "Syritia.Internal.MergeInfo";
      /// <summary>
      /// Type strings written into section declarations so the saved files can load MergeInfo and
      /// the section handler again. WriteMergeInfo and the WriteConfiguration overloads use them.
      /// </summary>
      private const string MERGE_INFO_SECTION_TYPE = "Syritia.Internal.Components.MergeInfo, Syritia.ComponentsImpl";
      private const string SECTION_HANDLER_TYPE = "Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl";

      /// <summary>
      /// The three paths and the folders are kept so ReloadUserConfiguration can rerun the merge
      /// with the same inputs.
      /// </summary>
      private string configAppFileName = string.Empty;  
      private string configMergeFileName = string.Empty;  
      private string configUserFileName = string.Empty;  
      /// <summary>
      /// May be null, in which case AddExtensionConfigs adds no extension files.
      /// </summary>
      private IEnumerable configExtensionFolders;  

      /// <summary>
      /// Source of the change events. RaiseSectionChanged casts its entries to
      /// SyritiaConfigSection.
      /// </summary>
      private ISyritiaConfigSectionList sections = new SyritiaConfigSectionList(); 

      #region Construct a new instance of the ConfigurationService class with the specified app, merge and user files 
      /// <summary>   
      ///   Construct a new instance of the <see cref="ConfigurationService2" />
      ///   class with the specified app, merge  
      ///   and user files. 
      /// </summary> 
      /// <param name="appFileName">  
      ///   Name of the readonly application config file. 
      /// </param> 
      /// <param name="userFileName">  
      ///   Name of the read/write user config file. 
      /// </param> 
      /// <param name="extensionFolders">  
      ///   List of folders containing additional configuration files. 
      /// </param> 
      public ConfigurationService2(string appFileName, string userFileName, IEnumerable extensionFolders) 
      { 
         configAppFileName = appFileName; 
         // In this constructor the merge fallback file sits beside the executable, not under the
         // user data folder as in the other constructor.
         configMergeFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "merge.config"); 
         configUserFileName = userFileName; 
         configExtensionFolders = extensionFolders; 

         // Merging runs during construction, so creating the service can rewrite files on disk and
         // can throw if the app config is missing.
         configuration = GetMergedConfiguration(configAppFileName, configMergeFileName, configUserFileName, extensionFolders); 
      }
      #endregion

      #region Construct a new instance of the ConfigurationService class with the specified app, merge and user files
      /// <summary> 
      ///   Construct a new instance of the <see cref="ConfigurationService2" />
      ///   class with the default app, merge  
      ///   and user files. 
      /// </summary> 
      /// <param name="extensionFolders">  
      ///   List of folders containing additional configuration files. 
      /// </param> 
      public ConfigurationService2(IEnumerable extensionFolders) 
      { 
         // For an executable Foo.exe this gives Foo.exe.config, the name that
         // GetAppConfigFileNames splits to find sibling files.
         configAppFileName = System.Windows.Forms.Application.ExecutablePath + ".config"; 
         string appFolder = ApplicationPaths.UserAppDataPath; 
         configMergeFileName = Path.Combine(appFolder, "Application.config"); 
         configUserFileName = Path.Combine(appFolder, "User.config"); 
         configExtensionFolders = extensionFolders; 

         configuration = GetMergedConfiguration(configAppFileName, configMergeFileName, configUserFileName, extensionFolders); 
      } 
      #endregion

      #region Consolidate the list of application, merge, and user config files 
      private static Configuration GetMergedConfiguration(string appConfigFileName, string mergeFileName, string userFileName, IEnumerable additionalConfigFolders) 
      { 
         // Sources are ordered with the app config first, then its siblings, then extension files.
         // MergeRequired compares the names in this order, so a reordered list counts as changed.
         List<string> appConfigFileNames = GetAppConfigFileNames(appConfigFileName, false); 
         AddExtensionConfigs(appConfigFileNames, additionalConfigFolders); 

         //prepare a file map for use when the configuration actually is merged (or loaded using the process unmerged config flag) 
         ExeConfigurationFileMap map = new ExeConfigurationFileMap(); 
         // Every return path uses this map, so the user file always layers over whichever config
         // is chosen.
         map.RoamingUserConfigFilename = userFileName; 

         //check if files are already merged into the application config 
         MergeInfo mergeInfo = GetMergeInfo(appConfigFileName); 
         // A stamp in the app config means an earlier run merged into it. Without one, control
         // goes straight to the merge file check.
         if (mergeInfo != null)   
         {
            // Up to date when the same file names were merged and no source file is newer than the
            // app config.
            if (!MergeRequired(appConfigFileNames, mergeInfo, appConfigFileName))   
            { 
               map.ExeConfigFilename = appConfigFileName; 
               return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.PerUserRoaming); 
            } 
            // A read-only app config cannot be rewritten, so control falls through to the merge
            // file check.
            if ((File.GetAttributes(appConfigFileName) & FileAttributes.ReadOnly) == 0) //appconfig not readonly 
            { 
               // backup the original appconfig (to overwrite a possibly already merged) 
               BackupRestoreAppConfig(appConfigFileName); 

               // If this merge fails, control drops to the merge file check below.
               if (Merge(appConfigFileNames, appConfigFileName)) //merge files into appconfig 
               { 
                  //use merged appconfig 
                  map.ExeConfigFilename = appConfigFileName; 
                  return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.PerUserRoaming); 
               } 
            } 
         } 

         //check if files are merged into the merge file 
         mergeInfo = null; 
         // The file is opened alone, so only its own sections are seen.
         Configuration mergeConfig = OpenSingleConfigFile(mergeFileName); 
         if (mergeConfig != null) 
            mergeInfo = mergeConfig.GetSection(MERGE_INFO_SECTION_NAME) as MergeInfo; 

         // The merge file's stamp is checked against the merge file's own write time.
         if (mergeInfo != null && !MergeRequired(appConfigFileNames, mergeInfo, mergeFileName)) 
         { 
            //use merged config 
            map.ExeConfigFilename = mergeFileName; 
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.PerUserRoaming); 
         } 

         //merge is required, first try to merge into the application config 
         if (!File.Exists(appConfigFileName)) 
            throw new GeneralSyritiaException("Configuration file missing: " + appConfigFileName); 

         // Reached when neither target holds an up-to-date merge. A writable app config is
         // preferred over the merge file as the target.
         if ((File.GetAttributes(appConfigFileName) & FileAttributes.ReadOnly) == 0) //appconfig not readonly 
         { 
            // backup the original appconfig (to overwrite a possibly already merged) 
            BackupRestoreAppConfig(appConfigFileName); 

            if (Merge(appConfigFileNames, appConfigFileName)) //merge files into appconfig 
            { 
               //use merged appconfig 
               map.ExeConfigFilename = appConfigFileName; 
               return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.PerUserRoaming); 
            } 
         } 

         //try to merge into the merge file 
         if (Merge(appConfigFileNames, mergeFileName)) 
         { 
            //use merged config 
            map.ExeConfigFilename = mergeFileName; 
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.PerUserRoaming); 
         } 

         //merge failed, the appconfig filename cannot be used 
         SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Cannot merge configuration files. Using unmerged applicationname.exe.config."); 

         //use unmerged appconfig 
         map.ExeConfigFilename = appConfigFileName; 
         // Final fallback: the app config alone, so sibling and extension files take no effect.
         return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.PerUserRoaming); 
      } 
      /// <summary>
      /// Returns null when the app config has no stamp. The file is opened on its own, so no
      /// inherited layer can supply a stamp.
      /// </summary>
      private static MergeInfo GetMergeInfo(string appConfigFileName) 
      { 
         Configuration appconfig = OpenSingleConfigFile(appConfigFileName); 
         return appconfig.GetSection(MERGE_INFO_SECTION_NAME) as MergeInfo; 
      } 
      /// <summary>
      /// Keeps Foo.exe.config.bak holding the unmerged original. A stamped app config is a merge
      /// result, so it is replaced by the backup; an unstamped one is copied to the backup. Every
      /// merge therefore starts from the original content rather than from an earlier merge. IO
      /// errors are only traced, and the merge then proceeds with the file as it is.
      /// </summary>
      private static void BackupRestoreAppConfig(string appConfigFileName) 
      { 
         string backupFilename = appConfigFileName + ".bak"; 
         if (GetMergeInfo(appConfigFileName) != null) 
         { 
            try 
            { 
               //file may already be merged, copy backup over appconfig 
               if (File.Exists(backupFilename))   
               { 
                  // The delete comes first because File.Copy without overwrite fails when the
                  // target exists.
                  File.Delete(appConfigFileName); 
                  File.Copy(backupFilename, appConfigFileName); 
               } 
            } 
            catch (IOException) 
            { 
               SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Backup of application config not found."); 
            } 
         } 
         else 
         { 
            //backup appconfig 
            try 
            { 
               // File.Delete does nothing when the backup is absent, so these two steps replace
               // any older backup.
               File.Delete(backupFilename); 
               File.Copy(appConfigFileName, backupFilename); 
            } 
            catch (IOException) 
            { 
               SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Cannot create backup of application config."); 
            } 
         } 
      } 
      /// <summary>
      /// Returns true when the stored list differs from the current names, when the destination is
      /// missing, or when any source is newer than it. Example: sources C:\App\Foo.exe.config and
      /// D:\Ext\A.config give foo.exe.config;a.config, which must equal MergeInfo.MergeFiles
      /// exactly and in the same order. When the destination is the app config, it is also a
      /// source, but its time is never later than itself.
      /// </summary>
      private static bool MergeRequired(List<string> sourceFileNames, MergeInfo mergeInfo, string destinationFileName) 
      { 
         //check filelist 
         string[] appList = new string[sourceFileNames.Count]; 
         for (int index = 0; index < sourceFileNames.Count; index++) 
         { 
            // Only file names are compared, matching what SetMergeFiles stores, so moving an
            // extension folder alone does not force a new merge.
            appList[index] = Path.GetFileName(sourceFileNames[index]); 
         } 
         if (string.Join(";", appList).ToLowerInvariant() != mergeInfo.MergeFiles)   
         { 
            return true; 
         } 

         //check last write time 
         if (!File.Exists(destinationFileName))   
         { 
            return true; 
         } 

         DateTime lastWrite = File.GetLastWriteTime(destinationFileName);   
         foreach (string sourceFile in sourceFileNames) 
         { 
            if (File.GetLastWriteTime(sourceFile) > lastWrite)   
               return true; 
         } 

         return false; 
      } 
      /// <summary>
      /// Combines the sources left to right. The running result starts as a temp copy of the first
      /// file, and each later file is merged into it to produce a new temp file. The destination is
      /// replaced and stamped only after every step succeeds. Any IOException, including
      /// configuration errors that the inner Merge rethrows as IOException, is traced and makes the
      /// method return false.
      /// </summary>
      private static bool Merge(List<string> sourceFileNames, string destinationFileName) 
      { 
         using (new TraceIndent(SyritiaComponentFramework, "merging config files")) 
         { 
            try 
            { 
               // A temp copy leaves the source untouched, since ValidateAndReformatFile may save
               // changes into the file it checks.
               string fileToProcess = Path.GetTempFileName(); 
               File.Copy(sourceFileNames[0], fileToProcess, true); 
               // Clears read-only and other attributes copied from the source, so the temp file
               // can be saved and later deleted.
               File.SetAttributes(fileToProcess, FileAttributes.Normal); 
               ValidateAndReformatFile(fileToProcess, true); 

               for (int index = 1; index < sourceFileNames.Count; index++) 
               { 
                  string fileToMergeName = sourceFileNames[index]; 
                  SyritiaStartupProgress.TraceInformation("Processing configuration file " + Path.GetFileName(fileToMergeName)); 
                  // A read-only source is first copied to a writable temp file so
                  // ValidateAndReformatFile can save into it. Writable sources are validated, and
                  // possibly rewritten, in place.
                  if ((File.GetAttributes(fileToMergeName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) 
                  { 
                     fileToMergeName = Path.GetTempFileName(); 
                     File.Copy(sourceFileNames[index], fileToMergeName, true); 
                     File.SetAttributes(fileToMergeName, FileAttributes.Normal); 
                  } 
                  // Passing false makes any undeclared section in an added file an error.
                  ValidateAndReformatFile(fileToMergeName, false); 

                  //do the merge 
                  string tempMergeName = Path.GetTempFileName(); 
                  // Errors inside this merge are traced and raised as IOException, so a failed
                  // step ends the whole merge.
                  Merge(fileToProcess, fileToMergeName, tempMergeName); 
                  if (fileToMergeName != sourceFileNames[index]) //delete temporary if one was created 
                  { 
                     File.Delete(fileToMergeName); 
                  } 

                  //delete the previous temporary file 
                  File.Delete(fileToProcess); 
                  // The new merge result becomes the base for the next file.
                  fileToProcess = tempMergeName; 
               } 

               // The destination is deleted and then copied over. The stamp is written after the
               // copy, so it describes the finished file.
               File.Delete(destinationFileName); 
               File.Copy(fileToProcess, destinationFileName); 
               // ToArray passes a copy, because SetMergeFiles overwrites the array entries with
               // bare lowercase names.
               WriteMergeInfo(destinationFileName, sourceFileNames.ToArray()); 
               File.Delete(fileToProcess); 
               return true; 
            } 
            catch (IOException ex) 
            { 
               SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, ex.ToString()); 
               return false; 
            } 
         } 
      } 
      /// <summary>
      /// Adds the MergeInfo section if absent, setting its declared type so the saved file can load
      /// it again. It then records the lowercase joined names and saves the file in place.
      /// </summary>
      private static void WriteMergeInfo(string configFile, string[] mergeFileNames) 
      { 
         Configuration c = OpenSingleConfigFile(configFile); 
         MergeInfo config = c.GetSection(MERGE_INFO_SECTION_NAME) as MergeInfo; 
         if (config == null) 
         { 
            config = new MergeInfo(); 
            config.SectionInformation.Type = MERGE_INFO_SECTION_TYPE; 
            c.Sections.Add(MERGE_INFO_SECTION_NAME, config); 
         } 
         config.SetMergeFiles(mergeFileNames);                       
       
         c.Save(); 
      }
      /// <summary>
      /// Uses an ordinal, case-sensitive match. Merge neither declares nor cleans up sections whose
      /// names match here.
      /// </summary>
      internal static bool IsImplicitSection(string configKey)
      {
         //this is necessary because these sections are created implicitly             
         return (string.Equals(configKey, RESERVED_SECTION_PROTECTED_CONFIGURATION, StringComparison.Ordinal) || //configProtectedData 
                string.Equals(configKey, Microsoft_CONFIGURATION_SECTION, StringComparison.Ordinal) //System.Windows.Forms.ApplicationConfigurationSection
                );
      }
      /// <summary>
      /// Combines two files by opening baseFile as the exe level over addFile as the machine level,
      /// so the result sees the sections of both. Where both files set the same value, baseFile's
      /// setting wins. Full save mode also writes inherited values, so destFile can stand alone as
      /// the union of the two files. Configuration errors are traced and turned into IOException
      /// for the caller's catch.
      /// </summary>
      private static void Merge(string baseFile, string addFile, string destFile) 
      { 
         try 
         { 
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap();                         
            fileMap.ExeConfigFilename = baseFile; 
            // addFile takes the machine level, so sections declared only there are inherited by
            // baseFile.
            fileMap.MachineConfigFilename = addFile; 

            //open the merge configuration file 
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None); 

            //trigger the opening of system.diagnostics to incorperate its declarations before enumeration 
            config.GetSection("system.diagnostics");

            foreach (ConfigurationSection section in config.Sections)   
            { 
                // Locked sections cannot take a declaration at the exe level, so they are left as
                // they are.
                if (!IsImplicitSection(section.SectionInformation.Name) && !section.SectionInformation.IsLocked) 
                {                     
                    try 
                    { 
                        // ForceDeclaration makes the saved file carry its own declaration for
                        // sections inherited from addFile, so the result opens without addFile.
                        // Undeclared DefaultSection entries are not forced.
                        if (!(section is DefaultSection))
                        section.SectionInformation.ForceDeclaration();    
                    } 
                    catch (ConfigurationErrorsException) 
                    { 
                        SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Invalid configuration section handler for " + section.SectionInformation.Name + "in " + addFile); 
                    } 
                    // For multi-instance handlers, CleanupEntriesAfterMerge runs on the combined
                    // entries before saving.
                    ConfigurationSectionHandler csh = section as ConfigurationSectionHandler; 
                    if (csh != null && !csh.IsSingleInstance) 
                    { 
                        csh.CleanupEntriesAfterMerge(); 
                    } 
                } 
            } 
            // forceSaveAll set to true writes every section, even unmodified ones.
            config.SaveAs(destFile, ConfigurationSaveMode.Full, true); 
         } 
         catch (ConfigurationException ex) 
         { 
            SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, ex.ToString()); 
            throw new IOException(ex.Message, ex); 
         } 
      } 
      /// <summary>
      /// Checks one file before a merge and adjusts declarations so later user layers may override
      /// them. With isExeConfig false, any undeclared section fails; in both modes, a handler whose
      /// TypeName does not resolve fails. Sections that need a declaration get MachineToLocalUser
      /// with overrides allowed. The file is saved only when such a change was made, so unchanged
      /// files keep the write time that MergeRequired compares.
      /// </summary>
      private static void ValidateAndReformatFile(string configFile, bool isExeConfig) 
      { 
         bool changed = false; 
         Configuration c = OpenSingleConfigFile(configFile); 
         foreach (ConfigurationSection s in c.Sections) 
         { 
            if (!isExeConfig && s is DefaultSection) 
               throw new ConfigurationErrorsException(String.Format(CultureInfo.InvariantCulture, "Undeclared configuration section '{0}' in merge config file.", s.SectionInformation.Name), configFile, 0); 
            if (s.SectionInformation.IsDeclarationRequired && s.SectionInformation.AllowExeDefinition != ConfigurationAllowExeDefinition.MachineToLocalUser) 
            { 
               // MachineToLocalUser lets the roaming user file in the final map define this
               // section too.
               s.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser; 
               s.SectionInformation.AllowOverride = true; 
               changed = true; 
            } 
            ConfigurationSectionHandler csh = s as ConfigurationSectionHandler; 
            if (csh != null && !string.IsNullOrEmpty(csh.TypeName)) 
            { 
               Type type = csh.GetElementType(); 
               if (null == type) 
                  throw new ConfigurationErrorsException(String.Format(CultureInfo.InvariantCulture, "Invalid type '{0}' for configuration section '{1}'.", csh.TypeName, csh.Name), configFile, 0); 
            } 
         } 
         if (changed) 
         { 
            c.Save(); 
         } 
      } 
      /// <summary>
      /// Loads the file alone as the machine level of a file map, so the returned Configuration
      /// holds only that file's sections, with no exe or user layer.
      /// </summary>
      private static Configuration OpenSingleConfigFile(string fileName) 
      { 
         ConfigurationFileMap fileMap = new ConfigurationFileMap(); 
         fileMap.MachineConfigFilename = fileName; 
         return ConfigurationManager.OpenMappedMachineConfiguration(fileMap); 
      }
      #endregion

      #region Determine the list of application config files to merge
      /// <summary>
      /// Example: for C:\App\Foo.exe.config, appName strips two extensions to give Foo, and the
      /// pattern Foo.exe.*.config may find Foo.exe.Ext.config, which is added after the base.
      /// Foo.exe.MDA.config is skipped by a case-insensitive compare. With includeBackupFiles, each
      /// listed file that has a .bak beside it adds that backup at the end.
      /// </summary>
      private static List<string> GetAppConfigFileNames(string baseConfigFileName, bool includeBackupFiles) 
      { 
         List<string> fileNames = new List<string>(10); 

         fileNames.Add(baseConfigFileName); 

         string appPath = Path.GetDirectoryName(baseConfigFileName); 
         string appName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(baseConfigFileName)); 
         string appConfigDefaultFile = appPath + @"\" + appName + ".exe.MDA.config"; 

         var fileArray = Directory.GetFiles(appPath, appName + ".exe.*.config"); 

         foreach (string file in fileArray) 
         { 
            if (String.Compare(file, appConfigDefaultFile, StringComparison.OrdinalIgnoreCase) != 0) 
            { 
               fileNames.Add(file); 
            } 
         } 

         if (includeBackupFiles) 
         { 
            // Iterates over a copy, since adding to the list being enumerated would throw.
            foreach (string sFile in new List<string>(fileNames)) 
            { 
               string sFileBackup = sFile + ".bak"; 
               if (File.Exists(sFileBackup)) 
                  fileNames.Add(sFileBackup); 
            } 
         } 
         return fileNames;  
      }
      /// <summary>
      /// Appends every *.config file from each folder in the order Directory.GetFiles returns them.
      /// A missing or unreadable folder is traced and skipped, and the merge goes on without it.
      /// </summary>
      private static void AddExtensionConfigs(List<string> appConfigFileNames, IEnumerable additionalConfigFolders) 
      { 
         if (additionalConfigFolders == null) 
            return; 

         foreach (string extensionPath in additionalConfigFolders)  
         { 
            try 
            { 
               foreach (string filename in Directory.GetFiles(extensionPath, "*.config")) 
                  appConfigFileNames.Add(filename); 
            } 
            catch (DirectoryNotFoundException ex) 
            { 
               SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Extension Directory not found: " + ex.Message); 
            } 
            catch (IOException ex) 
            { 
               SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Cannot load Extension Configuration: " + ex.Message); 
            } 
         } 
      }
      #endregion

      #region ISyritiaConfigurationService Members
      /// <summary>
      /// Save the user configuration.
      /// </summary>
      public void SaveUserConfiguration()
      {
         // A ConfigurationErrorsException from the save is swallowed, so the caller gets no error
         // and the changes stay unsaved.
         try
         {
            // Full mode writes all properties. Under the PerUserRoaming map, this saves to the
            // user file.
            configuration.Save(ConfigurationSaveMode.Full);
         }
         catch (ConfigurationErrorsException)
         {
         }
      }


      /// <summary>
      /// Reset the user configuration and load it again from disk.
      /// </summary>
      public void ReloadUserConfiguration()
      {
         // Extension folders given at construction are passed again, so the merge list stays the
         // same.
         configuration = GetMergedConfiguration(configAppFileName, configMergeFileName, configUserFileName, configExtensionFolders);
      }

      /// <summary>
      /// Reads a configuration section from the configuration data.
      /// </summary>
      /// <param name="sectionName">The name of the section to read.</param>
      /// <returns>An array containing the sectiondata which in turn 
      /// is an array of <see cref="ISyritiaComponentConfiguration"/> instances</returns>
      public object ReadConfiguration(string sectionName)
      {
         // A missing section, or one of another type, yields null.
         ConfigurationSectionHandler section = configuration.GetSection(sectionName) as ConfigurationSectionHandler;
         if (section != null)
         {
            //if us single instance, return first object or null
            if (section.IsSingleInstance)
            {
                // A single-instance section returns its one element's data. Zero or several
                // elements give null.
                return section.Elements.Count == 1 ? section.Elements[0].Data : null;
            }

            //if not valid type found, return null
            if (string.IsNullOrEmpty(section.TypeName))
                return null;
            // Type.GetType needs an assembly-qualified name unless the type is in the calling
            // assembly or the core library; otherwise the result is null.
            Type type = Type.GetType(section.TypeName);
            if (type == null)
                return null;

            // copy items to correct array of type
            return section.Elements.ToDataArray(type);
         }
         return null;
      }

      /// <summary>
      /// Remove all user defined sections.
      /// </summary>
      public void ResetAllUserSections()
      {
         configuration.Sections.Clear();

         //raise the event for all sections in the default configuration
         foreach (ConfigurationSection configSection in configuration.Sections)
            RaiseSectionChanged(configSection.SectionInformation.Name, null);
      }

      /// <summary>
      /// Remove a single user defined section.
      /// </summary>
      public void ResetUserSection(string sectionName)
      {
         // Removes the section from this configuration. The event passes null as the new data.
         configuration.Sections.Remove(sectionName);
         RaiseSectionChanged(sectionName, null);
      }

      /// <summary>
      /// Writes a configuration section into the configuration data.
      /// </summary>
      /// <param name="sectionName">The name of the section to write.</param>
      /// <param name="configurationData">The array of <see cref="ISyritiaComponentConfiguration"/>
      /// instances to write.</param>
      public void WriteConfiguration(string sectionName, SyritiaComponentConfigurationListItem[] configurationData)
      {
         if (configurationData == null)
         {
            throw new ArgumentNullException("configurationData");
         }
         // An empty array removes the section and fires the change event with null data instead of
         // storing an empty list.
         if (configurationData.Length == 0)
         {
            // reset section instead of save empty configuration
            ResetUserSection(sectionName);
            ((SyritiaConfigSection)(sections[sectionName])).
               RaiseSectionChangedEvent(sectionName, null);
            return;
         }
         ConfigurationSectionHandler section = configuration.GetSection(sectionName)
            as ConfigurationSectionHandler;
         if (section == null)
         {
            // A new section is declared multi-instance with MachineToLocalUser so it may be stored
            // in the user file. Its declared type is set after Add.
            section = new ConfigurationSectionHandler();
            section.IsSingleInstance = false;
            section.SectionInformation.AllowExeDefinition 
               = ConfigurationAllowExeDefinition.MachineToLocalUser;

            configuration.Sections.Add(sectionName, section);
            section.SectionInformation.Type = SECTION_HANDLER_TYPE;
         }
         else
         {
            // Existing entries are dropped, so the section ends up holding exactly the given
            // items.
            section.Elements.Clear();
         }

         if (section != null) // needed because of Resharper
         {
            //add all configuration items to section
            foreach (SyritiaComponentConfigurationListItem data in configurationData)
            {
                SyritiaConfigElement element = new SyritiaConfigElement(data);//can't use data.GetType() if element is listitem-subclass
               section.Elements.Add(element);
            }
            // The section's type is taken from the first item, which exists because empty arrays
            // returned earlier.
            section.TypeName = section.Elements[0].TypeName;
            // ForceSave makes the next Save write the section even if it is not seen as changed.
            section.SectionInformation.ForceSave = true;


            //raise change event
            RaiseSectionChanged(sectionName, configurationData);
         }
      }

      /// <summary>
      /// Writes a configuration section into the configuration data.
      /// </summary>
      /// <param name="sectionName">The name of the section to write.</param>
      /// <param name="configurationData">An <see cref="ISyritiaComponentConfiguration"/>
      /// instance to write.</param>
      public void WriteConfiguration(string sectionName, SyritiaComponentConfiguration configurationData)
      {
         ConfigurationSectionHandler section = configuration.GetSection(sectionName)
            as ConfigurationSectionHandler;
         if (section == null)
         {
            //remove default section before
            if (configuration.GetSection(sectionName) is DefaultSection)
               configuration.Sections.Remove(sectionName);

            section = new ConfigurationSectionHandler();
            section.IsSingleInstance = true;
            section.SectionInformation.AllowExeDefinition 
               = ConfigurationAllowExeDefinition.MachineToLocalUser;

            configuration.Sections.Add(sectionName, section);
            section.SectionInformation.Type = SECTION_HANDLER_TYPE;
         }

         if (section != null) // needed because of Resharper
         {
            // Only element 0 is used. Its data is replaced, and TypeName is set only when the
            // element is first created.
            if (section.Elements.Count > 0)
            {
               section.Elements[0].Data = configurationData;
            }
            else
            {
               SyritiaConfigElement element = new SyritiaConfigElement(configurationData);
               section.Elements.Add(element);
               section.TypeName = element.TypeName;
            }
            section.SectionInformation.ForceSave = true;

            //raise change event
            RaiseSectionChanged(sectionName, configurationData);
         }
      }

      /// <summary>
      /// Retrieves all components accessed via this interface  
      /// </summary>
      public ISyritiaConfigSectionList Sections
      {
         get
         {
            return sections;
         }
      }
      #endregion

      #region change events
      /// <summary>
      /// Throws if the name is not in sections or is not a SyritiaConfigSection.
      /// </summary>
      private void RaiseSectionChanged(string sectionName, object configurationSection)
      {
         ((SyritiaConfigSection)(sections[sectionName])).
            RaiseSectionChangedEvent(sectionName, configurationSection);
      }
      #endregion

      #region protect and unprotect user configuration
      /// <summary>
      /// Encrypts, with the RSA provider, every section whose exact type is
      /// ConfigurationSectionHandler in the app config, its siblings and their backups. Files are
      /// processed from last to first; each is opened alone as an exe config and saved in full
      /// afterwards, even if nothing changed. Already protected and locked sections are skipped
      /// with a trace, and a failure on one section is traced without stopping the rest.
      /// </summary>
      public static void ProtectConfiguration()
      {
         // get all configurations
         List<string> fileNames = GetAppConfigFileNames(
               System.Windows.Forms.Application.ExecutablePath + ".config",
            true);

         Configuration config = null;
         SectionInformation info = null;

         // iterate backwards to get higher layer config files definitions 
         for (int index = fileNames.Count - 1; index >= 0; index--)
         {
            // get settings file
            config = ConfigurationManager.OpenMappedExeConfiguration(
               new ExeConfigurationFileMap { ExeConfigFilename = fileNames[index] },
               ConfigurationUserLevel.None);

            if(config != null)
            {
               SyritiaComponentFramework.TraceEvent( TraceEventType.Information, 0, "Start protection of configuration file {0}", fileNames[index]);

               foreach (ConfigurationSection section in config.Sections)
               {
                  // The check is on the exact type, so subclasses of the handler are left
                  // unprotected.
                  if(section != null && section.GetType() == typeof(ConfigurationSectionHandler))
                  {
                     info = section.SectionInformation;
                     if(info.IsProtected == false)
                     {
                        if (!section.ElementInformation.IsLocked)
                        {
                            try
                            {
                                info.ProtectSection(
                                    // protection provider based on RSA
                                    "RsaProtectedConfigurationProvider");
                                // ForceSave makes the Save below write the protected section.
                                info.ForceSave = true;

                                SyritiaComponentFramework.TraceEvent(TraceEventType.Information, 0, "Section {0} is now protected by {1}", info.Name, info.ProtectionProvider.Name);
                            }
                            catch (Exception ex)
                            {
                                SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Section {0}: {1}", info.Name, ex.Message);
                            }
                        }
                        else
                        {
                            SyritiaComponentFramework.TraceEvent(TraceEventType.Warning, 0, "Can't protect, section {0} is locked", info.Name);
                        }
                     }
                     else
                     {
                        SyritiaComponentFramework.TraceEvent(TraceEventType.Information, 0, "Section {0} is already protected by {1}", info.Name, info.ProtectionProvider.Name);
                     }
                  }
               }               
               config.Save(ConfigurationSaveMode.Full);
            }
         }
      }

      /// <summary>
      /// Mirror of ProtectConfiguration. It decrypts protected handler sections in the same files
      /// and order, with the same skipping and tracing rules.
      /// </summary>
      public static void UnprotectConfiguration()
      {
         // get all configurations
         List<string> fileNames = GetAppConfigFileNames(
               System.Windows.Forms.Application.ExecutablePath + ".config",
            true);

         Configuration config = null;
         SectionInformation info = null;

         // iterate backwards to get higher layer config files definitions 
         for (int index = fileNames.Count - 1; index >= 0; index--)
         {
            // get settings file
            config = ConfigurationManager.OpenMappedExeConfiguration(
               new ExeConfigurationFileMap { ExeConfigFilename = fileNames[index] },
               ConfigurationUserLevel.None);

            if(config != null)
            {
               SyritiaComponentFramework.TraceEvent(TraceEventType.Information, 0, "Start unprotection of configuration file {0}", fileNames[index]);

               foreach (ConfigurationSection section in config.Sections)
               {
                  if(section != null && section.GetType() == typeof(ConfigurationSectionHandler))
                  {
                     info = section.SectionInformation;
                     if(info.IsProtected)
                     {
                        if (!section.ElementInformation.IsLocked)
                        {
                            try
                            {
                                info.UnprotectSection();
                                info.ForceSave = true;

                                SyritiaComponentFramework.TraceEvent(TraceEventType.Information, 0, "Section {0} is now unprotected!", 
                                   new object[]{info.Name});
                            }
                            catch (Exception ex)
                            {
                                SyritiaComponentFramework.TraceEvent(TraceEventType.Error, 0, "Section {0}: {1}",
                                   new object[]{info.Name, ex.Message});
                            }
                        }
                        else
                        {
                            SyritiaComponentFramework.TraceEvent(TraceEventType.Warning, 0, "Can't unprotect, section {0} is locked", 
                               new object[]{info.Name});
                        }
                     }
                     else
                     {
                        SyritiaComponentFramework.TraceEvent(TraceEventType.Information, 0, "Section {0} is already unprotected!", 
                           new object[]{info.Name});
                     }
                  }
               }               
               // Each file is saved once, after all of its sections are handled.
               config.Save(ConfigurationSaveMode.Full);
            }
         }
      }
      #endregion
   } 
} 
