using System;
using System.IO;

namespace Syritia.Solvador
{
	/// <summary>
	/// The logger writes its messages to the file resource name + ".log" in the folder of the
	/// resource files.
	/// </summary>
	public partial class MSILv2ErrorLogger
	{
		public MSILv2ErrorLogger (String sResourceName, String sPathOfResFiles, Int32 nLoggingLevel)
		{
			this.m_sResourceName = sResourceName;
			this.m_sPathOfResFiles = sPathOfResFiles;
			this.m_nLoggingLevel = nLoggingLevel;
		}

		public String LogFileName
		{
			get
			{
				return System.IO.Path.Combine(this.m_sPathOfResFiles, this.m_sResourceName + ".log");
			}
		}

		private void AddMessageEx (String sMessage)
		{
			File.AppendAllText(this.LogFileName, sMessage + Environment.NewLine);
		}
	}
}
