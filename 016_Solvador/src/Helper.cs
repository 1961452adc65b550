using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Solvador.Pcos;

namespace Solvador
{
	/// <summary>
	/// Memory, string and state helpers of the runtime.
	/// </summary>
	public static class Helper
	{
		/// <summary>
		/// Called by waiting code: holds while the resource is halted, and leaves by a
		/// ThreadInterruptedException once the resource no longer runs.
		/// </summary>
		public static void CheckState()
		{
			while (M1_1.m1_1.modeHALT != 0 && Resource.state == 3)
			{
				Thread.Sleep(1);
			}
			if (Resource.state != 3)
			{
				throw new ThreadInterruptedException();
			}
		}

		/// <summary>
		/// Copies count bytes; the areas may overlap.
		/// </summary>
		public static unsafe void Move(byte* dst, byte* src, uint count)
		{
			if (dst < src)
			{
				for (uint i = 0; i < count; i++) dst[i] = src[i];
			}
			else
			{
				for (uint i = count; i > 0; i--) dst[i - 1] = src[i - 1];
			}
		}

		/// <summary>
		/// Copies count bytes between areas that do not overlap.
		/// </summary>
		public static unsafe void Copy(byte* dst, byte* src, uint count)
		{
			for (uint i = 0; i < count; i++) dst[i] = src[i];
		}

		public static unsafe void Memset(byte* dst, int value, uint count)
		{
			for (uint i = 0; i < count; i++) dst[i] = (byte)value;
		}

		/// <summary>
		/// Compares two zero terminated byte strings: less than 0, 0 or greater than 0.
		/// </summary>
		public static unsafe int StrCmp(byte* a, byte* b)
		{
			while (*a != 0 && *a == *b)
			{
				a++;
				b++;
			}
			return *a - *b;
		}

		public static ushort GetHandle()
		{
			return PcosDomain.GetHandle();
		}

		/// <summary>
		/// Formats a float with a printf format of one conversion (see DtoS).
		/// </summary>
		public static unsafe void FtoS(byte* dst, byte* format, float value)
		{
			DtoS(dst, format, value);
		}

		/// <summary>
		/// Writes value, zero terminated, as the printf format says: "%[width][.precision][l]c" with c
		/// one of e, E, f, F. The precision defaults to 6 and the exponent has at least two digits,
		/// e.g. "%.2e" of 1234.5 gives "1.23e+03".
		/// </summary>
		public static unsafe void DtoS(byte* dst, byte* format, double value)
		{
			byte* p = format + 1;
			int width = 0, precision = 6;
			while (*p >= '0' && *p <= '9') width = width * 10 + (*p++ - '0');
			if (*p == '.')
			{
				p++;
				precision = 0;
				while (*p >= '0' && *p <= '9') precision = precision * 10 + (*p++ - '0');
			}
			if (*p == 'l') p++;
			char c = (char)*p;
			string digits = precision > 0 ? "0." + new string('0', precision) : "0";
			string text;
			if (c == 'e' || c == 'E')
			{
				text = value.ToString(digits + (c == 'e' ? "e+00" : "E+00"), CultureInfo.InvariantCulture);
			}
			else
			{
				text = value.ToString("F" + precision, CultureInfo.InvariantCulture);
			}
			text = text.PadLeft(width);
			for (int i = 0; i < text.Length; i++) dst[i] = (byte)text[i];
			dst[text.Length] = 0;
		}

		/// <summary>
		/// Tells whether the application image holds the named file, i.e. whether it lies beside the
		/// loaded application.
		/// </summary>
		public static bool ImageFileExist(string fileName)
		{
			return System.IO.File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
		}
	}
}
