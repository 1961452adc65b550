/*
 * Keeps a list of devices that silently ignores duplicates: a companion hash set mirrors the
 * items, and every insert, remove, replace and clear keeps both in step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Syritia.Atom;


namespace Syritia.Construction
{
  class DeviceCollection : Collection<IDevice>
  {
    readonly HashSet<IDevice> hash = new HashSet<IDevice>();


    internal DeviceCollection()
      : base(new List<IDevice>())
    {
    }


    protected override void InsertItem(int index, IDevice item)
    {
      if (this.hash.Add(item))
        base.InsertItem(index, item);
    }

    protected override void ClearItems()
    {
      base.ClearItems();

      this.hash.Clear();
    }

    protected override void RemoveItem(int index)
    {
      this.hash.Remove(this.Items[index]);

      base.RemoveItem(index);
    }

    protected override void SetItem(int index, IDevice item)
    {
      var oldItem = this.Items[index];
      this.hash.Remove(oldItem);

      // If the new item already sits in another slot, this slot keeps its old device and the old
      // hash entry is restored.
      if (this.hash.Add(item))
        base.SetItem(index, item);
      else
        this.hash.Add(oldItem);
    }
  }
}
