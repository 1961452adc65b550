/*
 * Filters log messages by level before passing them on to AddMessageEx.
 */
using System;
using Syritia.Solvador.CilGenerator;

namespace Syritia.Solvador
{
	public partial class MSILv2ErrorLogger
	{
		private String m_sResourceName;
		private String m_sPathOfResFiles;
		private Int32 m_nLoggingLevel;

		public void AddMessage(String sMessage, Int32 nLoggingLevel)
		{
			// A configured level of 0 drops every message; otherwise a message passes when its
			// level is at least the configured one, so with level 2 a message at 1 is dropped and
			// one at 3 is kept.
			switch (this.m_nLoggingLevel)
			{
				case 0:
				{
					break;
				}
				default:
				{
					if (nLoggingLevel >= this.m_nLoggingLevel)
					{
						this.AddMessageEx(sMessage);
					}
					break;
				}
			}
		}

		public void AddMessage(String sMessage)
		{
			// Messages without a level are logged at level 1.
			this.AddMessage(sMessage, 1);
		}
	}
}
