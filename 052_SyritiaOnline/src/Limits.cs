/*
 * Mutable value type holding four float alarm thresholds: low, low-low, high and high-high. The
 * fields are laid out sequentially, and two values are equal when all four fields are equal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syritia.Online
{
  [StructLayout(LayoutKind.Sequential)]
  public struct Limits
  {
    private float low;
    private float lowLow;
    private float high;
    private float highHigh;

    public float Low
    {
      get
      {
        return this.low;
      }
      set
      {
        this.low = value;
      }
    }

    public float LowLow
    {
      get
      {
        return this.lowLow;
      }
      set
      {
        this.lowLow = value;
      }
    }

    public float High
    {
      get
      {
        return this.high;
      }
      set
      {
        this.high = value;
      }
    }

    public float HighHigh
    {
      get
      {
        return this.highHigh;
      }
      set
      {
        this.highHigh = value;
      }
    }


    public override bool Equals(object obj)
    {
      if (!(obj is Limits))
      {
        return false;
      }
      Limits rhs = (Limits)obj;
      // Compares the fields with float ==, field by field, so a NaN in any field makes the value
      // unequal even to a copy of itself.
      return this.Low == rhs.Low &&
        this.LowLow == rhs.LowLow &&
        this.High == rhs.High &&
        this.HighHigh == rhs.HighHigh;
    }

    /// <summary>
    /// Delegates to Equals(object), which boxes the right operand on each comparison.
    /// </summary>
    public static bool operator ==(Limits left, Limits right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(Limits left, Limits right)
    {
      return !left.Equals(right);
    }

    /// <summary>
    /// XOR ignores field order, so Low=1, High=2 and Low=2, High=1 hash the same. This is allowed,
    /// because equal values still produce equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
      return
        this.Low.GetHashCode() ^ LowLow.GetHashCode()
        ^ High.GetHashCode() ^ HighHigh.GetHashCode();
    }
  }
}
