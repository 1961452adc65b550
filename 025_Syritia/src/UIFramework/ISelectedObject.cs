using System;
using System.Collections;

namespace Syritia.UIFramework {

  /// <summary>
  /// <see cref="Syritia.UIFramework.ISelectedObject"/> is the interface for object containing
  /// information about a selection. It combines a selected object, a selected object collection,
  /// a selection context and the property name used to access the selectes properties in commands
  /// (like the <see cref="Syritia.UIFramework.GetSelectedPropertyCommand"/>).
  /// </summary>
  public interface ISelectedObject {
    /// <summary>
    /// The reference to the selected object.
    /// </summary>
    Object SelectedObject { get; }

    /// <summary>
    /// A collection of selected objects, if the selection allows multi selection (read only)
    /// </summary>
    System.Collections.IEnumerable SelectedObjects { get; }

    /// <summary>
    /// The currently focused item.
    /// </summary>
    Object FocusedObject { get; }

    /// <summary>
    /// Name of the property where the selected object should appear
    /// </summary>
    String PropertyName { get; }

    /// <summary>
    /// The context of the selection.
    /// </summary>
    String SelectionContext { get; }
  }

  /// <summary>
  /// <see cref="Syritia.UIFramework.ISelectedObject"/> is the interface for object containing
  /// information about a selection. It combines a selected object, a selected object collection,
  /// a selection context and the property name used to access the selectes properties in commands
  /// (like the <see cref="Syritia.UIFramework.GetSelectedPropertyCommand"/>).
  /// This implementation is singlethread only!
  /// </summary>
  public class SelectionObject : ISelectedObject {
    /// <summary>
    /// Constructor with a selected object as parameter.
    /// </summary>
    /// <param name="selectedObject">The selected object.</param>
    public SelectionObject(object selectedObject) {
      // Only the single object is stored here. SelectedObjects and FocusedObject stay null, and
      // the property name and context keep their "" defaults.
      this.selectedObject = selectedObject;
    }

    /// <summary>
    /// Constructor with selected object, property name and selection context.
    /// </summary>
    /// <param name="selectedObject">The selected object.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="selectionContext">The selection context.</param>
    public SelectionObject(Object selectedObject, string propertyName, string selectionContext) {
      this.selectedObject = selectedObject;
      this.propertyName = propertyName;
      this.selectionContext = selectionContext;
    }

    /// <summary>
    /// Constructor with at least a selected object collection.
    /// </summary>
    /// <param name="selectedObjects">The selected objects.</param>
    /// <param name="focusedObject">The focused object.</param>
    public SelectionObject(IEnumerable selectedObjects, object focusedObject) {
      // A multi-selection. SelectedObject stays null, so readers must check SelectedObjects and
      // FocusedObject instead.
      this.selectedObjects = selectedObjects;
      this.focusedObject = focusedObject;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="selectedObjects">The selected objects.</param>
    /// <param name="focusedObject">The focused object.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="selectionContext">The selection context.</param>
    public SelectionObject(IEnumerable selectedObjects, object focusedObject, string propertyName, string selectionContext) {
      this.selectedObjects = selectedObjects;
      this.focusedObject = focusedObject;
      this.propertyName = propertyName;
      this.selectionContext = selectionContext;
    }

    /// <summary>
    /// Private fields to store selection.
    /// </summary>
    readonly Object selectedObject;
    /// <summary>
    /// The enumerable is kept by reference. Changes made by its owner show through this property.
    /// </summary>
    readonly System.Collections.IEnumerable selectedObjects;
    readonly Object focusedObject;

    /// <summary>
    /// Private fields to store selection information
    /// </summary>
    readonly String propertyName = "";
    /// <summary>
    /// Constructors that do not take these values leave them as "" rather than null. Passing null
    /// explicitly still stores null.
    /// </summary>
    readonly String selectionContext = "";

    /// <summary>
    /// The reference to the selected object.
    /// </summary>
    public Object SelectedObject {
      get {
        return selectedObject;
      }
    }

    /// <summary>
    /// A collection of selected objects, if the selection allows multi selection (read only)
    /// </summary>
    public IEnumerable SelectedObjects {
      get {
        return selectedObjects;
      }
    }

    /// <summary>
    /// The currently focused item.
    /// </summary>
    public Object FocusedObject {
      get {
        return focusedObject;
      }
    }

    /// <summary>
    /// Name of the property where the selected object should appear
    /// </summary>
    public String PropertyName {
      get {
        return propertyName;
      }
    }

    /// <summary>
    /// The context of the selection.
    /// </summary>
    public String SelectionContext {
      get {
        return selectionContext;
      }
    }

  }

}
