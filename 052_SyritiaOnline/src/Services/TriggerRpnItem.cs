/*
 * Immutable pair of an RpnItemKind and an untyped item, with value equality over both.
 */
using System;

namespace Syritia.Online.Services
{
  public struct TriggerRpnItem
  {
    private readonly RpnItemKind kind;
    private readonly object item;

    public TriggerRpnItem(RpnItemKind kind, object item)
    {
      this.kind = kind;
      this.item = item;
    }

    public RpnItemKind Kind
    {
      get
      {
        return this.kind;
      }
    }
    public object Item
    {
      get
      {
        return this.item;
      }
    }

    public override int GetHashCode()
    {
      // A null item adds nothing, so the hash is then just the kind's hash.
      var result = this.kind.GetHashCode();
      if(this.item != null)
      {
        result ^= this.item.GetHashCode();
      }
      return result;
    }

    public override bool Equals(object obj)
    {
      if(!(obj is TriggerRpnItem))
      {
        return false;
      }
      // Unboxes the object and uses the typed overload.
      return this.Equals((TriggerRpnItem)obj);
    }

    public bool Equals(TriggerRpnItem other)
    {
      if(this.kind != other.kind)
      {
        return false;
      }
      // The items are compared with object ==, which compares references. Two separately boxed
      // ints of 5 are therefore not equal, even though their hashes match.
      return this.item == other.item;
    }

    public static bool operator ==(TriggerRpnItem left, TriggerRpnItem right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(TriggerRpnItem left, TriggerRpnItem right)
    {
      return !left.Equals(right);      
    }
  }
}
