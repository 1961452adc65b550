/*
 * Remotable object that stores a tool path, a resource path and a processor type given at
 * construction, and builds a local assembly cache file from a search path.
 */
using System;
using System.Runtime.InteropServices;
using Syritia.Components;
using Syritia.Compiler;
using System.Xml.Serialization;

namespace Syritia.Solvador.VersionHandling
{
	public partial class MSILv2AssemblyVersionGatherer : MarshalByRefObject
	{
		private String m_sMultiprogPath;
		private String m_sPathOfResFiles;
		private String m_sProcType;

		public MSILv2AssemblyVersionGatherer (String sMultiprogPath, String sPathOfResFiles, String sProcType)
		{
			this.m_sMultiprogPath = sMultiprogPath;
			this.m_sPathOfResFiles = sPathOfResFiles;
			this.m_sProcType = sProcType;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public Boolean CreateLocalAssemblyCache(String sSearchPath, String sCacheFileName)
		{
			// Passes null for the first two parameters of the four-argument overload and keeps the
			// search path and cache file name.
			return this.CreateLocalAssemblyCache(null, null, sSearchPath, sCacheFileName);
		}

		public override Object InitializeLifetimeService()
		{
			// A null lease keeps the remoted object alive.
			return null;
		}
	}
}
