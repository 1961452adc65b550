/*
 * Wraps a native language DLL pointer; GetHelp passes a help id and a fixed 0 to
 * NativeMethods.GetLanguageHelp and returns its result.
 */
using System;
using System.Runtime.InteropServices;

namespace Syritia.Solvador
{
	public class LangDLLWrapper
	{
		unsafe CUtlLanguageDLL* m_pLangDLL;

		public unsafe LangDLLWrapper(CUtlLanguageDLL* pLangDLL)
		{
			this.m_pLangDLL = pLangDLL;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetHelp(UInt32 uHlpId)
		{
			return NativeMethods.GetLanguageHelp(this.m_pLangDLL, uHlpId, 0);
		}
	}
}
