/*
 * Drives native CIL code generation for one resource of a compiler project that arrives as
 * serialized bytes at an unmanaged address. Generate deserializes the project, swaps in the
 * worksheets given by index path and stores the build settings in fields. It then creates the
 * native manager from those fields, runs the generation loop and reads the error report into the
 * message log. The manager pointer persists across calls and is freed when a new one replaces it
 * or in ReleaseGeneratorResources.
 */
namespace Syritia.Compiler
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Syritia.Components;
    using System.CodeDom;
    using System.Security.Cryptography;
    using System.Runtime.Serialization.Formatters.Binary;
    using Syritia.Compiler.Model;
    using Syritia.Solvador.CilGenerator;
    using Syritia.Online.Services;
    internal partial class InternalCilGenerator : MarshalByRefObject
    {
        private ICompilerUtilityService m_pCompilerUtilityService;
        private ICompilerPerformanceMeasurement m_pCompilerPerformanceMeasurement;
        /// <summary>
        /// Native manager block allocated in plcScgBeginCgAll; the error manager is read from
        /// inside it at byte offset 8.
        /// </summary>
        private unsafe global::MSILv2ResManagerEx* m_pMSILv2ResManagerEx;
        private MSILv2ErrorManager m_pErrorManager;
        private CompilerProject m_pAbstractSyntaxTree;
        private Resource m_pResource;
        private IEnumerable<String> m_pReferences;
        private String[] m_pParameters;
        private IProgress m_pProgress;
        private IMessageLog2 m_pMessageLog;
        public InternalCilGenerator(ICompilerUtilityService pCompilerUtilityService, ICompilerPerformanceMeasurement pCompilerPerformanceMeasurement)
        {
            m_pCompilerUtilityService = pCompilerUtilityService;
            m_pCompilerPerformanceMeasurement = pCompilerPerformanceMeasurement;
        }
        /// <summary>
        /// Returns false when the named configuration or resource is missing, or when SendError
        /// reports failure for any mapped error. Otherwise it returns true, even if generation
        /// itself did not start. The bool is marshaled as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Generate(IntPtr ptr, int bufferSize, List<KeyValuePair<List<int>, CodeWorksheet>> pWorksheetPositions, string configurationName, string resourceName, string buildFolder, IEnumerable<string> references, IMessageLog2 messageLog, IProgress progress, string[] parameters)
        {
            if (m_pCompilerPerformanceMeasurement != null)
                m_pCompilerPerformanceMeasurement.MeasureEnd(this);
            bool result = true;
            byte[] buffer = new byte[bufferSize];
            Marshal.Copy(ptr, buffer, 0, bufferSize);
            m_pAbstractSyntaxTree = CilGeneratorCommon.DeserializeCompilerProjectWithoutCodeWorksheets(buffer); 
            ReplaceWorksheets(pWorksheetPositions);
            // These fields must be set before plcScgBeginCgAll, which hands them to the native
            // manager.
            m_pReferences = references;
            m_pParameters = parameters;
            m_pProgress = progress;
            m_pMessageLog = messageLog;
            Configuration pConfiguration = m_pAbstractSyntaxTree.Configurations[configurationName];
            if (pConfiguration != null)
            {
                Resource pResource = pConfiguration.Resources[resourceName];
                m_pResource = pResource;
                if (pResource != null)
                {
                    // A return of 1 means the manager is ready. Generation then steps until
                    // nContinueCompilation is no longer 1 and ends with 0 passed as the
                    // user-aborted flag.
                    if ((uint)1 == plcScgBeginCgAll(pResource.Parent.Name, m_pResource.Type, pResource.Name, buildFolder))
                    {
                        while (plcScgExecCgAll().nContinueCompilation == 1) ;
                        plcScgEndCgAll(0);
                    }
                    // The error report is read whether or not generation started.
                    plcScgBeginErrReport();
                    MSILv2Error msilv2Error = new MSILv2Error();
                    if (plcScgGetError(msilv2Error) == 1)
                    {
                        do
                        {
                            // Each native error carries a source label that Module1.fdz resolves
                            // to a project node, and that node's SourceLabel is attached to the
                            // message by SendError.
                            CompilerProjectNode node = Module1.fdz(m_pMSILv2ResManagerEx, msilv2Error.sSourceLabel);
                            if (node != null)
                            {
                                SourceLabel label = node.SourceLabel;
                                if (!CilGeneratorCommon.SendError(msilv2Error.sErrorMessage, msilv2Error.nIsWarning, label, messageLog))
                                    result = false;
                                msilv2Error = new MSILv2Error();
                            }
                        } while (plcScgGetError(msilv2Error) == 1);
                    }
                    plcScgEndErrReport();
                }
                else
                    result = false;
            }
            else
                result = false;
            return result;
        }
        public IInstancePathMapper GetInstancePathMapper(CompilerProject compilerProject)
        {
            return null;
        }
        /// <summary>
        /// A null lease keeps this remoting object alive for as long as its host domain lives,
        /// rather than expiring after the default lease time.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        /// <summary>
        /// Allocates 384 bytes and constructs the manager in them from the stored settings; if
        /// construction throws, the raw block is freed before rethrowing. Only after success is any
        /// previous manager deleted and replaced. The result of Module1.fdj becomes the begin
        /// status that Generate tests.
        /// </summary>
        private unsafe uint plcScgBeginCgAll(string sConfigurationName, string sResourceProcType, string sResourceName, string sPathOfResFiles)
        {
            global::MSILv2ResManagerEx* resManager;
            global::MSILv2ResManagerEx* allocated = (global::MSILv2ResManagerEx*)global::Module1.@new(384U);
            try
            {
                if (allocated != null)
                    resManager = Module1.fdg(allocated, sResourceName, sPathOfResFiles, m_pReferences, m_pAbstractSyntaxTree, m_pCompilerUtilityService, m_pCompilerPerformanceMeasurement, m_pMessageLog, m_pProgress, m_pParameters);
                else
                    resManager = null;
            }
            catch
            {
                global::Module1.delete((void*)allocated);
                throw;
            }
            if (m_pMSILv2ResManagerEx != null)
                global::Module1.delete((void*)m_pMSILv2ResManagerEx);
            m_pMSILv2ResManagerEx = resManager;
            return Module1.fdj(resManager, sConfigurationName, sResourceProcType, sResourceName, sPathOfResFiles);
        }
        private unsafe global::plcScgExecCgInfo plcScgExecCgAll()
        {
            return Module1.fdk(m_pMSILv2ResManagerEx);
        }
        private unsafe void plcScgEndCgAll(int nUserAborted)
        {
            Module1.fdo(m_pMSILv2ResManagerEx, nUserAborted);
        }
        private unsafe void plcScgBeginErrReport()
        {
            // The MSILv2ResManager part sits 8 bytes into the Ex object. The error manager taken
            // from it is stored for plcScgGetError, so plcScgBeginErrReport must run first.
            MSILv2ErrorManager errorManager = Module1.cru((global::MSILv2ResManager*)((byte*)m_pMSILv2ResManagerEx + 8));
            m_pErrorManager = errorManager;
            errorManager.plcScgBeginErrReport();
        }
        private int plcScgGetError(MSILv2Error pMSILv2Error)
        {
            return m_pErrorManager.plcScgGetError(pMSILv2Error);
        }
        /// <summary>
        /// Applies paths built by CilGeneratorCommon.GetPathIndices: all entries but the last three
        /// select nested libraries from the root, followed by the unit, method and worksheet
        /// indices. For [2, 0, 1, 3] the depth is 1, so the worksheet lands at
        /// Libraries[2].ProgramOrganizationUnits[0].Methods[1].CodeWorksheets[3]. A three-entry
        /// path addresses the root project directly.
        /// </summary>
        private void ReplaceWorksheets(List<KeyValuePair<List<int>, CodeWorksheet>> pWorksheetPositions)
        {
            int libraryIndex;
            int pathLength;
            int position = 0;
            if (0 < pWorksheetPositions.Count)
            {
                do
                {
                    KeyValuePair<List<int>, CodeWorksheet> worksheetPosition = pWorksheetPositions[position];
                    pathLength = worksheetPosition.Key.Count;
                    CompilerProject project = m_pAbstractSyntaxTree;
                    libraryIndex = 0;
                    int libraryDepth = pathLength - 3;
                    if (0 < libraryDepth)
                    {
                        do
                        {
                            project = project.Libraries[worksheetPosition.Key[libraryIndex]];
                            libraryIndex += 1;
                        } while (libraryIndex < libraryDepth);
                    }
                    project.ProgramOrganizationUnits[worksheetPosition.Key[pathLength - 3]].Methods[worksheetPosition.Key[pathLength - 2]].CodeWorksheets[worksheetPosition.Key[pathLength - 1]] = worksheetPosition.Value;
                    position += 1;
                } while (position < pWorksheetPositions.Count);
            }
        }
        /// <summary>
        /// Frees the native manager block, if any, and suppresses finalization.
        /// </summary>
        public void ReleaseGeneratorResources()
        {
            unsafe
            {
                if (m_pMSILv2ResManagerEx != null)
                {
                    global::Module1.delete((void*)m_pMSILv2ResManagerEx);
                    // Clearing the pointer makes a second call skip the delete instead of freeing
                    // the block twice.
                    m_pMSILv2ResManagerEx = null;
                }
            }
            GC.SuppressFinalize(this);
        }
    }
}
