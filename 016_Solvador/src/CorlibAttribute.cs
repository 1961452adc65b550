/*
 * Marker attribute for assemblies, with no arguments or state.
 */
using System;

namespace Solvador 
{
	[Skip]
	[AttributeUsage (AttributeTargets.Assembly)]
	public class CorlibAttribute : Attribute
	{
		public CorlibAttribute()
		{
		}
	}

}
