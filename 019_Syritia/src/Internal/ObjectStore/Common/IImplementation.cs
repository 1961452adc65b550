/*
 * Base contracts for cloneable values that carry a short type code and an integer or string id.
 */
namespace Syritia.Internal.ObjectStore.Common
{
  using System;
  using Syritia.ObjectStore.Model;

  public interface ITypeCodeValue : IContextCloneable
  {
    short TypeCode { get; }
  }

  public interface IInt32Id : IId, ITypeCodeValue
  {
    int Id { get; }
  }

  public interface IStringId : IId, ITypeCodeValue
  {
    string Id { get; }
  }
}
