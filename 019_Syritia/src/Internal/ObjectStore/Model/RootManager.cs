/*
 * Gives managers of a solution shared access to the solution's ObjectStore and to its
 * ObjectManager, and provides SerializationManager, which serializes an object identified by a
 * descriptor.
 */
using System;

namespace Syritia.Internal.ObjectStore.Model
{
  public abstract class RootManager
  {
    private Solution solution;

    public Syritia.Internal.ObjectStore.Model.ObjectStore ObjectStore
    {
      // Resolved through the solution on each access rather than stored in a field.
      get { return solution.ObjectStore; }
    }

    public Syritia.Internal.ObjectStore.Model.ObjectManager ObjectManager
    {
      get { return ObjectStore.ObjectManager; }
    }

    public Syritia.Internal.ObjectStore.Model.Solution Solution
    {
      get { return solution; }
    }

    protected RootManager(Syritia.Internal.ObjectStore.Model.Solution solution)
    {
      this.solution = solution;
    }
  }

  /// <summary>
  /// SerializationManager ermglicht den Zugriff auf die binren Daten eines Objektes.
  /// </summary>
  public sealed class SerializationManager : MarshalByRefObject
  {
    public byte[] GetData(Syritia.ObjectStore.Model.ObjectDescriptor descriptor)
    {
      if (descriptor == null)
      {
        throw new ArgumentNullException("descriptor");
      }

      // As a MarshalByRefObject, this can be called by reference from another application domain;
      // the lookup goes from the descriptor's ObjectStoreId to the store, then by Id to the
      // object, which is serialized in AllReferences mode.
      Syritia.Internal.ObjectStore.Model.ObjectStore objectStore = Syritia.Internal.ObjectStore.Model.ObjectStore.ObjectStores[descriptor.ObjectStoreId];
      AutomationObject obj = objectStore.ObjectManager.GetObject(descriptor.Id);
      return objectStore.Serialize(Syritia.ObjectStore.Model.SerializationMode.AllReferences, obj);
    }
  }
}
