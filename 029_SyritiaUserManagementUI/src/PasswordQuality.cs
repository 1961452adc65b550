using System;
using System.Text;
using Syritia.Components;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// Estimates the quality of passwords.
  /// </summary>
  public static class PasswordQuality
  {
    /// <summary>
    /// Calculates the quality of a password on a rough estimate.
    /// </summary>
    /// <param name="password">The password.</param>
    /// <returns></returns>
    /// <remarks>Passwords with ordered sequences (like "1234") will be degenerated because
    /// a human can easily grasp them and the rise in quality will be gone.
    /// </remarks>
    public static int CalculateQuality (string password)
    {
      // Null and empty passwords are the only input that scores 0; everything else is at least 1.
      if (password == null || password.Length == 0)
        return 0;

      // The score starts at the length, and the bonuses multiply. An 8-character password with two
      // bonuses scores 8 × 1.25 × 1.25 = 12.5, and with all three 15.625; a series halves the
      // result.
      float res = password.Length;

      // Punctuation and Symbols bring us 25% better
      if (HasPunctuation (password)) res *= 1.25f;
      // Mixed Case 25 % better
      if (HasMixedCase(password)) res *= 1.25f;
      // Sequences or Letters with Numbers 25 % better
      if (HasNumbers (password)) res *= 1.25f;

      // Series and Stairs 50% worse
      if (IsSeries (password)) res *= 0.5f;

      // The cast truncates, giving 12 and 15 for the figures above. The score is then clamped to
      // 1..20, the track bar's range.
      int ires = (int)res;
      if (ires < 1) ires = 1;
      if (ires > 20) ires = 20;

      return ires;
    }

    /// <summary>
    /// True when successive character codes step by exactly one, up or down, as in "1234", "4321"
    /// or "1212".
    /// </summary>
    private static bool IsSeries (string password)
    {
      if (password.Length < 2) 
        return false;

      // One array is reused for every conversion instead of allocating one per character.
      char[] cc = new char[1]; 
      cc[0] = password[0];
      byte last = GetByteCode (cc);
      for (int i = 1; i<password.Length-1; i++)
      {
        cc[0] = password[i];
        byte next = GetByteCode (cc);

        if (next != (last + 1) && next != (last - 1))
          return false;

        last = next;
      }
      return true;
    }

    private static bool HasNumbers (string password)
    {
      if (password.Length < 3)
        return false;

      int ires;
      // A string that parses as an int earns no number bonus.
      if (int.TryParse (password, out ires))
        return false;

      bool number = System.Char.IsDigit (password[0]);
      for (int i = 1; i < (password.Length - 1); i++)
      {
        if (System.Char.IsDigit (password[i]))
        {
          if (number == false)
            return true;
          number = true;
        }
        else if (i>1 && (System.Char.IsDigit (password[i]) == false) && number)
            return true;
      }

      return false;
    }

    private static bool HasMixedCase (string password)
    {
      if (password.Length < 2)
        return false;

      bool upper = System.Char.IsUpper (password[1]);

      for (int i = 1; i < (password.Length - 1); i++)
      {
        if (System.Char.IsUpper (password[i]))
        {
          if (upper == false)
            return true;
          upper = true;
        }
        else if (i>1 && (System.Char.IsLower (password[i]) && upper))
            return true;
      }

      return false;
    }

    private static bool HasPunctuation (string password)
    {
      if (password.Length < 2)
        return false;

      // Only interior characters are examined, so "abc!" gets no bonus but "ab!c" does.
      for (int i = 1; i < (password.Length - 1); i++)
      {
        if (System.Char.IsPunctuation (password[i]) || System.Char.IsSymbol (password[i]))
        {
          return true;
        }
      }

      return false;
    }

    private static byte GetByteCode (char[] c)
    {
      // Encoding.ASCII turns characters outside 0..127 into '?', so all such characters share one
      // code here.
      byte[] b = System.Text.Encoding.ASCII.GetBytes (c);
      return b[0];
    }

  }
}
