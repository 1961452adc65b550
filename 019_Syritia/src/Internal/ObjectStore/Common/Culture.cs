/*
 * Interfaces for a string with an integer id and per-culture entries, and for a collection of such
 * strings.
 */
namespace Syritia.Internal.ObjectStore.Common
{
  using System.Collections.Generic;

  public interface ICultureString : ITypeCodeValue
  {
    int Id { get; }
    IList<CultureStringEntry> CultureStrings { get; }
    void OnIdCreated(int id);
  }

  public interface ICultureStringCollection : ITypeCodeValue, IEnumerable<ICultureString>
  {
    int Count { get; }
  }
}
