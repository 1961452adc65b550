/*
 * Immutable value type that maps linearly between an instrument range and an engineering-unit
 * range. ToEU and ToInstrument are inverse conversions. For the all-zero value Empty, both
 * conversions return their input unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syritia.Online
{
  [StructLayout(LayoutKind.Sequential)]
  public struct Ranges
  {
    private readonly float euMin;
    private readonly float euMax;
    private readonly float instrumentMin;
    private readonly float instrumentMax;

    public float EUMin
    {
      get
      {
        return this.euMin;
      }
    }

    public float EUMax
    {
      get
      {
        return this.euMax;
      }
    }

    public float InstrumentMin
    {
      get
      {
        return this.instrumentMin;
      }
    }

    public float InstrumentMax
    {
      get
      {
        return this.instrumentMax;
      }
    }


    /// <summary>
    /// Takes the instrument bounds first, then the engineering-unit bounds, which is not the order
    /// in which the fields are declared.
    /// </summary>
    public Ranges(float instrumentMin, float instrumentMax, float euMin, float euMax)
    {
      this.instrumentMax = instrumentMax;
      this.instrumentMin = instrumentMin;
      this.euMin = euMin;
      this.euMax = euMax;
    }

    public float ToEU(float value)
    {
      // Equals(object) boxes Empty for the test. A match returns the input unchanged, which also
      // avoids computing 0/0.
      if (this.Equals(Ranges.Empty))
      {
        return value;
      }
      // Example: with instrument 4..20, EU 0..100 and value 12, the result is 100/16*8+0 = 50.
      // Equal instrument bounds with different EU bounds divide by zero in float arithmetic, which
      // yields infinity or NaN rather than an exception.
      return (euMax - euMin) / (instrumentMax - instrumentMin) * (value - InstrumentMin) + euMin;
    }

    public float ToInstrument(float value)
    {
      if (this.Equals(Ranges.Empty))
      {
        return value;
      }
      // Inverse of ToEU: with the same ranges, value 50 gives 16/100*50+4 = 12.
      return (instrumentMax - instrumentMin) / (euMax - euMin) * (value - euMin) + instrumentMin;
    }

    /// <summary>
    /// Builds a new all-zero value on each call; default(Ranges) compares equal to it.
    /// </summary>
    public static Ranges Empty
    {
      get
      {
        return new Ranges(0, 0, 0, 0);
      }
    }


    public override bool Equals(object obj)
    {
      if (!(obj is Ranges))
      {
        return false;
      }
      Ranges rhs = (Ranges)obj;
      return this.EUMax == rhs.EUMax &&
        this.EUMin == rhs.EUMin &&
        this.InstrumentMax == rhs.InstrumentMax &&
        this.InstrumentMin == rhs.InstrumentMin;
    }

    public static bool operator ==(Ranges left, Ranges right)
    {
      return left.Equals(right);
    }

    public static bool operator !=(Ranges left, Ranges right)
    {
      return !left.Equals(right);
    }

    /// <summary>
    /// XOR ignores field order, so ranges that swap equal-hashing bounds collide. This is allowed,
    /// because equal values still produce equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
      return
        this.EUMin.GetHashCode() ^
        this.EUMax.GetHashCode() ^
        this.InstrumentMin.GetHashCode() ^
        this.InstrumentMax.GetHashCode();
    }
  }
}
