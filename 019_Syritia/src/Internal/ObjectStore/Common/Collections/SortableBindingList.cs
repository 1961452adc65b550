/*
 * Adds sorting to BindingList so a bound grid can sort by a column. ApplySortCore sorts the
 * underlying items in place by a property's values and records the property and direction, which
 * the Core properties then report back.
 */
namespace Syritia.Internal.ObjectStore.Common.Collections
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// A binding list that a grid can sort by any property of its items.
	/// </summary>
	public class SortableBindingList<T> : BindingList<T>
	{
		private bool isSorted;
		private PropertyDescriptor sortProperty;
		private ListSortDirection sortDirection;

		protected override bool SupportsSortingCore
		{
			get { return true; }
		}

		protected override bool IsSortedCore
		{
			get { return this.isSorted; }
		}

		protected override PropertyDescriptor SortPropertyCore
		{
			get { return this.sortProperty; }
		}

		protected override ListSortDirection SortDirectionCore
		{
			get { return this.sortDirection; }
		}

		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			List<T> items = (List<T>)this.Items;
			// Compares the raw property values with Comparer.Default. Descending swaps the
			// arguments, so the values 3, 1, 2 become 3, 2, 1.
			Comparison<T> comparison = (x, y) => System.Collections.Comparer.Default.Compare(prop.GetValue(x), prop.GetValue(y));
			items.Sort(direction == ListSortDirection.Ascending ? comparison : (x, y) => comparison(y, x));
			this.sortProperty = prop;
			this.sortDirection = direction;
			this.isSorted = true;
			// Raises a Reset so bound controls redraw the whole reordered list.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected override void RemoveSortCore()
		{
			// Only clears the sort state; the items keep their current order.
			this.isSorted = false;
			this.sortProperty = null;
		}
	}
}
