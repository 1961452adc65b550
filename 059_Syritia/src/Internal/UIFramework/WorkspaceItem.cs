/*
 * Represents one node of a workspace layout tree, built from a FixLayoutTreeNode and able to turn
 * itself back into a WorkspaceLayoutConfigurationItem. The constructor parses the control bar's
 * width and height text: a trailing "*" means a star (proportional) size, and anything else means
 * pixels. ConvertToLayoutItem formats the numbers back into that same text form. A node without a
 * control bar gets a visible, resizable default of one star in each direction. ParentItem and
 * ChildItems link the nodes into a tree, which FindOrientationRelevantItem walks upward.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using Syritia.UIFramework;
using System.Windows;
using System.Globalization;
using System.Linq;
using Syritia.Core;

using IControlBar = Syritia.UIFramework.IControlBar;

namespace Syritia.Internal.UIFramework
{
  internal sealed class WorkspaceItem
  {
    internal WorkspaceItem(FixLayoutTreeNode treeNode)
    {
      this.IsEditorArea = treeNode.IsEditorArea;
      this.Orientation = treeNode.Orientation;

      if (treeNode.ControlBar != null)
      {
        this.OriginalOrientation = treeNode.ControlBar.Orientation;
        this.ControlBarSystemName = treeNode.ControlBar.SystemName;
        this.IsVisible = treeNode.ControlBar.IsVisible;
        this.IsResizable = treeNode.ControlBar.IsResizable;
          this.MergeOrder = treeNode.ControlBar.MergeOrder;
          this.Level = treeNode.ControlBar.Level;

        if (String.IsNullOrEmpty(treeNode.ControlBar.Width) == false)
        {
          string width = treeNode.ControlBar.Width;
          if (width.EndsWith("*", StringComparison.Ordinal))
          {
            this.WidthUnitType = UnitType.Star;
            width = width.TrimEnd('*');
          }
          else
          {
            this.WidthUnitType = UnitType.Pixel;
          }

          if(String.IsNullOrEmpty(width))
          {
            width = "1";
          }

          this.Width = Convert.ToDouble(width, CultureInfo.InvariantCulture);
        }

        // Height follows the same rules as width: "*" becomes 1 star, "40" becomes 40 pixels, and
        // empty text leaves Height null.
        if (String.IsNullOrEmpty(treeNode.ControlBar.Height) == false)
        {
          string height = treeNode.ControlBar.Height;
          if (height.EndsWith("*", StringComparison.Ordinal))
          {
            this.HeightUnitType = UnitType.Star;
            height = height.TrimEnd('*');
          }
          else
          {
            this.HeightUnitType = UnitType.Pixel;
          }

          if (String.IsNullOrEmpty(height))
          {
            height = "1";
          }

          this.Height = Convert.ToDouble(height, CultureInfo.InvariantCulture);
        }
      }
      else
      {
        // A node with no control bar has no system name and keeps the default merge order and
        // level.
        this.Width = 1;
        this.Height = 1;
        this.HeightUnitType = UnitType.Star;
        this.WidthUnitType = UnitType.Star;
        this.IsVisible = true;
        this.IsResizable = true;
        this.OriginalOrientation = FixLayoutOrientation.Top;
      }
    }

    /// <summary>
    /// Formats Height back with invariant culture and appends "*" for star sizes. 2 star gives
    /// "2*", 1 star gives "1*" rather than "*", 40 pixels gives "40", and a null Height yields
    /// null.
    /// </summary>
    private String FindHeight()
    {
      WorkspaceItem controlBarLayoutItem = this;
      String height = null;
      if (controlBarLayoutItem != null)
      {
        if (controlBarLayoutItem.Height != null)
        {
          height = Convert.ToString(controlBarLayoutItem.Height, CultureInfo.InvariantCulture);
          if (controlBarLayoutItem.HeightUnitType == UnitType.Star)
          {
            height += "*";
          }
        }
      }

      return height;
    }

    /// <summary>
    /// Formats the width the same way as FindHeight formats the height.
    /// </summary>
    private String FindWidth()
    {
      WorkspaceItem controlBarLayoutItem = this;
      String width = null;
      if (controlBarLayoutItem != null)
      {
        if (controlBarLayoutItem.Width != null)
        {
          width = Convert.ToString(controlBarLayoutItem.Width, CultureInfo.InvariantCulture);
          if (controlBarLayoutItem.WidthUnitType == UnitType.Star)
          {
            width += "*";
          }
        }
      }

      return width;
    }

    /// <summary>
    /// Climbs from this item while each parent's children all have a non-empty control bar system
    /// name, returning the highest parent that passed. Example: if the parent's children are all
    /// named but the grandparent has an unnamed child, the parent is returned. If the direct parent
    /// already has an unnamed child, this item itself is returned.
    /// </summary>
    private WorkspaceItem FindOrientationRelevantItem()
    {
      WorkspaceItem controlBarLayoutItem = this;
      WorkspaceItem parentItem = ParentItem;

      for (Boolean allControlBarItemsInGrid = true;
            parentItem != null && allControlBarItemsInGrid != false;
            parentItem = parentItem.ParentItem)
      {
        // A failing parent is not taken. The loop condition then stops before moving higher, and a
        // null parent at the root also ends the climb.
        allControlBarItemsInGrid =
          parentItem.ChildItems.All(item => String.IsNullOrEmpty(item.ControlBarSystemName) == false);

        if (allControlBarItemsInGrid)
        {
          controlBarLayoutItem = parentItem;
        }
      }

      return controlBarLayoutItem;
    }



    /// <summary>
    /// Saves OriginalOrientation as its enum name. Height or Width is left unassigned on the result
    /// when this item has no value for it.
    /// </summary>
    internal WorkspaceLayoutConfigurationItem ConvertToLayoutItem()
    {
      WorkspaceLayoutConfigurationItem controlBarLayoutItem = new WorkspaceLayoutConfigurationItem();
      controlBarLayoutItem.ControlBarSystemName = ControlBarSystemName;
      controlBarLayoutItem.Orientation = OriginalOrientation.ToString();
      controlBarLayoutItem.IsResizable = IsResizable;
      controlBarLayoutItem.IsVisible = IsVisible;
        controlBarLayoutItem.MergeOrder = MergeOrder;
        controlBarLayoutItem.Level = Level;


      String height = FindHeight();
      if (height != null)
      {
        controlBarLayoutItem.Height = height;
      }

      String width = FindWidth();
      if (width != null)
      {
        controlBarLayoutItem.Width = width;
      }

      return controlBarLayoutItem;
    }

    public FixLayoutOrientation Orientation { get; set; }

      public Int32 MergeOrder { get; set; }

    public Int32 Level { get; set; }
    public String ControlDisplayName { get; internal set; }

    public String ControlBarSystemName { get; set; }

    public Object Control { get; internal set; }

    public Double? Width { get; internal set; }

    public UnitType WidthUnitType { get; internal set; }

    public Double? Height { get; internal set; }

    public UnitType HeightUnitType { get; internal set; }

    public Boolean IsVisible { get; set; }

    public Boolean IsEditorArea { get; set; }

    public Boolean IsHeaderVisible { get; set; }

    public Boolean IsResizable { get; set; }

    public ControlBarDataItem ControlBarDataItem { get; set; }

    /// <summary>
    /// Null at the root, which ends the upward walk in FindOrientationRelevantItem.
    /// </summary>
    internal WorkspaceItem ParentItem { get; set; }

    internal List<WorkspaceItem> ChildItems { get { return childItems; } }

    /// <summary>
    /// The orientation the control bar itself declared, as opposed to Orientation taken from the
    /// tree node. This is the value ConvertToLayoutItem saves.
    /// </summary>
    public FixLayoutOrientation OriginalOrientation { get; set; }

    private readonly List<WorkspaceItem> childItems = new List<WorkspaceItem>();
  }
}
