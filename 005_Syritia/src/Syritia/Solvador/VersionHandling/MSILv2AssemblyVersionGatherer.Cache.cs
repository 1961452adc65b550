using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.Solvador.VersionHandling
{
	/// <summary>
	/// Writes the cache of the assemblies in a folder: file name, path, assembly version (read
	/// with Mono.Cecil, so nothing is loaded) and MD5 sum of each.
	/// </summary>
	public partial class MSILv2AssemblyVersionGatherer
	{
		/// <summary>
		/// Files that are no managed assemblies are skipped with a warning. Returns false, after a
		/// message, when the folder cannot be read or the cache cannot be written.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public Boolean CreateLocalAssemblyCache(IMessageLog2 pMessageLog, IProgress pProgress, String sSearchPath, String sCacheFileName)
		{
			try
			{
				LocalAssemblyVersionList pList = new LocalAssemblyVersionList();
				pList.Name = this.m_sProcType;
				String[] sFiles = Directory.GetFiles(sSearchPath, "*.dll");
				Array.Sort(sFiles, StringComparer.OrdinalIgnoreCase);
				if (pProgress != null)
					pProgress.Begin("Gathering assembly versions", sFiles.Length);
				for (int i = 0; i < sFiles.Length; i++)
				{
					try
					{
						LocalAssemblyVersion pVersion = new LocalAssemblyVersion();
						pVersion.Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(sFiles[i]));
						pVersion.FileName = System.IO.Path.GetFileName(sFiles[i]);
						using (Mono.Cecil.AssemblyDefinition pAssembly = Mono.Cecil.AssemblyDefinition.ReadAssembly(sFiles[i]))
						{
							pVersion.Version = pAssembly.Name.Version.ToString();
						}
						using (MD5 md5 = MD5.Create())
						using (FileStream pStream = File.OpenRead(sFiles[i]))
						{
							pVersion.MD5Sum = BitConverter.ToString(md5.ComputeHash(pStream)).Replace("-", "");
						}
						pList.Versions.Add(pVersion);
					}
					catch (BadImageFormatException)
					{
						if (pMessageLog != null)
							pMessageLog.Message(String.Format("{0} is no managed assembly", sFiles[i]), MessageSeverity.Warning);
					}
					if (pProgress != null)
						pProgress.Progress(i + 1);
				}
				using (StreamWriter pWriter = new StreamWriter(sCacheFileName))
				{
					new XmlSerializer(typeof(LocalAssemblyVersionList)).Serialize(pWriter, pList);
				}
				if (pProgress != null)
					pProgress.End();
				return true;
			}
			catch (Exception e)
			{
				if (pMessageLog != null)
					pMessageLog.Message(e.Message, MessageSeverity.Error);
				return false;
			}
		}
	}
}
