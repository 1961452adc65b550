using System;

namespace Solvador
{
	/// <summary>
	/// Floating point functions for IEC programs.
	/// </summary>
	public static class Emu
	{
		public static float Sin(float value)
		{
			return (float)Math.Sin(value);
		}

		public static float Cos(float value)
		{
			return (float)Math.Cos(value);
		}
	}
}
