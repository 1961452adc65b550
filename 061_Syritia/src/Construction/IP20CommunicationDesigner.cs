namespace Syritia.Construction
{
  using Syritia.Atom;
  using Syritia.Common;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;

  /// <summary>
  /// Provider specific communication network designer base.
  /// </summary>
  /// <remarks>
  /// Used for IO-Systems and IE-Systems (with I/O devices).
  /// </remarks>
  public abstract class IP20CommunicationDesigner :
    CommunicationDesigner
  {
    /// <summary>
    /// Create a provider-specific communication network.
    /// </summary>
    /// <returns>
    /// The communication network.
    /// </returns>
    protected abstract ICommunicationNetwork CreateNetwork();

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the
    /// <see cref="IP20CommunicationDesigner"/> class.
    /// </summary>
    /// <param name="constructor">
    /// The constructor.
    /// </param>
    /// <param name="notificationHandler">
    /// The notification handler.
    /// </param>
    /// <param name="station">
    /// The station.
    /// </param>
    protected IP20CommunicationDesigner(
      IConstructor constructor,
      INotificationHandler notificationHandler,
      IEquipmentArea station) :
      base(constructor, notificationHandler, station)
    {
    }

    #endregion Constructors

    /// <summary>
    /// Specialization that adds node objects.
    /// </summary>
    /// <param name="nodes">
    /// The nodes to be added.
    /// </param>
    /// <param name="precedingNode">
    /// The preceding node.
    /// </param>
    /// <returns>
    /// The result.
    /// </returns>
    protected override IResult CanAddNodes(
      IList<ICommunicationNode> nodes,
      ICommunicationNode precedingNode)
    {
      ICommunicationNetwork network = precedingNode?.Network ??
        this.EquipmentArea.CommunicationNetwork(this.Specification);
      IResult result = Result.OK;

      if (network != null)
      {
        foreach (ICommunicationNode node in nodes)
        {
          result = this.CanAddNode(node, precedingNode);
          if (!result.OK)
          {
            break;
          }

          precedingNode = node;
        }
      }

      #region Preconditions
#if DEBUG

      if (result.OK)
      {
        this.CheckNodes(nodes);
      }
#endif
      #endregion Preconditions

      return result;
    }

    /// <summary>
    /// Specialization that removes node objects.
    /// </summary>
    /// <param name="nodes">
    /// The nodes.
    /// </param>
    /// <returns>
    /// The result.
    /// </returns>
    protected override IResult CanRemoveNodes(
      IList<ICommunicationNode> nodes)
    {
      IResult result = Result.OK;

      if (nodes.Count != nodes[0].Network.Nodes.Count)
      {
        foreach (ICommunicationNode node in nodes)
        {
          if (node.Role == CommunicationRole.Master)
          {
            IDevice device = node.ParentDevice;
            result = Result.Failure(new ToolException(
              ObjectStore.UriHelper.CreateUri(device),
              Properties.Resources.DeviceCanNotBeRemoved,
              ToolResources.ValueStrings.GetString(device.Class),
              device));
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Specialization that moves nodes to a new position.
    /// </summary>
    /// <param name="nodes">
    /// The nodes.
    /// </param>
    /// <param name="precedingNode">
    /// The preceding node.
    /// </param>
    /// <returns>
    /// The result.
    /// </returns>
    protected override IResult CanMoveNodes(
      IList<ICommunicationNode> nodes,
      ICommunicationNode precedingNode)
    {
      IResult result = Result.OK;

      if (precedingNode == null)
      {
        result = Result.Failure(new ToolException());
      }
      else
      {
        // No masters allowed after the head.
        ICommunicationNode node = nodes.FirstOrDefault(n =>
          n.Role == CommunicationRole.Master);

        if (node != null)
        {
          result = Result.Failure(new ToolException(
            Properties.Resources.MasterMustAlwaysAtFirstPosition,
            node.ParentDevice));
        }
      }
      #region Preconditions
#if DEBUG

      if (result.OK)
      {
        this.CheckNodes(nodes);
      }
#endif
      #endregion Preconditions

      return result;
    }

    /// <summary>
    /// Specialization that replaces a list of nodes with another list of nodes.
    /// </summary>
    /// <param name="nodes">
    /// The nodes.
    /// </param>
    /// <param name="newNodes">
    /// The nodes to replace with.
    /// </param>
    /// <returns>
    /// The result.
    /// </returns>
    protected override IResult CanReplaceNodes(
      IList<ICommunicationNode> nodes,
      IList<ICommunicationNode> newNodes)
    {
      IResult result = Result.OK;

      // Generic replacing rules:
      // Replacing node must have the same role as the original node.

      // Replacing only for IO devices:
      // Old device must have the same role, additional devices must be slaves.
      int i = 0;
      foreach (ICommunicationNode node in nodes)
      {
        if (i >= newNodes.Count)
        {
          break;
        }

        ICommunicationNode newNode = newNodes[i];
        if (node.Role != newNode.Role)
        {
          result = Result.Failure(new ToolException());
          break;
        }

        ++i;
      }

      if (newNodes.Count > nodes.Count)
      {
        IEnumerable<ICommunicationNode> tail = newNodes.Skip(i);
        foreach (ICommunicationNode node in tail)
        {
          if (node.Role != CommunicationRole.Slave)
          {
            result = Result.Failure(new ToolException());
            break;
          }
        }
      }

      #region Preconditions
#if DEBUG

      if (result.OK)
      {
        this.CheckNodes(nodes);
        this.CheckNodes(newNodes);
      }
#endif
      #endregion Preconditions

      return result;
    }

    /// <summary>
    /// Specialization that replaces a list of nodes with another list of nodes.
    /// </summary>
    /// <param name="nodes">
    /// The nodes.
    /// </param>
    /// <param name="newNodes">
    /// The nodes to replace with.
    /// </param>
    protected override void ReplaceNodes(
      IList<ICommunicationNode> nodes,
      IList<ICommunicationNode> newNodes)
    {
      ICommunicationNetwork network = nodes.First().Network;

      int i = 0;
      IList<ICommunicationNode> networkNodes = network.Nodes;
      for (int count = Math.Min(nodes.Count, newNodes.Count); i < count; i++)
      {
        networkNodes.Replace(nodes[i], newNodes[i]);
      }

      if (nodes.Count > newNodes.Count)
      {
        networkNodes.Remove(nodes.Skip(i));
      }

      if (newNodes.Count > nodes.Count)
      {
        networkNodes.Insert(newNodes.Skip(i), newNodes[i - 1]);
      }
    }

    /// <summary>
    /// Specialization that inserts a new node at a specified insert position
    /// into a dedicated network position.
    /// </summary>
    /// <param name="node">
    /// The node to be added.
    /// </param>
    /// <param name="precedingNode">
    /// The preceding node.
    /// </param>
    protected override void AddNode(
      ICommunicationNode node,
      ICommunicationNode precedingNode)
    {
      ICommunicationNetwork network = precedingNode?.Network ??
        this.EquipmentArea.CommunicationNetwork(this.Specification) ??
        this.CreateNetwork();

      if (node.Role == CommunicationRole.Master)
      {
        network.Nodes.Insert(0, node);
      }
      else
      {
        IList<ICommunicationNode> siblings = network.Nodes;
        int index = (precedingNode != null) ?
          siblings.IndexOf(precedingNode) + 1 : 0;
        siblings.Insert(index, node);
      }
    }

    /// <summary>
    /// Get the sibling communication node.
    /// </summary>
    /// <param name="sibling">
    /// The sibling device.
    /// </param>
    /// <param name="position">
    /// The insert position.
    /// </param>
    /// <returns>
    /// The communication node.
    /// </returns>
    protected ICommunicationNode GetSiblingNode(
      IDevice sibling,
      InsertPosition position)
    {
      ICommunicationNode siblingNode;

      switch (position)
      {
        case InsertPosition.After:
          siblingNode = (sibling != null) ?
            sibling.GetCommunicationNodes(this.Specification).LastOrDefault() :
            null;
          break;

        case InsertPosition.Before:
          siblingNode = (sibling != null) ?
            sibling.GetCommunicationNodes(this.Specification).FirstOrDefault() :
            null;
          break;

        case InsertPosition.Tail:
          siblingNode = null;
          break;

        case InsertPosition.Head:
          siblingNode = this.EquipmentArea.
            CommunicationNetwork(this.Specification).Nodes.FirstOrDefault();
          break;

        default:
          throw new ArgumentException(position.ToString(), "position");
      }

      return siblingNode;
    }

    /// <summary>
    /// Specialization that determines the preceeding node
    /// at the specified sibling.
    /// </summary>
    /// <param name="precedingDevice">
    /// The preceding device.
    /// </param>
    /// <returns>
    /// The node.
    /// </returns>
    protected override ICommunicationNode DeterminePrecedingNode(
      IDevice precedingDevice)
    {
      ICommunicationNode result = null;

      for (
        IDevice device = precedingDevice;
        device != null;
        device = device.PrecedingDevice())
      {
        result = device.GetCommunicationNodes(this.Specification).LastOrDefault();
        if (result != null)
        {
          break;
        }
      }

      return result;
    }

    #region Auxillary methods

    /// <summary>
    /// Check if the node can be added.
    /// </summary>
    /// <param name="node">
    /// The node to add.
    /// </param>
    /// <param name="precedingNode">
    /// The preceding node.
    /// </param>
    /// <returns>
    /// The result.
    /// </returns>
    private IResult CanAddNode(
      ICommunicationNode node,
      ICommunicationNode precedingNode)
    {
      ICommunicationNetwork network = precedingNode?.Network ??
        this.EquipmentArea.CommunicationNetwork(this.Specification);
      IResult result = Result.OK;

      if (node.Role == CommunicationRole.Master)
      {
        if (precedingNode != null)
        {
          result = Result.Failure(new ToolException(
            Properties.Resources.DeviceCanNotBeInsertedAfter,
            node.ParentDevice,
            precedingNode.ParentDevice));
        }
        else if ((network != null) && (network.Nodes.Count > 0))
        {
          result = Result.Failure(new ToolException(
            Properties.Resources.StationHeadAlreadyExists,
            node.ParentDevice,
            network.Nodes[0].ParentDevice,
            ToolResources.ValueStrings.GetString(
              network.Nodes[0].ParentDevice.Class)));
        }
      }
      else if (node.Role == CommunicationRole.Slave)
      {
        if (precedingNode == null)
        {
          result = Result.Failure(new ToolException(
            Properties.Resources.DeviceCanNotBeInsertedAtFirstPosition,
            node.ParentDevice));
        }
      }
      else
      {
        result = Result.Failure(new ToolException(
          "Not supported role",
          ToolResources.ValueStrings.GetString(node.Role)));
      }

      return result;
    }

    /// <summary>
    /// Check if the nodes are present in the current station network.
    /// </summary>
    /// <param name="nodes">
    /// The nodes.
    /// </param>
    [Conditional("DEBUG")]
    private void CheckNodes(IEnumerable<ICommunicationNode> nodes)
    {
      ICommunicationNetwork network = EquipmentArea.CommunicationNetwork(
        this.Specification);
      List<IGrouping<ICommunicationNetwork, ICommunicationNode>> groups =
        nodes.GroupBy(
          node => node.Network).ToList();

      if ((groups.Count > 1) || (!groups[0].Key.Equals(network)))
      {
        throw new InvalidOperationException(
          "One or more nodes dont belong to the current network.");
      }
    }

    #endregion Auxillary methods
  }
}
