/*
 * Provides a Grid subclass plus row and column definitions for laying out workspace items. Each
 * definition can be built from a WorkspaceItem, taking its size, unit type, resizability and
 * visibility. It coerces its own Width or Height so that hiding it collapses it to zero and
 * TempStar forces one star, while LastVisibleWidth or LastVisibleHeight keep the requested size.
 * The grid and each definition record the change handlers they attach through
 * DependencyPropertyDescriptor. RemoveLogicalChildren tears a grid down recursively: it detaches
 * those handlers, disposes the definitions and clears the children.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Syritia.UIFramework;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
  public class WorkspaceGrid : Grid
  {
    /// <summary>
    /// Works depth first: nested grids, whether direct children or the content of a ControlBarHost,
    /// are torn down before this grid's own handlers and definitions. Children are cleared only
    /// after the loop, because changing the collection during foreach would throw.
    /// </summary>
    public void RemoveLogicalChildren()
    {
      foreach (UIElement child in Children)
      {
        ControlBarHost controlBarHost = child as ControlBarHost;

        if (controlBarHost != null)
        {
          var workspaceGrid = controlBarHost.Content as WorkspaceGrid;
          if (workspaceGrid != null)
          {
            workspaceGrid.RemoveLogicalChildren();
          }

          controlBarHost.RemoveLogicalChildren();
        }

        WorkspaceGrid grid = child as WorkspaceGrid;
        if (grid != null)
        {
          grid.RemoveLogicalChildren();
        }
      }

      // The descriptor keeps a reference to each registered handler until it is removed here.
      foreach (var keyValuePair in handlers)
      {
        keyValuePair.Key.RemoveValueChanged(this, keyValuePair.Value);
      }

      // Disposing makes each definition detach the handlers it registered itself. The definitions
      // themselves stay in RowDefinitions and ColumnDefinitions.
      foreach (WorkspaceGridRowDefinition rowDefinition in RowDefinitions)
      {
        rowDefinition.Dispose();
      }

      foreach (WorkspaceGridColumnDefinition columnDefinition in ColumnDefinitions)
      {
        columnDefinition.Dispose();
      }

      handlers.Clear();
      Children.Clear();
    }

    public Orientation Orientation { get; set; }


    /// <summary>
    /// A null descriptor is ignored. Handlers are keyed by descriptor, so a second handler for the
    /// same descriptor replaces the stored entry.
    /// </summary>
    internal void AddValueChangedHandler(DependencyPropertyDescriptor dependencyPropertyDescriptor, EventHandler handler)
    {
      if (dependencyPropertyDescriptor != null)
      {
        dependencyPropertyDescriptor.AddValueChanged(this, handler);
        handlers[dependencyPropertyDescriptor] = handler;
      }
    }

    private Dictionary<DependencyPropertyDescriptor, EventHandler> handlers = new Dictionary<DependencyPropertyDescriptor, EventHandler>();
  }

  [System.Reflection.Obfuscation(Exclude = true)]
  public class WorkspaceGridColumnDefinition : ColumnDefinition, IDisposable
  {
    /// <summary>
    /// Default column: one star wide with the 10-pixel minimum, visible through the Visible
    /// property's default of true.
    /// </summary>
    public WorkspaceGridColumnDefinition()
      :base()
    {
      this.Width = new GridLength(1, GridUnitType.Star);
      this.LastVisibleWidth = Width;
      this.MinWidth = minWidth;
      this.FixSize = false;
    }

    internal WorkspaceGridColumnDefinition(WorkspaceItem layoutItem)
      :base()
    {
      // Examples: an item width of 200 pixels gives 200px, 2 star gives 2*, and a null width gives
      // 1*.
      this.Width = layoutItem.Width.HasValue ? new GridLength(layoutItem.Width.Value, layoutItem.WidthUnitType == UnitType.Pixel ? GridUnitType.Pixel : GridUnitType.Star) : new GridLength(1, GridUnitType.Star);
      this.LastVisibleWidth = Width;
      // Resizable columns keep the 10-pixel minimum. A non-resizable pixel column is pinned:
      // minWidth becomes the item width, Min and Max both equal it, and FixSize is true, so a
      // width of 120 always stays 120 while visible. A non-resizable star column takes neither
      // branch.
      if (layoutItem.IsResizable)
      {
        this.MinWidth = minWidth;
        this.FixSize = false;
      }
      else if(Width.GridUnitType == GridUnitType.Pixel)
      {
        minWidth = layoutItem.Width.Value;
        this.MinWidth = minWidth;
        this.MaxWidth = minWidth;
        this.FixSize = true;
      }
      // Assigned last because the setter applies minWidth. A visible column ends with MinWidth 10
      // or its fixed width, and a hidden one ends with 0.
      this.Visible = layoutItem.IsVisible;
    }

    #region Visible Property

    public bool Visible
    {
      get { return (bool)GetValue(VisibleProperty); }
      set
      {
        // MinWidth changes before the property does, so a hidden column's minimum drops to 0 and
        // it can collapse to the coerced zero width. Showing the column again restores minWidth,
        // which is the fixed width for pinned columns.
        MinWidth = value ? minWidth : 0;
        SetValue(VisibleProperty, value);
      }
    }

    #endregion

    #region TempStar Property

    /// <summary>
    /// The TempStar property allows to temporary change the width length unit type to star without 
    /// affecting the Width property.
    /// </summary>
    public bool TempStar
    {
      get
      {
        return tempStar;
      }
      set
      {
        // Only an actual change re-coerces Width. The base Width is untouched, so turning TempStar
        // off brings the requested width back.
        if (tempStar != value)
        {
          tempStar = value;
          this.CoerceValue(ColumnDefinition.WidthProperty);
        }
      }
    }

    #endregion

    #region LastVisibleWidth Property

    /// <summary>
    /// Set on every coercion from the uncoerced Width, so it holds the requested size even while
    /// the column is hidden or TempStar is on.
    /// </summary>
    public GridLength LastVisibleWidth { get; private set; }

    #endregion

    #region FixSize Property

    /// <summary>
    /// This property specifies whether the size of this object is fixed or it can be changed.
    /// If the size is fixed the property is true, else it is false.
    /// 
    /// If the property is true, the min and max values are fixed, too.
    /// </summary>
    public bool FixSize { get; private set; }

    #endregion

    #region Static

    public static void SetVisible(DependencyObject obj, bool nVisible)
    {
      obj.SetValue(VisibleProperty, nVisible);
    }

    public static bool GetVisible(DependencyObject obj)
    {
      return (bool)obj.GetValue(VisibleProperty);
    }

    static WorkspaceGridColumnDefinition()
    {
      // Registers Visible with a default of true and a callback that re-coerces Width. It also
      // overrides Width's metadata for this type with a one-star default and the CoerceWidth
      // callback.
      VisibleProperty =
        DependencyProperty.Register("Visible",
                                    typeof(bool),
                                    typeof(WorkspaceGridColumnDefinition),
                                    new PropertyMetadata(true, new PropertyChangedCallback(OnVisibleChanged)));

      ColumnDefinition.WidthProperty.OverrideMetadata
        (typeof(WorkspaceGridColumnDefinition), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star),
                                                                              null,
                                                                              new CoerceValueCallback(CoerceWidth))
        );
    }

    private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      obj.CoerceValue(ColumnDefinition.WidthProperty);
    }

    /// <summary>
    /// Visible with TempStar off returns the requested width, visible with TempStar on returns 1*,
    /// and hidden returns 0 pixels whatever was asked. Example: Width 200px while hidden gives an
    /// effective width of 0, while LastVisibleWidth stays 200px.
    /// </summary>
    private static object CoerceWidth(DependencyObject obj, object nValue)
    {
      WorkspaceGridColumnDefinition gridColumnDefinition = (WorkspaceGridColumnDefinition)obj;
      gridColumnDefinition.LastVisibleWidth = (GridLength)nValue;

      if (gridColumnDefinition.Visible)
      {
        if (gridColumnDefinition.TempStar)
        {
          return new GridLength(1, GridUnitType.Star);
        }

        return nValue;
      }

      return new GridLength(0);
    }

    #endregion Static

    internal void AddValueChangedHandler(DependencyPropertyDescriptor dependencyPropertyDescriptor, EventHandler handler)
    {
      if (dependencyPropertyDescriptor != null)
      {
        dependencyPropertyDescriptor.AddValueChanged(this, handler);
        handlers[dependencyPropertyDescriptor] = handler;
      }
    }

    /// <summary>
    /// Handlers are removed only when disposing is true; a call from the finalizer does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        foreach (var keyValuePair in handlers)
        {
          keyValuePair.Key.RemoveValueChanged(this, keyValuePair.Value);
        }

        handlers.Clear();
      }
    }

    #region IDisposable Members

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    #endregion

    ~WorkspaceGridColumnDefinition()
    {
      this.Dispose(false);
    }

    private Dictionary<DependencyPropertyDescriptor, EventHandler> handlers = new Dictionary<DependencyPropertyDescriptor, EventHandler>();

    private bool tempStar;

    public static System.Windows.DependencyProperty VisibleProperty;

    /// <summary>
    /// The minimum used while visible. It starts at 10 and becomes the fixed width for pinned
    /// columns.
    /// </summary>
    private double minWidth = 10;
  }


  /// <summary>
  /// Mirrors WorkspaceGridColumnDefinition for rows, using Height, MinHeight, MaxHeight and
  /// LastVisibleHeight in place of the width members.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true)]
  public class WorkspaceGridRowDefinition : RowDefinition, IDisposable
  {

    public WorkspaceGridRowDefinition()
      : base()
    {
      this.Height = new GridLength(1, GridUnitType.Star);
      this.LastVisibleHeight = Height;
      this.MinHeight = minHeight;
      this.FixSize = false;
    }

    internal WorkspaceGridRowDefinition(WorkspaceItem layoutItem)
      : base()
    {
      this.Height = layoutItem.Height.HasValue ? new GridLength(layoutItem.Height.Value, layoutItem.HeightUnitType == UnitType.Pixel ? GridUnitType.Pixel : GridUnitType.Star) : new GridLength(1, GridUnitType.Star);
      this.LastVisibleHeight = Height;
      // A non-resizable pixel row is pinned to its height: 40 pixels gives Min and Max of 40 and
      // FixSize true.
      if (layoutItem.IsResizable)
      {
        this.MinHeight = minHeight;
        this.FixSize = false;
      }
      else if(Height.GridUnitType == GridUnitType.Pixel)
      {
        minHeight = layoutItem.Height.Value;
        this.MinHeight = minHeight;
        this.MaxHeight = minHeight;
        this.FixSize = true;
      }
      this.Visible = layoutItem.IsVisible;
    }

    #region Visible Property

    public bool Visible
    {
      get { return (bool)GetValue(VisibleProperty); }
      set
      {
        // The minimum drops to 0 before hiding so the row can collapse to the coerced zero height.
        MinHeight = value ? minHeight : 0;
        SetValue(VisibleProperty, value);
      }
    }

    #endregion

    #region TempStar Property

    /// <summary>
    /// The TempStar property allows to temporary change the height length unit type to star without 
    /// affecting the Height property.
    /// </summary>
    public bool TempStar
    {
      get
      {
        return tempStar;
      }
      set
      {
        if (tempStar != value)
        {
          tempStar = value;
          this.CoerceValue(RowDefinition.HeightProperty);
        }
      }
    }

    #endregion

    #region LastVisibleHeight Property

    public GridLength LastVisibleHeight { get; private set; }

    #endregion

    #region FixSize Property

    public bool FixSize { get; private set; }

    #endregion

    #region Static

    public static void SetVisible(DependencyObject obj, bool nVisible)
    {
      obj.SetValue(VisibleProperty, nVisible);
    }

    public static bool GetVisible(DependencyObject obj)
    {
      return (bool)obj.GetValue(VisibleProperty);
    }

    static WorkspaceGridRowDefinition()
    {
      VisibleProperty =
        DependencyProperty.Register("Visible",
                                    typeof(bool),
                                    typeof(WorkspaceGridRowDefinition),
                                    new PropertyMetadata(true, new PropertyChangedCallback(OnVisibleChanged)));

      RowDefinition.HeightProperty.OverrideMetadata
        (typeof(WorkspaceGridRowDefinition), new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star),
                                                                              null,
                                                                              new CoerceValueCallback(CoerceHeight))
        );
    }

    private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
      obj.CoerceValue(RowDefinition.HeightProperty);
    }

    /// <summary>
    /// Hidden returns 0 pixels, visible with TempStar returns 1*, and otherwise the requested
    /// height is returned. The requested height is always kept in LastVisibleHeight.
    /// </summary>
    private static object CoerceHeight(DependencyObject obj, object nValue)
    {
      WorkspaceGridRowDefinition gridRowDefinition = (WorkspaceGridRowDefinition)obj;
      gridRowDefinition.LastVisibleHeight = (GridLength)nValue;

      if (gridRowDefinition.Visible)
      {
        if (gridRowDefinition.TempStar)
        {
          return new GridLength(1, GridUnitType.Star);
        }

        return nValue;
      }

      return new GridLength(0);
    }

    #endregion Static

    internal void AddValueChangedHandler(DependencyPropertyDescriptor dependencyPropertyDescriptor, EventHandler handler)
    {
      if (dependencyPropertyDescriptor != null)
      {
        dependencyPropertyDescriptor.AddValueChanged(this, handler);
        handlers[dependencyPropertyDescriptor] = handler;
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        foreach (var keyValuePair in handlers)
        {
          keyValuePair.Key.RemoveValueChanged(this, keyValuePair.Value);
        }

        handlers.Clear();
      }
    }

    #region IDisposable Members

    public void Dispose()
    {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    #endregion

    ~WorkspaceGridRowDefinition()
    {
      this.Dispose(false);
    }

    private Dictionary<DependencyPropertyDescriptor, EventHandler> handlers = new Dictionary<DependencyPropertyDescriptor, EventHandler>();

    private bool tempStar;

    public static System.Windows.DependencyProperty VisibleProperty;

    /// <summary>
    /// Starts at 10 and becomes the fixed height for pinned rows.
    /// </summary>
    private double minHeight = 10;
  }
}
