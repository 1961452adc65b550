/*
 * Supplies an InstancePathMapper for a compiler project and reports that only empty code
 * worksheets are supported, while the separate-stream members and Version throw
 * NotSupportedException. Three fields track an AppDomain, the asynchronous unload delegate call
 * and its IAsyncResult; ReleaseResources suppresses finalization and then waits on that pending
 * unload before clearing them.
 */
#region Using Statements

using System;

using Mono.Cecil;
using Mono.Cecil.Cil;

using Syritia.Components;
using Syritia.Compiler;
using Syritia.Compiler.Model;
using Syritia.Online.Services;

#endregion

namespace Syritia.Compiler
{
    public class CilGenerator : CilGeneratorBase
    {
        #region Members

        /// <summary>
        /// Set together with the two fields below, because UnloadAppDomain checks only this one
        /// before calling EndInvoke on the others.
        /// </summary>
        private AppDomain m_pAppDomain = null;
        private IAsyncResult m_pAppDomainAsyncResult = null;
        private UnloadAppDomainDelegate m_pAppDomainDelegate = null;

        #endregion

        #region Private Delegates

        private delegate void UnloadAppDomainDelegate(AppDomain pAppDomain);

        #endregion

        #region Constructors

        public CilGenerator()
            : base()
        {

        }

        #endregion

        #region Overridden methods

        public override void Initialize()
        {
        }

        public override IInstancePathMapper GetInstancePathMapper(CompilerProject compilerProject)
        {
            // Each call builds a new mapper for the given project.
            return new InstancePathMapper(compilerProject);
        }

        public override object InitializeLifetimeService()
        {
            // A null lease makes this remoting object live indefinitely instead of being
            // disconnected after idle time.
            return null;
        }

        #endregion

        #region Overridden properties

        public override bool OnlyEmptyCodeWorksheets
        {
            get { return true; }
        }

        #endregion

        #region Hidden methods

        public override string WriteSeperateStream(CompilerProjectNode node)
        {
            throw new NotSupportedException();
        }

        public override CompilerProjectNode ReadSeperateStream(string streamName)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private methods

        private void UnloadAppDomain()
        {
            try
            {
                if (null != m_pAppDomain)
                {
                    // EndInvoke blocks until the asynchronous unload finishes; if it throws, the
                    // empty catch discards the exception and all three fields keep their values.
                    m_pAppDomainDelegate.EndInvoke(m_pAppDomainAsyncResult);
                    m_pAppDomainDelegate = null;
                    m_pAppDomainAsyncResult = null;
                    m_pAppDomain = null;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region ICilGenerator Members

        public override int Version
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region Resource release

        public void ReleaseResources()
        {
            // Finalization is suppressed first, so it stays off even if the unload wait fails.
            GC.SuppressFinalize(this);
            UnloadAppDomain();
        }

        #endregion

    }

}
