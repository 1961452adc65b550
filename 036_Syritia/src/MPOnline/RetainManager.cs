/*
 * Decides, before a project download or a boot project activation, whether the PLC's retain memory
 * must be initialized and whether saved values can be written back afterwards. BackupRetainData
 * compares the retain signature reported by the PLC with the one in the project meta data. When
 * they differ, it walks the retain variables of the PLC meta data, keeps the paths whose types
 * also match in the project meta data, and reads their current values from the PLC in blocks. The
 * outcome is held in the two flags, and the read blocks stay in the instance until
 * RestoreRetainData writes them back through the same adapter.
 */
using System;
using System.Collections.Specialized;
using Syritia.Remoting;
using Syritia.Remoting.Services;
using Syritia.MPOnline;
using Syritia.Solvador.Reflection;
using System.Collections.ObjectModel;
using Syritia.Internal.MPOnline;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Syritia.Properties;

namespace Syritia.MPOnline
{
    internal class RetainManager
    {
        #region Constants
        /// <summary>
        /// Namespace prefix of the two root types that are searched for retain variables; see
        /// CreateRetainVariableList.
        /// </summary>
        private const string ProConOsNamespace = "ProConOS_solvaDor";
        #endregion

        #region Fields

        // variable backup and restore data 
        private bool initRetainVariableNeeded;
        /// <summary>
        /// BackupRetainData rewrites both flags on every path except the one where no project meta
        /// data is found; callers read them through the properties afterwards.
        /// </summary>
        private bool restoreRetainVariableNeeded;

        private string resourceName;
        private MPOnlineAdapter onlineAdapter;
        /// <summary>
        /// Filled by ReadVariableList, one entry per read block; it stays null until a read happens
        /// and is the only source RestoreRetainData writes from.
        /// </summary>
        private Collection<RetainVariableData> retainVariableDatas;

        #endregion

        #region Properties

        public bool InitRetainVariableNeeded
        {
            get { return initRetainVariableNeeded; }
            set { initRetainVariableNeeded = value; }
        }

        public bool RestoreRetainVariableNeeded
        {
            get { return restoreRetainVariableNeeded; }
            set { restoreRetainVariableNeeded = value; }
        }
        #endregion

        #region Ctor

        /// <summary>
        /// Only stores the adapter, used for all uploads, reads, writes and message box owners, and
        /// the resource name that forms the second root type name.
        /// </summary>
        public RetainManager( MPOnlineAdapter onlineAdapter, string resourceName )
        {
            this.onlineAdapter = onlineAdapter;
            this.resourceName = resourceName;
        }

        #endregion

        #region Events
        #endregion

        #region Methods
        #endregion

        #region Private Members

        /// <summary>
        /// Maximum number of variables per read request. The default of uint.MaxValue puts every
        /// path into one list; with a value of 100 and 250 paths, ReadVariableList sends three
        /// lists of 100, 100 and 50.
        /// </summary>
        private uint variableBlockSize = 0xFFFFFFFF;
        public uint VariablesBlockSize
        {
            get
            {
                return variableBlockSize;
            }
            set
            {
                variableBlockSize = value;
            }
        }

        /// <summary>
        /// The project side of the comparison is read from the meta data inside the given local
        /// resource image file.
        /// </summary>
        public bool BackupRetainDataForDownloadProject(string resourceImageFilename)
        {
            return BackupRetainData(resourceImageFilename);
        }

        /// <summary>
        /// An empty file name makes BackupRetainData upload the project meta data from the PLC's
        /// IMAGE:META.DAT instead of reading a local file.
        /// </summary>
        public bool BackupRetainDataForActivateBootProject()
        {
            return BackupRetainData(String.Empty);
        }

        /// <summary>
        /// Writes back the blocks stored by the last backup read; it does nothing if no read ever
        /// stored data.
        /// </summary>
        public void RestoreRetainData()
        {
            WriteVariableList();
        }

        /// <summary>
        /// Returns true on the paths that set the init flag, and false when no project meta data
        /// exists, when the signatures need no action, or when the user declines after an error.
        /// Any exception from uploading or parsing meta data ends in the catch block below.
        /// </summary>
        private bool BackupRetainData(string resourceImageFilename)
        {
            try
            {
                Tracing.MPOnline.TraceInformation("RetainManagement - Process backup retain variables.");
                uint plcRetainCrc = GetPlcRetainCrc();
                Tracing.MPOnline.TraceInformation("RetainManager - PLC retain CRC: {0:X}", plcRetainCrc);

                // A PLC signature of zero is taken to mean there is nothing to keep, so init is
                // flagged and no meta data is loaded at all.
                if (plcRetainCrc == 0)
                {
                    initRetainVariableNeeded = true;
                    restoreRetainVariableNeeded = false;

                    Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: yes;  Restore retain: no");
                    return true;
                }

                // Chosen by the file name: uploaded from the PLC for boot project activation, or
                // parsed from the local image for a download.
                MetaData projectMetaData = null;

                if (String.IsNullOrEmpty(resourceImageFilename))
                {
                    // get project meta data 
                    projectMetaData = parsePlcMetaData("IMAGE:META.DAT");
                }
                else
                {
                    // download project
                    projectMetaData = parseLocalMetaData(resourceImageFilename);
                }
                
                // Without project meta data no comparison is possible; this is the only return
                // that leaves both flags as they were.
                if (projectMetaData == null)
                {
                    Tracing.MPOnline.TraceInformation("RetainManager - No project meta data available.");
                    Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: no;  Restore retain: no");
                    return false;
                }

   				// project retain CRC 
                uint projectRetainCrc = GetRetainCrc(projectMetaData);
                Tracing.MPOnline.TraceInformation("RetainManager - Project retain CRC: {0:X}", projectRetainCrc);


                // difference in retain variables 
                if (projectRetainCrc == plcRetainCrc || projectRetainCrc == 0)
                {
                    // Equal signatures, or a project signature of zero, leave retain memory as it
                    // is, so neither flag is set and the method returns false.
                    initRetainVariableNeeded = false;
                    restoreRetainVariableNeeded = false;

                    Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: no;  Restore retain: no");
                    projectMetaData.Dispose();
                    return false;
                }

                // difference in retain variables --> find difference 
                MetaData plcMetaData = parsePlcMetaData("IMAGE_RAM:META.DAT");

                // The PLC side comes from IMAGE_RAM:META.DAT. If that upload is empty, init is
                // still required, but there is nothing to match against, so no values are read.
                if (plcMetaData == null)
                {
                    initRetainVariableNeeded = true;
                    restoreRetainVariableNeeded = false;
                    
                	Tracing.MPOnline.TraceInformation("RetainManager - No PLC meta data available.");
                    Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: yes;  Restore retain: no");
 					projectMetaData.Dispose();
                    return true;
                }

                // Paths of retain leaf variables whose types match in both meta data sets. An
                // empty list makes ReadVariableList return false, which lands in the no-restore
                // branch.
                StringCollection retainVariableList = CreateRetainVariableList(plcMetaData, projectMetaData);
                // Restore is planned only when every block was read. Init is flagged either way
                // because the signatures differ.
                if (ReadVariableList(retainVariableList))
                {
                    initRetainVariableNeeded = true;
                    restoreRetainVariableNeeded = true;
                    Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: yes;  Restore retain: yes");
                }
                else
                {
                    initRetainVariableNeeded = true;
                    restoreRetainVariableNeeded = false;
                    Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: yes;  Restore retain: no");
                }
                projectMetaData.Dispose();
                plcMetaData.Dispose();
				return true;
            }
            catch (Exception)
            {
                initRetainVariableNeeded = true;
                restoreRetainVariableNeeded = false;

                // No is the default button. Any answer other than Yes clears the init flag,
                // already set above, and makes the method return false; Yes keeps init without
                // restore.
                DialogResult answer = MessageBox.Show(
                onlineAdapter,
                Resources.RetainBackupError,
                Resources.DownloadError,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button2);

                Tracing.MPOnline.TraceEvent(TraceEventType.Error, 0, "RetainManager - Exception while parsing meta data.");
                if (answer != DialogResult.Yes)
                {
                    initRetainVariableNeeded = false;
                    Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: no;  Restore retain: no");
                    return false;
                }
                Tracing.MPOnline.TraceInformation("RetainManager --> Init retain: yes;  Restore retain: no");
 				return true;
            }
        }

        /// <summary>
        /// Returns null when the upload yields nothing. An exception from MetaData.Create is
        /// rethrown unchanged to the catch in BackupRetainData.
        /// </summary>
        private MetaData parsePlcMetaData(string filename)
        {
            byte[] rawMetaData = onlineAdapter.Upload(filename);
            if (rawMetaData == null || rawMetaData.Length == 0)
                return null;
          
            MetaData metaData = null;
			
            try
            {
                metaData = MetaData.Create(rawMetaData);
            }
            catch (Exception)
            {
                // exception handled in caller
                throw;
            }
			
            return metaData;
        }

        /// <summary>
        /// Exceptions from MetaData.Create are rethrown to BackupRetainData, whose catch shows the
        /// error dialog.
        /// </summary>
        private MetaData parseLocalMetaData(string resourceImageFilename)
        {
            MetaData metaData = null;
			
            try
            {
                metaData = MetaData.Create(resourceImageFilename);
            }
            catch (Exception)
            {
                // exception handled in caller
                throw;
            }
			
            return metaData;
        }

        /// <summary>
        /// The retain signature in the meta data header is what gets compared with the PLC's value
        /// from GetRetainCRC.
        /// </summary>
        private uint GetRetainCrc(MetaData metaData)
        {
            return metaData.Header.RetainSignature;
        }

        private uint GetPlcRetainCrc()
        {
            return onlineAdapter.GetRetainCRC();
        }

        /// <summary>
        /// Searches two root types in turn: the global variable type and the resource's own type.
        /// For a resource named RES1 the second is ProConOS_solvaDor.__RES1. Both searches share
        /// the changed and unchanged type caches, so each type is compared once for the whole list,
        /// and each root's type name also starts the instance path of its variables.
        /// </summary>
        private StringCollection CreateRetainVariableList(MetaData plcMetaData, MetaData projectMetaData)
        {
            //  contains types which are not changed in the project file
            StringCollection unchangedTypes = new StringCollection();
            //  contains types which changed in the project file
            StringCollection changedTypes = new StringCollection();
            // resulting list of retain variables not changed in the project file
            StringCollection retainVariables = new StringCollection();

            string globalRetainTypeName = String.Format("{0}.ResGlobalVars", ProConOsNamespace);
            FindRetainVariables(globalRetainTypeName, globalRetainTypeName, plcMetaData, projectMetaData, unchangedTypes, changedTypes, retainVariables);

            globalRetainTypeName = String.Format("{0}.__{1}", ProConOsNamespace, resourceName);
            FindRetainVariables(globalRetainTypeName, globalRetainTypeName, plcMetaData, projectMetaData, unchangedTypes, changedTypes, retainVariables);

            return retainVariables;
        }

        /// <summary>
        /// Walks the PLC-side layout of typeName. Fields flagged retain are handed to
        /// CollectUnchangedRetainVariables with their path; other fields are descended into as
        /// containers of further retain fields. A type name missing from the PLC meta data ends
        /// that branch.
        /// </summary>
        private void FindRetainVariables(
            string typeName,
            string instancePath,
            MetaData plcMetaData, 
            MetaData projectMetaData,
            StringCollection unchangedTypes,
            StringCollection changedTypes, 
            StringCollection retainVariables)
        {
            SolvadorType solvadorType = plcMetaData.GetType(typeName);
            if (solvadorType == null)
                return;

            // iterate fields 
            foreach (SolvadorFieldInfo solvadorField in solvadorType.GetSolvadorFields())
            {
                // plain retain 
                if (solvadorField.IsRetain)
                {
                    // A trailing asterisk marks a pointer type name; removing it makes a field of
                    // type T* be compared as T.
                    string baseTypeName = solvadorField.FieldType.FullName.TrimEnd('*');
                    CollectUnchangedRetainVariables(
                        baseTypeName,
                        String.Format("{0}.{1}", instancePath, solvadorField.Name),
                        plcMetaData,
                        projectMetaData,
                        unchangedTypes,
                        changedTypes,
                        retainVariables);

                }
                // compound type != self reference (pointer)
                else if (solvadorField.FieldType.FullName != typeName)
                {
                    // A field whose type is the containing type itself is skipped, so the walk
                    // does not recurse on that type forever.
                    FindRetainVariables(
                        solvadorField.FieldType.FullName,
                        String.Format("{0}.{1}", instancePath, solvadorField.Name),
                        plcMetaData,
                        projectMetaData,
                        unchangedTypes,
                        changedTypes,
                        retainVariables);
                }
            }
        }

        /// <summary>
        /// Keeps only the parts of the variable that exist with the same name and type name in both
        /// meta data sets and whose type passes HasTypeChanged. Class-typed fields are opened
        /// further, so only leaf fields end up in retainVariables as full dotted paths. If either
        /// side lacks typeName, nothing below it is kept.
        /// </summary>
        private void CollectUnchangedRetainVariables(
            string typeName,
            string instancePath,
            MetaData plcMetaData,
            MetaData localMetaData,
            StringCollection unchangedTypes,
            StringCollection changedTypes, 
            StringCollection retainVariables)
        {
            SolvadorType plcType = plcMetaData.GetType(typeName);
            SolvadorType localType = localMetaData.GetType(typeName);

            if (plcType == null || localType == null)
                return;

            // iterate fields 
            foreach (SolvadorFieldInfo plcField in plcType.GetSolvadorFields())
            {
                FieldInfo localField = localType.GetField(plcField.Name);

                // A field removed from the project, or one whose type name changed, is dropped
                // together with everything below it.
                if (localField == null || localField.FieldType.FullName != plcField.FieldType.FullName)
                    continue;

                SolvadorType plcFieldType = plcMetaData.GetType(plcField.FieldType.FullName);

                // HasTypeChanged reports a change when the PLC type is null, so plcFieldType is
                // known to be non-null at the IsClass check below.
                if (!HasTypeChanged(plcField.FieldType.FullName, plcFieldType, localMetaData.GetType(plcField.FieldType.FullName), unchangedTypes, changedTypes))
                {
                    // build variable path 
                    string variablePath = String.Format("{0}.{1}", instancePath, plcField.Name);

                    if (plcFieldType.IsClass)
                    {
                        CollectUnchangedRetainVariables(
                            plcField.FieldType.FullName,
                            variablePath,
                            plcMetaData,
                            localMetaData,
                            unchangedTypes,
                            changedTypes,
                            retainVariables);
                    }
                    else
                    {
                        // Leaf value: its path is what ReadVariableList reads and
                        // RestoreRetainData later writes back.
                        retainVariables.Add(variablePath);
                    }
                }
            }
        }

        /// <summary>
        /// Caches each verdict by type name, so types repeated across both roots are compared only
        /// once. A type counts as unchanged only when both sides exist and agree in full name and
        /// size; a type missing on either side counts as changed.
        /// </summary>
        private bool HasTypeChanged(
            string typeName, 
            SolvadorType plcTypeInfo, 
            SolvadorType localTypeInfo, 
            StringCollection unchangedTypes, 
            StringCollection changedTypes)
        {
            if (unchangedTypes.Contains(typeName))
                return false;

            if (changedTypes.Contains(typeName))
                return true;

            // The two type objects come from separate meta data sets, so name and layout decide.
            if (plcTypeInfo != null && localTypeInfo != null && plcTypeInfo.FullName == localTypeInfo.FullName && plcTypeInfo.Size == localTypeInfo.Size)
            {
                unchangedTypes.Add(typeName);
                return false;
            }

            changedTypes.Add(typeName);
            return true;
        }


        /// <summary>
        /// Returns false for an empty list or when any block read fails. Otherwise the stored
        /// blocks are replaced by fresh ones, each holding up to VariablesBlockSize paths in list
        /// order together with the raw bytes the adapter returned for them.
        /// </summary>
        private bool ReadVariableList(StringCollection backupVariableList)
        {
            if (backupVariableList.Count == 0)
                return false;

            // reinitialize member list 
            if (retainVariableDatas == null)
            {
            	retainVariableDatas = new Collection<RetainVariableData>();
            }
            else
            {
            	retainVariableDatas.Clear();
            }
            
            Tracing.MPOnline.TraceInformation("RetainManager - Variable backup list count: {0}", backupVariableList.Count);
            

            // fill VariableListManager 
            VariableListManager varListManager = new VariableListManager(onlineAdapter);

            // The outer loop advances only through the inner loop, which consumes paths until the
            // block is full or the list ends.
            for (int varsPos = 0, varsEnd = backupVariableList.Count - 1; varsPos <= varsEnd; )
            {
                VariableList varList = varListManager.CreateList();

                for (uint curVar = 0; varsPos <= varsEnd && curVar < VariablesBlockSize; varsPos++, curVar++)
                {
                    varList.AddVariable(backupVariableList[varsPos]);
                }

                byte[] rawValues = varListManager.ReadRawList(varList);
                if (rawValues == null)
                {
                    Tracing.MPOnline.TraceEvent(TraceEventType.Error, 0, "RetainManager - Reading variables failed.");
                    return false;
                }

                retainVariableDatas.Add(new RetainVariableData(varList, rawValues));
            }

            return true;
        }

        /// <summary>
        /// Writes the stored blocks back in read order. On the first failed write it shows an error
        /// dialog and skips the remaining blocks.
        /// </summary>
        private void WriteVariableList()
        {
            if (retainVariableDatas != null)
            {
                VariableListManager varListManager = new VariableListManager(onlineAdapter);

                foreach (RetainVariableData retainVariableData in retainVariableDatas)
                {
                    if (!varListManager.WriteRawList(retainVariableData.RetainVariableList, retainVariableData.RawOnlineValues))
                    {
                        MessageBox.Show(
                            onlineAdapter,
                            Resources.RetainRestoreError,
                            Resources.DownloadError,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        Tracing.MPOnline.TraceEvent(TraceEventType.Error, 0, "RetainManager - Writing variables failed.");
                        break;
                    }
                }                            
            }
        }

        private void DumpBackupVariableList(StringCollection backupVariableList)
        {
            foreach (string member in backupVariableList)
            {
                Debug.WriteLine("Variable: " + member);
            }
        }


        #endregion

        #region Private classes 

        /// <summary>
        /// Pairs one read request with the raw bytes it returned, so the restore writes back with
        /// the same list layout.
        /// </summary>
        private class RetainVariableData
        {
            #region Fields

            private VariableList variableList;
            private byte[] rawOnlineValues;
            #endregion Fields

            public RetainVariableData(VariableList variableList, byte[] rawOnlineValues)
            {
                this.variableList = variableList;
                this.rawOnlineValues = rawOnlineValues;
            }

            public VariableList RetainVariableList
            {
                get { return variableList; }
            }

            public byte[] RawOnlineValues
            {
                get { return rawOnlineValues; }
            }

        }
        #endregion Private classes
    }
}
