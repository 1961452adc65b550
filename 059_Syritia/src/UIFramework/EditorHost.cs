/*
 * Hosts open editors as tabs in a templated TabControl whose items come from the framework's
 * EditorDataItems collection. Initialize must run before the template is applied, because the tab
 * control's item source is read through the framework that Initialize stores. Changes to the
 * collection and to each item's Visibility keep a visible tab selected and drive
 * TabControlVisibility, while selection changes focus the chosen editor and recompute
 * IsFirstVisible. Ctrl+F4 closes the selected editor, and tab headers hooked up by
 * EditorTabControl close editors or open a context menu on mouse-up. Dispose detaches the
 * collection handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Syritia.Components;
using Syritia.Internal.UIFramework;
using Syritia.WpfCommon;

namespace Syritia.UIFramework
{
	[Obfuscation (Exclude = true)]
	public class EditorHost : Control, INotifyPropertyChanged, IDisposable
	{
		static EditorHost ()
		{
			DefaultStyleKeyProperty.OverrideMetadata (typeof (EditorHost), new FrameworkPropertyMetadata (typeof (EditorHost)));
		}

		public EditorHost ()
		{
			Name = "editorHost";

			// DataContext is bound one-way to the control itself, so bindings without an explicit
			// source resolve against its own properties, such as TabControlVisibility.
			Binding dataContextBinding = new Binding ();

			dataContextBinding.Source = this;
			dataContextBinding.Mode = BindingMode.OneWay;

			SetBinding (FrameworkElement.DataContextProperty, dataContextBinding);

			closeEditorCommand = new RoutedUICommand ();

			// The Ctrl+F4 gesture is registered on this control's command bindings, so it fires
			// only while keyboard focus is inside the control.
			KeyGesture closeEditorKeyGesture = ExtendedKeyGestureConverter.Convert ("Ctrl+F4");

			closeEditorCommand.InputGestures.Add (closeEditorKeyGesture);

			CommandBindings.Add (new CommandBinding (closeEditorCommand, CloseEditorCommandExecute));
		}

		public override void OnApplyTemplate ()
		{
			base.OnApplyTemplate ();

			// The template must contain a TabControl named PART_TabControl. Handing the host to an
			// EditorTabControl lets it route tab-header mouse-ups to OnItemHeaderMouseUp.
			tabControl = GetTemplateChild ("PART_TabControl") as TabControl;

			tabControl.ItemsSource = EditorDataItems;
			tabControl.SelectionChanged += OnTabControlSelectionChanged;

			var editorTabControl = tabControl as EditorTabControl;

			if (editorTabControl != null)
			{
				editorTabControl.EditorHost = this;
			}
		}

		/// <summary>
		/// The finalizer calls Dispose(false), which only marks the object disposed; handlers are
		/// removed only by an explicit Dispose.
		/// </summary>
		~EditorHost ()
		{
			Dispose (false);
		}

		public void Initialize (IComponentFramework componentFramework)
		{
			if (componentFramework == null)
			{
				throw new ArgumentNullException ("componentFramework");
			}

			this.componentFramework = componentFramework;

			uiFramework = this.componentFramework.GetService<IUIFramework>(true) as WpfUIFramework;
			contextMenuManager = this.componentFramework.GetService<IContextMenuManager>();

			// Subscribing here lets the host track editors that are added or removed after
			// initialization.
			this.UIFramework.EditorDataItems.CollectionChanged += OnEditorDataItemsCollectionChanged;
		}

		internal WpfUIFramework UIFramework
		{
			get
			{
				return uiFramework;
			}
		}

		internal System.Collections.ObjectModel.ObservableCollection<EditorDataItem> EditorDataItems
		{
			get
			{
				return this.UIFramework.EditorDataItems;
			}
		}

		public Visibility TabControlVisibility
		{
			get
			{
				return tabControlVisibility;
			}
			set
			{
				// PropertyChanged is raised only when the value actually changes; IsFirstVisible
				// follows the same rule.
				bool changed = false;

				if (tabControlVisibility != value)
				{
					tabControlVisibility = value;

					changed = true;
				}

				if (changed && PropertyChanged != null)
				{
					PropertyChangedEventArgs propertyChangedEventArgs = new PropertyChangedEventArgs ("TabControlVisibility");

					PropertyChanged (this, propertyChangedEventArgs);
				}
			}
		}

		/// <summary>
		/// True when the selected tab has no visible editor to its left; EvaluateFirstVisibleEditor
		/// recomputes it.
		/// </summary>
		public bool IsFirstVisible
		{
			get
			{
				return isFirstVisible;
			}
			set
			{
				bool changed = false;

				if (isFirstVisible != value)
				{
					isFirstVisible = value;

					changed = true;
				}

				if (changed && PropertyChanged != null)
				{
					PropertyChangedEventArgs propertyChangedEventArgs = new PropertyChangedEventArgs ("IsFirstVisible");

					PropertyChanged (this, propertyChangedEventArgs);
				}
			}
		}

		/// <summary>
		/// Returns the index of the first Visible editor after startIndex, or -1 if there is none;
		/// a startIndex of -1 scans from 0. For example, visibilities [Visible, Collapsed, Visible]
		/// with start 0 give 2.
		/// </summary>
		private int NextVisibleEditorRight (int startIndex)
		{
			int editorDataItemsCount = this.UIFramework.EditorDataItems.Count;

			if (editorDataItemsCount == 1 || startIndex == editorDataItemsCount - 1)
			{
				return -1;
			}

			int index = -1;

			for (int i = startIndex + 1; i < editorDataItemsCount; i++)
			{
				if (this.UIFramework.EditorDataItems[i].Visibility == Visibility.Visible)
				{
					index = i;

					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Mirrors NextVisibleEditorRight but scans toward index 0; with [Visible, Collapsed,
		/// Visible] and start 2 it gives 0.
		/// </summary>
		private int NextVisibleEditorLeft (int startIndex)
		{
			int editorDataItemsCount = this.UIFramework.EditorDataItems.Count;

			if (editorDataItemsCount == 1 || startIndex == 0)
			{
				return -1;
			}

			int index = -1;

			for (int i = startIndex - 1; i >= 0; i--)
			{
				if (this.UIFramework.EditorDataItems[i].Visibility == Visibility.Visible)
				{
					index = i;

					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Each tab container carries its EditorDataItem as DataContext, and the editor closes only
		/// if its CanClose returns true.
		/// </summary>
		private static void TryCloseEditor (object sender)
		{
			var frameworkElement = sender as FrameworkElement;

			if (frameworkElement != null && frameworkElement.DataContext != null && frameworkElement.DataContext is EditorDataItem)
			{
				EditorDataItem editorDataItem = (EditorDataItem)frameworkElement.DataContext;

				if (editorDataItem.CanClose ())
				{
					editorDataItem.Close ();
				}
			}
		}

		/// <summary>
		/// With no selection, IsFirstVisible is false. With a selection, it is true only when no
		/// visible editor lies to the left, as with a single tab.
		/// </summary>
		private void EvaluateFirstVisibleEditor ()
		{
			int selectedIndex = tabControl.SelectedIndex;

			if (selectedIndex != -1)
			{
				int index = NextVisibleEditorLeft (selectedIndex);

				if (index == -1)
				{
					IsFirstVisible = true;

					return;
				}
			}

			IsFirstVisible = false;
		}

		/// <summary>
		/// The disposed flag makes repeated calls do nothing, and managed cleanup runs only when
		/// disposing is true.
		/// </summary>
		private void Dispose (bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (uiFramework != null)
					{
						uiFramework.EditorDataItems.CollectionChanged -= OnEditorDataItemsCollectionChanged;
					}

					componentFramework = null;
					uiFramework = null;

					if (itemHeadeMouseUpCommand != null)
					{
						itemHeadeMouseUpCommand.Dispose ();
						itemHeadeMouseUpCommand = null;
					}
				}

				disposed = true;
			}
		}

		/// <summary>
		/// Runs on Ctrl+F4 and closes the selected editor if its CanClose returns true.
		/// </summary>
		private void CloseEditorCommandExecute (object sender, ExecutedRoutedEventArgs e)
		{
			EditorDataItem editorDataItem = tabControl.SelectedItem as EditorDataItem;

			if (editorDataItem != null && editorDataItem.CanClose ())
			{
				editorDataItem.Close ();
			}
		}

		private void OnEditorDataItemsCollectionChanged (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// New items get a Visibility watcher. A removed item loses its watcher only if no
			// other entry for the same instance remains in the collection.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				foreach (EditorDataItem editorDataItem in e.NewItems)
				{
					editorDataItem.PropertyChanged += OnEditorDataItemPropertyChanged;
				}
			}
			else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				bool isSelected = false;

				foreach (EditorDataItem editorDataItem in e.OldItems)
				{
					if (!this.UIFramework.EditorDataItems.Contains (editorDataItem))
					{
						editorDataItem.PropertyChanged -= OnEditorDataItemPropertyChanged;
						// When several items are removed at once, the last detached one decides
						// isSelected.
						isSelected = editorDataItem.IsSelected;
					}
				}

				var visible = this.UIFramework.EditorDataItems.Where (editorDataItem => editorDataItem.Visibility == Visibility.Visible);

				// If items remain but none is visible, the tab strip is hidden and the selection
				// is left alone.
				if (this.UIFramework.EditorDataItems.Count > 0 && visible.Count () == 0)
				{
					TabControlVisibility = Visibility.Collapsed;

					return;
				}

				if (isSelected)
				{
					// Starting at OldStartingIndex - 1 makes the scan begin at the slot the
					// removed item left, which now holds its right-hand neighbour. For example,
					// removing the selected B from [A, B, C] scans from index 1 and selects C; if
					// nothing is found, the left scan tries the indices below.
					int index = NextVisibleEditorRight (e.OldStartingIndex - 1);

					if (index != -1)
					{
						tabControl.SelectedIndex = index;

						return;
					}

					index = NextVisibleEditorLeft (e.OldStartingIndex);

					if (index != -1)
					{
						tabControl.SelectedIndex = index;

						return;
					}
				}
			}
		}

		private void OnEditorDataItemPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// TabControlVisibility becomes Visible if at least one editor is visible, otherwise
			// Collapsed.
			if (e.PropertyName.Equals ("Visibility"))
			{
				Visibility visibility = Visibility.Collapsed;

				foreach (EditorDataItem editorDataItem in this.UIFramework.EditorDataItems)
				{
					if (editorDataItem.Visibility == Visibility.Visible)
					{
						visibility = Visibility.Visible;

						break;
					}
				}

				if (visibility == Visibility.Visible)
				{
					var affectedEditorDataItem = (EditorDataItem)sender;
					int affectedIndex = this.UIFramework.EditorDataItems.IndexOf (affectedEditorDataItem);

					// When the changed item has become hidden, the selection moves to the nearest
					// visible editor on its left, or else on its right, whether or not that item
					// was selected.
					if (affectedEditorDataItem.Visibility != Visibility.Visible)
					{
						int index = NextVisibleEditorLeft (affectedIndex);

						if (index != -1)
						{
							tabControl.SelectedIndex = index;
						}
						else
						{
							index = NextVisibleEditorRight (affectedIndex);

							if (index != -1)
							{
								tabControl.SelectedIndex = index;
							}
						}
					}
				}

				TabControlVisibility = visibility;
			}
		}

		/// <summary>
		/// EditorTabControl hooks this handler to each tab's PreviewMouseUp.
		/// </summary>
		internal void OnItemHeaderMouseUp (object sender, MouseButtonEventArgs e)
		{
			// A right-click first focuses the clicked tab and runs a layout pass before the steps
			// below.
			if (e.ChangedButton == MouseButton.Right)
			{
				var tabItem = sender as TabItem;

				if (tabItem != null)
				{
					tabItem.Focus ();
					tabItem.UpdateLayout ();
				}
			}

			var editorDataItem = tabControl.SelectedContent as EditorDataItem;

			// Focus returns to the selected editor unless keyboard focus is already inside it.
			if (editorDataItem != null && editorDataItem.EditorControl != null && !editorDataItem.EditorControl.IsKeyboardFocusWithin)
			{
				editorDataItem.EditorControl.Focus ();
			}

			if (e.ChangedButton == MouseButton.Left)
			{
				var transparentButton = e.OriginalSource as TransparentButton;

				// A left click closes the editor only through the tab's close button; a middle
				// click closes it from anywhere on the tab.
				if (transparentButton != null && transparentButton.Name == "closeEditorButton")
				{
					TryCloseEditor (sender);
				}
			}
			else if (e.ChangedButton == MouseButton.Middle)
			{
				TryCloseEditor (sender);
			}
			else if (e.ChangedButton == MouseButton.Right && contextMenuManager != null)
			{
				IContextMenu contextMenu = contextMenuManager.GetContextMenu ("EditorTabContextMenu");

				if (contextMenu != null)
				{
					// The menu is shown at ContextIdle priority, after pending input and layout
					// work, at the click position relative to the tab.
					this.Dispatcher.BeginInvoke (new Action (() =>
					{
						Point currentPosition = e.GetPosition (sender as IInputElement);

						contextMenu.Show (sender, currentPosition.X, currentPosition.Y);
					}), DispatcherPriority.ContextIdle);
				}
			}

			// The event is marked handled for every button, so the mouse-up goes no further.
			e.Handled = true;
		}

		private void OnTabControlSelectionChanged (object sender, SelectionChangedEventArgs e)
		{
			// Only a newly selected editor that is visible reveals the tab strip and gets focus:
			// right away if it is loaded, otherwise on its first Loaded event.
			if (e.AddedItems.Count > 0)
			{
				var editorDataItem = e.AddedItems [0] as EditorDataItem;

				if (editorDataItem != null && editorDataItem.Visibility == Visibility.Visible)
				{
					TabControlVisibility = Visibility.Visible;

					if (editorDataItem.EditorControl.IsLoaded)
					{
						FocusLoadedElement (editorDataItem.EditorControl);
					}
					else
					{
						editorDataItem.EditorControl.Loaded += EditorControl_Loaded;
					}
				}
			}

			EvaluateFirstVisibleEditor ();
		}

		private static void FocusLoadedElement (FrameworkElement frameworkElement)
		{
			// Focus is not moved when the element or one of its descendants already has keyboard
			// focus, so an inner control keeps it.
			if (!frameworkElement.IsKeyboardFocused && !frameworkElement.IsKeyboardFocusWithin)
			{
				frameworkElement.Focus ();
			}
		}

		private void EditorControl_Loaded (object sender, RoutedEventArgs e)
		{
			var frameworkElement = sender as FrameworkElement;

			if (frameworkElement != null)
			{
				// The handler removes itself, so focus is taken only on the first load.
				frameworkElement.Loaded -= EditorControl_Loaded;

				FocusLoadedElement (frameworkElement);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void Dispose ()
		{
			Dispose (true);

			GC.SuppressFinalize (this);
		}

		private IComponentFramework componentFramework = null;

		private WpfUIFramework uiFramework = null;

		private IContextMenuManager contextMenuManager = null;

		/// <summary>
		/// Stays Collapsed until a visible editor is selected or reported.
		/// </summary>
		private Visibility tabControlVisibility = Visibility.Collapsed;

		private bool isFirstVisible = false;

		private bool disposed = false;

		private RoutedUICommand closeEditorCommand = null;

		private TabControl tabControl = null;

		private RelayCommand itemHeadeMouseUpCommand = null;
	}
}
