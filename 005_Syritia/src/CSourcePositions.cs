/*
 * Keeps a hashtable of sources, created empty by the constructor; ReleaseResources suppresses
 * later finalization and then calls Finalize at once.
 */
using System;
using System.Reflection.Emit;
using Mono.Cecil;
using Mono.Cecil.Cil;
using System.Collections;
using Syritia.Internal.Compiler;
using Syritia.Solvador.Common;

public partial class CSourcePositions
{
	// Variables
	private Hashtable m_zSources;

	// Methods
	public CSourcePositions()
	{
		this.m_zSources = new Hashtable();
	}

	public void ReleaseResources()
	{
		GC.SuppressFinalize(this);
		this.Finalize();
	}
}
