/*
 * Pairs a non-empty text identifier with an unsigned child count that callers can set directly or
 * decrement by one.
 */
using System;

namespace Syritia.Internal.Fdt.Container
{
   public class TreeElementManagementEntry
   {
      private readonly string identifier;
      private uint childCount;

      public string Identifier { get { return this.identifier; } }
      public uint ChildCount { get { return this.childCount; } set { this.childCount = value; } }

      public TreeElementManagementEntry(string identifier, uint childCount)
      {
         this.identifier = identifier;

         // A null or empty identifier throws ArgumentNullException, so no entry exists without
         // one.
         if (string.IsNullOrEmpty(this.identifier))
         {
            throw new ArgumentNullException("identifier");
         }

         this.childCount = childCount;
      }

      public void DecreaseChildCount()
      {
         // This is uint arithmetic: at zero it wraps to 4294967295, or throws OverflowException in
         // a checked context.
         ChildCount--;
      }
   }
}
