/*
 * Holds a name table; ReleaseResources suppresses finalization, then runs Finalize directly.
 */
using Syritia.Solvador.Common;
using System;
using Mono.Cecil;
using Mono.Cecil.Cil;
using System.Reflection.Emit;
using System.Collections;

internal partial class CInlineFunctions
{
	private Hashtable m_NamesIds;

	public void ReleaseResources()
	{
		GC.SuppressFinalize(this);
		this.Finalize();
	}
}
