/*
 * Wraps a model Property in a MarshalByRefObject, so callers in another application domain work
 * with the proxy by reference and not with a copy. Each getter reads the wrapped property at call
 * time, and no member can change it.
 */
using System;
using Syritia.Internal.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  /// <summary>
  /// Public Proxy class for an extended property of a domain object; it reads only.
  /// </summary>
  public class RProperty : MarshalByRefObject
  {
    /// <summary>
    /// Set once by the constructor and never null afterwards.
    /// </summary>
    private readonly Property property;

    /// <summary>
    /// Internal, so only code in this assembly can make a proxy.
    /// </summary>
    internal RProperty(Property property)
    {
      if (property == null)
        throw new ArgumentNullException("property");
      this.property = property;
    }

    public string Name
    {
      get { return property.Name; }
    }

    public object Value
    {
      get { return property.Value; }
    }

    public string DisplayName
    {
      get { return property.DisplayName; }
    }

    public string Description
    {
      get { return property.Description; }
    }

    public string Unit
    {
      get { return property.Unit; }
    }

    public bool Constant
    {
      get { return property.Constant; }
    }
  }
}
