/*
 * Compares values for equality. Compare counts two nulls as equal and otherwise defers to
 * item1.Equals. CompareArrays checks null-ness, reference and length first, then applies Compare
 * element by element, stopping at the first mismatch.
 */
namespace Syritia.Remoting.Internal
{
	/// <summary>
	/// Helper class to compare objects.
	/// </summary>
	internal static class Helper
	{
		public static bool CompareArrays<T>(T[] array1, T[] array2)
		{
			bool bResult = false;
			if (array1 == null && array2 == null)
			{
				bResult = true;
			}
			else if (array1 != null && array2 != null)
			{
				// The same array instance counts as equal without walking its elements; different
				// lengths leave the result false.
				if (array1 != array2)
				{
					if (array1.Length == array2.Length)
					{
						bResult = true;
						for (int i = 0 ; i < array1.Length ; i++)
						{
							T item1 = array1[i];
							T item2 = array2[i];
							if (!Compare(item1, item2))
							{
								bResult = false;
								break;
							}
						}
					}
				}
				else
				{
					bResult = true;
				}
			}
			return bResult;
		}

		public static bool Compare<T>(T item1, T item2)
		{
			bool bResult = false;
			if (item1 != null)
			{
				bResult = item1.Equals(item2);
			}
			else
			{
				bResult = (item2 == null);
			}
			return bResult;
		}
	}
}
