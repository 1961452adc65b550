/*
 * Lets callers check and perform adding, removing, moving and replacing devices in a communication
 * network. It turns each device into its communication nodes for the current Specification and
 * hands those node lists to abstract hooks. Public methods validate arguments and copy the input
 * sequences into arrays once. Private helpers then resolve a preceding device to a node through
 * DeterminePrecedingNode and call the matching Can* or action hook. The action methods don't call
 * their Can* check, so callers must ask first. Removal is done here: nodes leave their network,
 * and a network left empty is detached and stored in the equipment area's recycler, which
 * CreateNetwork draws from before creating a new object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;


namespace Syritia.Construction
{
  public abstract class CommunicationDesigner : ICommunicationDesigner
  {
    /// <summary>
    /// Decides which of a device's communication nodes the helpers see; every device-to-node
    /// translation passes it to GetCommunicationNodes.
    /// </summary>
    public abstract NetworkSpecification Specification { get; }


    protected abstract IResult CanAddNodes(IList<ICommunicationNode> nodes, ICommunicationNode precedingNode);

    protected abstract IResult CanRemoveNodes(IList<ICommunicationNode> nodes);

    protected abstract IResult CanMoveNodes(IList<ICommunicationNode> nodes, ICommunicationNode precedingNode);

    protected abstract IResult CanReplaceNodes(IList<ICommunicationNode> nodes, IList<ICommunicationNode> newNodes);

    protected abstract void ReplaceNodes(IList<ICommunicationNode> nodes, IList<ICommunicationNode> newNodes);

    protected abstract void AddNode(ICommunicationNode node, ICommunicationNode precedingNode);


    /// <summary>
    /// Maps a device to the node after which new or moved nodes go; the helpers only call it with a
    /// non-null device.
    /// </summary>
    protected abstract ICommunicationNode DeterminePrecedingNode(IDevice precedingDevice);


    protected CommunicationDesigner(IConstructor constructor, INotificationHandler notificationHandler,
      IEquipmentArea equipmentArea)
    {
      if (equipmentArea == null)
        throw new ArgumentNullException("equipmentArea");

      EquipmentArea = equipmentArea;

      Constructor = constructor;
      NotificationHandler = notificationHandler;

      // The document is taken from the equipment area, so the area must also be an IDomainObject;
      // constructor and notificationHandler are stored without a null check.
      Document = ((IDomainObject)equipmentArea).Document();
    }


    protected IObjectStoreDocument Document { get; }

    protected IConstructor Constructor { get; }

    protected INotificationHandler NotificationHandler { get; }

    /// <summary>
    /// Looked up again from the document on each access rather than stored.
    /// </summary>
    protected IEquipmentArea Plant => Document.Plant();

    protected IEquipmentArea EquipmentArea { get; }


    [System.Reflection.Obfuscation(Exclude = true)]
    public IResult CanAdd(IDevice template, IDevice precedingDevice)
    {
      if (template == null)
        throw new ArgumentNullException("template");

      return CanAddDevice(template, precedingDevice);
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public void Add(IDevice device, IDevice precedingDevice)
    {
      if (device == null)
        throw new ArgumentNullException("device");

      AddDevice(device, precedingDevice);
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public IResult CanRemove(IEnumerable<IDevice> devices)
    {
      if (devices == null)
        throw new ArgumentNullException("devices");

      // Copying to an array means a lazy query is enumerated only once.
      return CanRemoveDevices(devices.ToArray());
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public void Remove(IEnumerable<IDevice> devices)
    {
      if (devices == null)
        throw new ArgumentNullException("devices");

      RemoveDevices(devices.ToArray());
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public IResult CanMove(IEnumerable<IDevice> devices, IDevice precedingDevice)
    {
      if (devices == null)
        throw new ArgumentNullException("devices");

      // Unlike CanAdd, a move needs a target, so a null preceding device is rejected here.
      if (precedingDevice == null)
        throw new ArgumentNullException("precedingDevice");

      return CanMoveDevices(devices.ToArray(), precedingDevice);
    }

    public IResult CanReplace(IEnumerable<IDevice> devices, IEnumerable<IDevice> newDevices)
    {
      if (devices == null)
        throw new ArgumentNullException("devices");

      if (newDevices == null)
        throw new ArgumentNullException("newDevices");

      // Both lists are paired by position, so newDevices needs at least as many entries as
      // devices.
      return CanReplaceDevices(devices.ToArray(), newDevices.ToArray());
    }

    public void Replace(IEnumerable<IDevice> devices, IEnumerable<IDevice> newDevices)
    {
      if (devices == null)
        throw new ArgumentNullException("devices");

      if (newDevices == null)
        throw new ArgumentNullException("newDevices");

      ReplaceDevices(devices.ToArray(), newDevices.ToArray());
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    public void Add(ICommunicationNode node)
    {
      if (node == null)
        throw new ArgumentNullException("node");

      // A node can belong to one network only; a fresh node is added with no preceding node,
      // leaving its placement to the AddNode override.
      if (node.Network != null)
        throw new ArgumentException("Already assigned to a communication network.", "node");

      AddNode(node, null);
    }


    protected ICommunicationNetwork CreateNetwork(string name)
    {
      ICommunicationNetwork network;
      // A network parked by RemoveDevices is reused and renamed before a new object is created in
      // the document.
      if (!EquipmentArea.Recycler.TryGet(out network))
        network = Document.CreateObject<ICommunicationNetwork>(name);
      else
        network.Name = name;

      return network;
    }

    protected void AddNodes(IList<ICommunicationNode> nodes, ICommunicationNode precedingNode)
    {
      // Each added node becomes the predecessor of the next, so nodes [A, B, C] added after P end
      // up as P, A, B, C, keeping the device's node order.
      foreach (ICommunicationNode addNode in nodes)
      {
        AddNode(addNode, precedingNode);
        precedingNode = addNode;
      }
    }


    /// <summary>
    /// Called before the node is detached, so an override still sees node.Network.
    /// </summary>
    protected virtual void RemovingNode(ICommunicationNode node)
    {
    }


    IResult CanAddDevice(IDevice device, IDevice precedingDevice)
    {
      ICommunicationNode precedingNode = null;

      if (precedingDevice != null)
        precedingNode = DeterminePrecedingNode(precedingDevice);

      var deviceNodes = device.GetCommunicationNodes(Specification).ToList();

      return CanAddNodes(deviceNodes, precedingNode);
    }

    void AddDevice(IDevice device, IDevice precedingDevice)
    {
      ICommunicationNode precedingNode = null;

      if (precedingDevice != null)
        precedingNode = DeterminePrecedingNode(precedingDevice);

      var deviceNodes = device.GetCommunicationNodes(Specification).ToList();

      AddNodes(deviceNodes, precedingNode);
    }


    IResult CanRemoveDevices(IList<IDevice> devices)
    {
      var nodes = devices.SelectMany(device => device.GetCommunicationNodes(Specification)).ToList();

      return CanRemoveNodes(nodes);
    }

    void RemoveDevices(IList<IDevice> devices)
    {
      // The nodes are gathered into a list before any network is changed.
      foreach (var node in devices.SelectMany(device => device.GetCommunicationNodes(Specification)).ToList())
      {
        RemovingNode(node);

        var network = node.Network;

        if (network != null)
        {
          network.Nodes.Remove(node);

          // Once its last node is gone, a network is dropped from its own equipment area's aspects
          // but parked in this designer's recycler for CreateNetwork to reuse.
          if (network.Nodes.Count == 0)
          {
            network.EquipmentArea.Aspects.Remove(network);
            EquipmentArea.Recycler.Add(network);
          }
        }
      }
    }


    IResult CanMoveDevices(IList<IDevice> devices, IDevice precedingDevice)
    {
      var deviceNodes = devices.SelectMany(device => device.GetCommunicationNodes(Specification)).ToList();

      var precedingNode = DeterminePrecedingNode(precedingDevice);

      return CanMoveNodes(deviceNodes, precedingNode);
    }


    IResult CanReplaceDevices(IList<IDevice> devices, IList<IDevice> newDevices)
    {
      // With no devices the loop never runs and the result stays Result.OK.
      IResult result = Result.OK;
      int index = 0;
      foreach (IDevice device in devices)
      {
        var deviceNodes = device.GetCommunicationNodes(Specification).ToList();
        var newDeviceNodes = newDevices[index++].GetCommunicationNodes(Specification).ToList();

        // The first failing pair ends the loop, so the returned result is that failure and later
        // pairs are not checked.
        result = CanReplaceNodes(deviceNodes, newDeviceNodes);
        if (!result.OK)
          break;
      }

      return result;
    }

    void ReplaceDevices(IList<IDevice> devices, IList<IDevice> newDevices)
    {
      int index = 0;
      foreach (IDevice device in devices)
      {
        var deviceNodes = device.GetCommunicationNodes(Specification).ToList();
        var newDeviceNodes = newDevices[index++].GetCommunicationNodes(Specification).ToList();

        // Each old device's nodes are replaced by those of the new device at the same position,
        // without a CanReplaceNodes check.
        ReplaceNodes(deviceNodes, newDeviceNodes);
      }
    }
  }
}
