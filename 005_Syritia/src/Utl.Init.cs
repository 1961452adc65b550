using System;
using System.Collections;

internal partial class CUtlMSILGenerator
{
	/// <summary>
	/// Starts with an empty instruction buffer; both constructors call this.
	/// </summary>
	private void Init()
	{
		this.m_zMSILInstructions = new ArrayList();
	}
}
