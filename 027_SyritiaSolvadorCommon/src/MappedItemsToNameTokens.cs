/*
 * Reorders a list of item names and their values into the sorted order of their tokens, and back
 * again. The constructor wraps each name with its value and original position, sorts the wrappers,
 * and takes the token names from a tree built over them. MappedItemsFilter separately drops null
 * or empty names and maps values between the full list and the shortened one.
 */
using System;

namespace Syritia.Solvador.Common
{
	public class MappedItemsToNameTokens
	{
		NameTokens[] nameTokens1;
		string[] nameTokens2;
		object[] nameTokensValue;

		public void NameTokensEx(out string[] nameTokens, out int[] mappedIndex)
		{
			nameTokens = this.nameTokens2;
			mappedIndex = this.GetIndices();
		}

		public string[] NameTokens
		{
			get
			{
				return this.nameTokens2;
			}
		}

		int[] GetIndices()
		{
			int[] indices = new int[nameTokens1.Length];
			for (int idx = 0; idx < nameTokens1.Length; idx++)
				indices[idx] = nameTokens1[idx].Index;
			return indices;
		}

		/// <summary>
		/// When forWriting is true, this moves values from original order into sorted order;
		/// otherwise it puts sorted-order values back at their original positions. For example,
		/// with indices [1, 0], writing [x, y] gives [y, x].
		/// </summary>
		public object[] SortByIndex(object[] values, bool forWriting)
		{
			int[] indices = GetIndices();
			object[] sortedValues = new object[values.Length];
			for (int idx = 0; idx < values.Length; idx++)
			{
				int i = indices[idx];
				if (forWriting)
					sortedValues[idx] = values[i];
				else
					sortedValues[i] = values[idx];
			}
			return sortedValues;
		}

		public MappedItemsToNameTokens(string[] mappedItems) : this(mappedItems,new object[mappedItems.Length]) 
		{

		}

		public MappedItemsToNameTokens(string[] mappedItems,object[] values)
		{
			nameTokens1 = new NameTokens[mappedItems.Length];
			for (int i = 0; i < mappedItems.Length; i++)
				nameTokens1[i] = new NameTokens(mappedItems[i],values[i],i);
			// This reorders the wrappers by their own comparison, and both GetIndices and
			// nameTokensValue depend on the resulting order.
			Array.Sort(nameTokens1);
			nameTokensValue = new object[nameTokens1.Length];
			for (int i = 0; i < nameTokens1.Length; i++)
				nameTokensValue[i] = nameTokens1[i].Value;
			NameTokensTree m3RTree = new NameTokensTree(nameTokens1);
			nameTokens2 = m3RTree.GetNameTokens();
		}

	}


	internal class MappedItemsFilter
	{
		string[] originalItems;
		// Maps indexes of non-empty items to indexes in the original list
		// of items
		int[] indices;

		public MappedItemsFilter(string[] items)
		{
			originalItems = items;
			var filteredList = new System.Collections.Generic.List<string>();
			var indicesList = new System.Collections.Generic.List<int>();
			for (int i = 0; i < items.Length; i++) {
				string item = items[i];
				if (string.IsNullOrEmpty(item))
					continue;
				filteredList.Add(item);
				indicesList.Add(i);
			}
			FilteredItems = filteredList.ToArray();
			indices = indicesList.ToArray();
		}

		public string[] FilteredItems { get; private set; }

		public object[] FilterValues(object[] originalValues)
		{
			int nItems = FilteredItems.Length;
			var r = new object[nItems];
			for (int itemIx = 0; itemIx < nItems; itemIx++)
				r[itemIx] = originalValues[indices[itemIx]];
			return r;
		}

		public object[] UnfilterValues(object[] filteredValues)
		{
			var r = new object[originalItems.Length];
			for (int valueIx = 0; valueIx < filteredValues.Length; valueIx++)
				r[indices[valueIx]] = filteredValues[valueIx];
			return r;
		}
	}
}
