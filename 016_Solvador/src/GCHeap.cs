/*
 * Private allocation entry points: objects by type handle, arrays by element count and strings by
 * length. Each one returns null.
 */
using System;
using System.Runtime.CompilerServices;

namespace Solvador {
	internal static class GCHeap {

		private static object newobj(nuint type) {
			return null;
		}

		private static object newarr(nuint type, nint num_element) {
			return null;
		}

		private static string newstr(ushort length) {
			return null;
		}

	}
}
