/*
 * Provides the constants E and PI, transcendental functions marked native whose shown bodies
 * return 0.0, and managed implementations of Min, Max, Abs and Round.
 */
namespace System
{
	using System;
	using Solvador.Internal;

	[Native] 
	public static class Math
	{
		[Managed]
		public const double E = 2.7182818284590452354;
		[Managed]
		public const double PI = 3.14159265358979323846;
	
		//
		// This class contains only static members and does not need to be serializable.

		//
		// Native Methods.
		//
		public static double Sin(double a)
		{
			return 0.0;
		}

		public static double Cos(double a)
		{
			return 0.0;
		}

		public static double Tan(double a)
		{
			return 0.0;
		}

		public static double Asin(double a)
		{
			return 0.0;
		}

		public static double Acos(double a)
		{
			return 0.0;
		}

		public static double Atan(double a)
		{
			return 0.0;
		}

		public static double Exp(double a)
		{
			return 0.0;
		}

		public static double Log(double a)
		{
			return 0.0;
		}

		public static double Log10(double a)
		{
			return 0.0;
		}

		public static double Sqrt(double a)
		{
			return 0.0;
		}

		public static double Pow(double a, double b)
		{
			return 0.0;
		}

		[Managed]
		public static double Min(double val1, double val2) 
		{
			// A NaN makes the comparison false, so val2 is returned: Min(NaN, 1) is 1, but Min(1,
			// NaN) is NaN. Ties also return val2.
			if(val1 < val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static float Min(float val1, float val2) 
		{
			if(val1 < val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static long Min(long val1, long val2) 
		{
			if(val1 < val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static ulong Min(ulong val1, ulong val2) 
		{
			if(val1 < val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static int Min(int val1, int val2) {
			if (val1 > val2)
			{
				return val2;
			}

			return val1;
		}

		[Managed]
		public static int Max(int val1, int val2) {
			if (val1 < val2)
			{
				return val2;
			}

			return val1;
		}

		[Managed]
		public static double Max(double val1, double val2) 
		{
			if(val1 > val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static float Max(float val1, float val2) 
		{
			if(val1 > val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static long Max(long val1, long val2) 
		{
			if(val1 > val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static ulong Max(ulong val1, ulong val2) 
		{
			if(val1 > val2)
			{
				return val1;
			}

			return val2;
		}

		[Managed]
		public static double Abs(double value)
		{
			if (value < 0)
			{
				return -value;
			}

			return value;
		}

		[Managed]
		public static long Abs(long value)
		{
			if (value < 0)
			{
				return -value;
			}

			return value;
		}

		[Managed]
		public static int Abs(int value)
		{
			// Negating int.MinValue wraps in an unchecked context, so Abs(int.MinValue) returns
			// int.MinValue.
			if (value < 0)
			{
				return -value;
			}

			return value;
		}

		[Managed]
		public static double Round(double value)
		{
			// Rounds half to even. Adding 0.5 and truncating toward zero gives the nearest
			// integer. When that sum is already whole, the input was exactly halfway, and an odd
			// result steps back by one. For example, 2.5 gives 3.0, which is odd, so the result is
			// 2; 3.5 gives 4; and 2.3 gives 2.
			if (value >= 0.0)
			{
				double temp = value + 0.5;
				double result = (long)temp;

				if ((result == temp) && (result != (2.0 * (long)(result / 2.0))))
				{
					return result - 1;
				}

				return result;
			}

			// Negative values mirror this using subtraction. For -2.5, d is -3.0, which is odd, so
			// the result is -2; for -2.7, d is -3.2, which truncates to -3.
			double d = value - 0.5;
			double r = (long)d;

			if ((r == d) && (r != (2.0 * (long)(r / 2.0))))
			{
				return r + 1;
			}

			return r;
		}
	}
}
