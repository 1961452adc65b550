/*
 * Hosts a component framework's user interface in a WPF main window: it builds menu and toolbar
 * view models from configuration, turns each command description into a routed command bound on
 * the main window, and tracks the current editor, current control bar and focused framework window
 * in named contexts that keyboard focus changes update. The constructor hooks the main window and
 * creates the contexts. Initialize then reads the configuration and creates the status bar manager
 * and editor frame collection. The StartupCompleting handler registers the progress and marquee
 * sinks and creates the control bar frames, and StartupCompleted loads the status bar panels.
 * Routed command handlers find the focused window context, query or execute the matching command
 * for it, and write check states back into menu and toolbar items. Progress and marquee events are
 * moved onto the dispatcher thread before they touch the status bar view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Syritia.Components;
using Syritia.Core;
using Syritia.Documents;
using Syritia.Internal.UIFramework;
using Syritia.WpfCommon;
using System.Windows.Forms.Integration;
using UserControl=System.Windows.Controls.UserControl;

namespace Syritia.UIFramework
{
	[SyritiaComponentService(typeof(IUIFramework))]
	[ComponentMetadata(Name = "Syritia.UIFramework.WpfUIFramework")]
	public partial class WpfUIFramework :
		SyritiaComponent,
		IUIFramework,
		IServiceProvider,
		IJumpResolver,
		INotifyPropertyChanged,
		ISynchronizeInvoke,
		IMessageBox,
		IModelFactory
	{
		/// <summary>
		/// Key under which the status bar manager is registered as a view factory in the
		/// StartupCompleting handler and under which panel views are created in
		/// UpdateStatusBarPanelViewModelsCore; both places must use the same name.
		/// </summary>
		private const string StatusBarPanelViewFactoryName = "SyritiaStatusBarPanelViewFactory";

		#region Fields & Properties...

		/// <summary>
		/// Root of the menu view model tree that InitializeMenu fills recursively from the merged
		/// menu configuration.
		/// </summary>
		private readonly ObservableCollection<MenuDataItem> menuDataItems = new ObservableCollection<MenuDataItem>();
		/// <summary>
		/// Toolbar view models; InitializeToolBarDataItems disposes and clears them before each
		/// rebuild, and Dispose does the same.
		/// </summary>
		private readonly ObservableCollection<ToolBarDataItem> toolBarDataItems = new ObservableCollection<ToolBarDataItem>();

		/// <summary>
		/// Routed command to CommandInfo, read by RoutedCommandExecuted and RoutedCommandCanExecute
		/// to learn which command description a WPF command event belongs to. RegisterRoutedCommand
		/// and UnregisterRoutedCommand add and remove entries here together with commandInfoMapping
		/// and commandBindingMapping.
		/// </summary>
		private readonly Dictionary<ICommand, CommandInfo> commandMapping = new Dictionary<ICommand, CommandInfo>();
		/// <summary>
		/// Keeps the CommandBinding that was added to the main window for each routed command, so
		/// that UnregisterRoutedCommand can remove that exact binding again.
		/// </summary>
		private readonly Dictionary<ICommand, CommandBinding> commandBindingMapping = new Dictionary<ICommand, CommandBinding>();
		/// <summary>
		/// Reverse of commandMapping; GetRoutedCommand and RegisterRoutedCommand use it to reuse
		/// one routed command per CommandInfo.
		/// </summary>
		private readonly Dictionary<CommandInfo, ICommand> commandInfoMapping = new Dictionary<CommandInfo, ICommand>();
		/// <summary>
		/// Optional tag per command description. It becomes the command parameter whenever the
		/// routed event carries none, and a ToggleButtonDataItem tag receives the Checked state
		/// during CanExecute.
		/// </summary>
		private readonly Dictionary<CommandInfo, object> commandInfoTagMapping = new Dictionary<CommandInfo, object>();
		/// <summary>
		/// Number of RegisterRoutedCommand calls not yet matched by UnregisterRoutedCommand; the
		/// routed command and its binding are torn down when it reaches zero.
		/// </summary>
		private readonly Dictionary<CommandInfo, int> commandInfoReferenceCount = new Dictionary<CommandInfo, int>();
		/// <summary>
		/// Shortcut each command had before CreateRoutedCommands applied configured overrides;
		/// ResetAllCommandShortcuts restores these values.
		/// </summary>
		private readonly Dictionary<CommandInfo, string> defaultShortcutMapping = new Dictionary<CommandInfo, string>();

		private Syritia.Internal.UIFramework.CommandManager commandManager;
		private ContextMenuManager contextMenuManager;

		private UIFrameworkConfiguration configuration;
		private string solutionName = String.Empty;

		private readonly Window mainWindow;

		private FormHost formHost;

		private bool solutionModified;

		/// <summary>
		/// Named contexts, created on first request by GetContext and returned as the same instance
		/// afterwards.
		/// </summary>
		private readonly Dictionary<string, Context> contexts = new Dictionary<string, Context>();
		private IContext currentEditorContext;
		private IContext currentControlBarContext;
		private Context focusedFrameworkWindowContext;
		/// <summary>
		/// Set while LoadStatusBarPanelsFromConfiguration adds several panels, so the
		/// CollectionChanged handler does not rebuild the panel views once per added panel.
		/// </summary>
		private bool skipStatusBarPanelUpdates;

		private readonly ControlBarFrameDictionary controlBars = new ControlBarFrameDictionary();
		private readonly Dictionary<string, ControlBarWindowsFormsHost> controlBarFormHosts = new Dictionary<string, ControlBarWindowsFormsHost>();
		private readonly Dictionary<string, ControlBarDataItem> controlBarDataItemByName = new Dictionary<string, ControlBarDataItem>();

		private ObservableCollection<StatusBarPanelDescription> statusBarPanels = new ObservableCollection<StatusBarPanelDescription>();

		/// <summary>
		/// Started once the main window has loaded; every two seconds it makes WPF query CanExecute
		/// again, which refreshes command enablement even when no input event arrives.
		/// </summary>
		private readonly DispatcherTimer updateCommandStateTimer = new DispatcherTimer();

		private EditorConfiguration[] editorConfigurations;

		private DocumentEditorConfiguration[] documentEditorConfigurations;

		private readonly ProgressSink progressSink = new ProgressSink();
		private readonly MarqueeSink marqueeSink = new MarqueeSink();
		private EditorFrameCollection editorFrameCollection;

		private FrameworkElement editorHost;
		private FrameworkElement workspaceHost;

		private readonly ObservableCollection<EditorDataItem> editorDataItems = new ObservableCollection<EditorDataItem>();

		/// <summary>
		/// Built lazily by InitializeEditor: document type to initializers sorted by ascending
		/// priority. It stays null while the configuration read returns null, so the read is tried
		/// again on the next editor.
		/// </summary>
		private Dictionary<string, List<EditorInitializerConfiguration>> editorInitializers;
		/// <summary>
		/// Guards processQueueSize and delayQueueSize, which the step handler touches from both
		/// background threads and the dispatcher thread.
		/// </summary>
		private readonly object updateLock = new object();
		private StatusBarManager statusBarManager;
		private IGlobalEventService globalEventService;
		private EngineeringStepManager engineeringStepManager;
		/// <summary>
		/// Zero or one, switched with Interlocked so DoEvents skips a nested call instead of
		/// pushing a second dispatcher frame.
		/// </summary>
		private int inDoEvents;
		/// <summary>
		/// One while a posted progress step is waiting to run on the dispatcher thread;
		/// delayQueueSize is one when a further step arrived during that wait.
		/// </summary>
		private int processQueueSize;
		private int delayQueueSize;
		/// <summary>
		/// These two flags make sure that at most one deferred Loaded handler is added for the
		/// layout update and one for the panel view rebuild.
		/// </summary>
		private bool updateStatusBarLayoutPending;
		private bool updateStatusBarPanelViewModelsPending;
		/// <summary>
		/// Makes IsDocumentCenteredSaveMode read the save settings only once; the mode stays true
		/// unless the configuration names a different mode.
		/// </summary>
		private bool saveModeDetected;
		private bool isDocumentCenteredSaveMode = true;

		#endregion

		/// <summary>
		/// Without a current WPF application, mainWindow and formHost stay null and the
		/// window-dependent handlers below are not wired; many methods check mainWindow for null
		/// because of this.
		/// </summary>
		public WpfUIFramework()
		{
			SystemEvents.SessionEnded += SystemEvents_SessionEnded;

			// Must run before anything reads CurrentEditorFrame, CurrentControlBarFrame or
			// FocusedFrameworkWindow, because those properties read the context fields set here.
			InitContexts();

			if (System.Windows.Application.Current != null)
			{
				mainWindow = System.Windows.Application.Current.MainWindow;

				mainWindow.Loaded += MainWindow_Loaded;
				mainWindow.Activated += mainWindow_Activated;
				mainWindow.Closing += mainWindow_Closing;

				// Registered with handledEventsToo set to true, so focus tracking still sees focus
				// changes that a child control has already marked as handled.
				mainWindow.AddHandler(UIElement.GotKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(MainWindow_GotKeyboardFocus), true);
				mainWindow.AddHandler(UIElement.LostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(MainWindow_LostKeyboardFocus), true);


				// A hidden Windows Forms form hosted inside the WPF window and exposed as
				// MainForm; opacity zero keeps it invisible after mainWindow_Activated shows it
				// briefly.
				formHost = new FormHost { Child = new System.Windows.Forms.Form(), ShowCaption = false };
				formHost.Child.Opacity = 0;
			}

			// Adding or removing any panel rebuilds the panel view models, subject to the skip and
			// pending guards in UpdateStatusBarPanelViewModels.
			statusBarPanels.CollectionChanged += OnStatusBarPanelsChanged;
		}

		#region SyritiaComponent...
		/// <summary>
		/// The status bar manager and editor frame collection exist only after this call; before
		/// it, status bar methods do nothing because they check statusBarManager for null.
		/// </summary>
		public override void Initialize()
		{
			configuration = (UIFrameworkConfiguration) ConfigurationService.ReadConfiguration("Syritia.UIFramework");

			statusBarManager = new StatusBarManager(this);

			editorFrameCollection = new EditorFrameCollection(this);

			ComponentFramework.StartupCompleting += componentFramework_StartupCompleting;
			ComponentFramework.StartupCompleted += componentFramework_StartupCompleted;

			IServiceContainer services = GetService<IServiceContainer>(true);
			// Registers this instance as the ISynchronizeInvoke service, so other components can
			// marshal calls onto the main window's dispatcher through it.
			services.AddService(typeof (ISynchronizeInvoke), this);
		}

		/// <summary>
		/// Releases control bar frames, their Windows Forms hosts, editor frames, the status bar
		/// manager, the hidden form host and the toolbar items, and clears each collection after
		/// disposing its contents.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				SystemEvents.SessionEnded -= SystemEvents_SessionEnded;

				foreach (IControlBarFrame cb in controlBars.Values)
				{
					ControlBarFrame cbw = cb as ControlBarFrame;

					if (cbw != null)
					{
						cbw.Dispose();
					}
				}
				controlBars.Clear();

				foreach (ControlBarWindowsFormsHost host in controlBarFormHosts.Values)
				{
					host.Dispose();
				}
				controlBarFormHosts.Clear();

				// Loops over a copy made by ToList, so disposing a frame cannot invalidate the
				// enumeration of editorFrameCollection.
				foreach (EditorFrame ef in editorFrameCollection.ToList())
				{
					if (ef != null)
					{
						ef.Dispose();
					}
				}

				editorFrameCollection.Clear();

				if (statusBarManager != null)
				{
					statusBarManager.Dispose();
					statusBarManager = null;
				}

				if (formHost != null)
				{
					formHost.Dispose();
					formHost = null;
				}

				foreach (var item in ToolBarDataItems)
				{
					item.Dispose();
				}
				ToolBarDataItems.Clear();
			}

			base.Dispose(disposing);
		}
		#endregion

		public UIFrameworkConfiguration Configuration
		{
			get { return configuration; }
		}

		internal EditorFrameCollection EditorFrameCollection
		{
			get { return editorFrameCollection; }
		}

		/// <summary>
		/// A shortcut that is not a KeyGesture, null included, clears the command's gestures and
		/// sets DefaultShortcut to an empty string. Nothing happens for a command that was never
		/// registered as a routed command.
		/// </summary>
		public void SetCommandShortcut(CommandInfo commandInfo, object shortcut)
		{
			if (commandInfo == null)
			{
				throw new ArgumentNullException("commandInfo");
			}
			KeyGesture keyGesture = shortcut as KeyGesture;
			object tag;
			RoutedUICommand routedCommand = GetRoutedCommand(commandInfo, out tag);
			if (routedCommand != null)
			{
				routedCommand.InputGestures.Clear();
				if (keyGesture != null)
				{
					KeyGestureConverter converter = new KeyGestureConverter();
					// Stores the gesture as an invariant string in DefaultShortcut, so that the
					// menu and toolbar texts that read it show the new key; for example, Control
					// with S is stored as "Ctrl+S".
					commandInfo.DefaultShortcut = converter.ConvertToInvariantString(keyGesture);
					routedCommand.InputGestures.Add(keyGesture);
				}
				else
				{
					commandInfo.DefaultShortcut = String.Empty;
				}

				MenuDataItem menuItem = FindMenuItem(commandInfo, MenuDataItems);
				if (menuItem != null)
				{
					// Raising PropertyChanged for the bound property makes the menu and toolbar
					// views pick up the changed gesture text.
					menuItem.RaisePropertyChanged("Command");
				}

				ToolBarCommandDataItem toolBarItem = FindToolBarItem(commandInfo, ToolBarDataItems);
				if (toolBarItem != null)
				{
					toolBarItem.RaisePropertyChanged("CommandInfo");
				}
			}
		}

		/// <summary>
		/// Covers only the commands recorded in defaultShortcutMapping, that is, those seen by
		/// CreateRoutedCommands; for each it restores the value from before configured overrides
		/// and rebuilds the gesture list from it.
		/// </summary>
		public void ResetAllCommandShortcuts()
		{
			foreach (CommandInfo commandInfo in defaultShortcutMapping.Keys)
			{
				commandInfo.DefaultShortcut = defaultShortcutMapping[commandInfo];
				object tag;
				RoutedUICommand routedCommand = GetRoutedCommand(commandInfo, out tag);
				if (routedCommand != null)
				{
					routedCommand.InputGestures.Clear();
					if (!String.IsNullOrEmpty(commandInfo.DefaultShortcut))
					{
						routedCommand.InputGestures.Add(GetKeyGesture(commandInfo));
					}

					MenuDataItem menuItem = FindMenuItem(commandInfo, MenuDataItems);
					if (menuItem != null)
					{
						menuItem.RaisePropertyChanged("Command");
					}

					ToolBarCommandDataItem toolBarItem = FindToolBarItem(commandInfo, ToolBarDataItems);
					if (toolBarItem != null)
					{
						toolBarItem.RaisePropertyChanged("CommandInfo");
					}
				}
			}
		}

		/// <summary>
		/// Returns null for a null command or an empty shortcut; otherwise
		/// ExtendedKeyGestureConverter parses the shortcut text.
		/// </summary>
		private static KeyGesture GetKeyGesture(CommandInfo commandInfo)
		{
			if (commandInfo != null && !String.IsNullOrEmpty(commandInfo.DefaultShortcut))
			{
				return ExtendedKeyGestureConverter.Convert(commandInfo.DefaultShortcut);
			}
			return null;
		}

		/// <summary>
		/// Returns the first toolbar command item whose command description has the same
		/// OriginalName, comparing names rather than object references; toolbars are searched in
		/// order, and controls in order within each toolbar.
		/// </summary>
		private static ToolBarCommandDataItem FindToolBarItem(CommandInfo commandInfo, IEnumerable<ToolBarDataItem> toolBarItems)
		{
			foreach (ToolBarDataItem toolBarItem in toolBarItems)
			{
				foreach (ViewModelBase control in toolBarItem.Controls)
				{
					ToolBarCommandDataItem commandItem = control as ToolBarCommandDataItem;
					if (commandItem != null && commandItem.CommandInfo != null && commandItem.CommandInfo.OriginalName == commandInfo.OriginalName)
					{
						return commandItem;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first search: an item is checked before its children, so a match in a parent menu
		/// wins over a match deeper down. Matching is by OriginalName.
		/// </summary>
		private static MenuDataItem FindMenuItem(CommandInfo commandInfo, IEnumerable<MenuDataItem> menuItems)
		{
			foreach (MenuDataItem menuItem in menuItems)
			{
				if (menuItem.CommandInfo != null && menuItem.CommandInfo.OriginalName == commandInfo.OriginalName)
				{
					return menuItem;
				}
				MenuDataItem subItem = FindMenuItem(commandInfo, menuItem.Items);
				if (subItem != null)
				{
					return subItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Moves the current frames along with keyboard focus. Focus inside a control bar makes
		/// that bar current and focused, but the current editor frame is kept while it stays valid;
		/// focus inside an editor does the reverse. Focus elsewhere only drops frames that are no
		/// longer valid.
		/// </summary>
		private void MainWindow_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			DependencyObject newFocus = e.NewFocus as DependencyObject;
			if (newFocus != null)
			{
				// The control bar search runs first, so an element that lies inside both a control
				// bar and an editor frame selects the control bar.
				IControlBarFrame controlBarFrame = FindControlBarParent(newFocus);
				if (controlBarFrame != null)
				{
					CurrentControlBarFrame = controlBarFrame;
					FocusedFrameworkWindow = controlBarFrame;
					VerifyCurrentEditorFrame();
				}
				else
				{
					IEditorFrame editorFrame = FindEditorFrame(newFocus);
					if (editorFrame != null)
					{
						CurrentEditorFrame = editorFrame;
						FocusedFrameworkWindow = editorFrame;
						VerifyCurrentControlBarFrame();
					}
					else
					{
						VerifyCurrentEditorFrame();
						VerifyCurrentControlBarFrame();
					}
				}
			}
			else
			{
				VerifyCurrentEditorFrame();
				VerifyCurrentControlBarFrame();
			}

			// Reports the focus state only when the trace switch is at Information or more
			// verbose, so the string building is skipped otherwise.
			if (Tracing.SyritiaUIFramework.Switch.Level >= SourceLevels.Information || Tracing.SyritiaUIFramework.Switch.Level == SourceLevels.All)
			{
				if (FocusedFrameworkWindow != null)
				{
					EditorFrame focusedEditorFrame = FocusedFrameworkWindow as EditorFrame;
					if (focusedEditorFrame != null)
					{
						Tracing.SyritiaUIFramework.TraceInformation("Focused Framework Window >>> " + focusedEditorFrame.Caption);
					}
					else
					{
						Tracing.SyritiaUIFramework.TraceInformation("Focused Framework Window >>> " + FocusedFrameworkWindow.SystemName);
					}
				}
				else
				{
					Tracing.SyritiaUIFramework.TraceInformation("Focused Framework Window >>> null");
				}

				if (CurrentEditorFrame != null)
				{
					Tracing.SyritiaUIFramework.TraceInformation("Current Editor Frame >>> " + CurrentEditorFrame.Caption);
				}
				else
				{
					Tracing.SyritiaUIFramework.TraceInformation("Current Editor Frame >>> null");
				}

				if (CurrentControlBarFrame != null)
				{
					Tracing.SyritiaUIFramework.TraceInformation("Current ControlBar Frame >>> " + CurrentControlBarFrame.SystemName);
				}
				else
				{
					Tracing.SyritiaUIFramework.TraceInformation("Current ControlBar Frame >>> null");
				}

				Tracing.SyritiaUIFramework.TraceInformation("WPF Keyboard Focus >>> " + e.NewFocus);
			}
		}

		private void MainWindow_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (Tracing.SyritiaUIFramework.Switch.Level >= SourceLevels.Information || Tracing.SyritiaUIFramework.Switch.Level == SourceLevels.All)
			{
				if (e.NewFocus == null)
				{
					Tracing.SyritiaUIFramework.TraceInformation("WPF Keyboard Focus >>> null");
				}
			}
		}

		/// <summary>
		/// Clears the current control bar when it has been removed from ControlBarFrames, has no
		/// WPF control, or is not visible; if it was also the focused window, focus passes to the
		/// current editor frame, which may be null.
		/// </summary>
		private void VerifyCurrentControlBarFrame()
		{
			if (CurrentControlBarFrame != null)
			{
				FrameworkElement control = CurrentControlBarFrame.Control as FrameworkElement;
				if (control == null)
				{
					// A frame whose Control is not a FrameworkElement, for example Windows Forms
					// content, is checked through the control bar view registered under its system
					// name.
					ControlBarDataItem dataItem = GetControlBarDataItem(CurrentControlBarFrame.SystemName);
					if (dataItem != null)
					{
						control = dataItem.ControlBar;
					}
				}

				if (!ControlBarFrames.ContainsKey(CurrentControlBarFrame.SystemName) || control == null || !control.IsVisible)
				{
					if (ReferenceEquals(FocusedFrameworkWindow, CurrentControlBarFrame))
					{
						FocusedFrameworkWindow = CurrentEditorFrame;
					}
					CurrentControlBarFrame = null;
				}
			}
		}

		/// <summary>
		/// Same rule as VerifyCurrentControlBarFrame for editors: the frame must still be in
		/// EditorFrames and its control visible, otherwise it is cleared and the focused window
		/// falls back to the current control bar.
		/// </summary>
		private void VerifyCurrentEditorFrame()
		{
			if (CurrentEditorFrame != null)
			{
				FrameworkElement control = CurrentEditorFrame.Control as FrameworkElement;
				if (control == null)
				{
					// The view model item is matched by reference to the frame and supplies the
					// WPF control when the frame's own Control is not a FrameworkElement.
					EditorDataItem dataItem = EditorDataItems.FirstOrDefault(di => ReferenceEquals(di.EditorFrame, CurrentEditorFrame));
					if (dataItem != null)
					{
						control = dataItem.EditorControl;
					}
				}

				if (!EditorFrames.Contains(CurrentEditorFrame) || control == null || !control.IsVisible)
				{
					if (ReferenceEquals(FocusedFrameworkWindow, CurrentEditorFrame))
					{
						FocusedFrameworkWindow = CurrentControlBarFrame;
					}
					CurrentEditorFrame = null;
				}
			}
		}

		/// <summary>
		/// The lookup table is built on every call, and ToDictionary requires each frame's Control
		/// to be distinct and non-null. A WindowsFormsHost is checked only through its Child; other
		/// elements are walked up through visual parents, or through logical parents for content
		/// elements, until a frame's control is met.
		/// </summary>
		private IEditorFrame FindEditorFrame(DependencyObject findFrom)
		{
			Dictionary<object, IEditorFrame> framesByControl = EditorFrames.ToDictionary(frame => frame.Control, frame => frame);
			IEditorFrame editorFrame = null;

			if (findFrom is WindowsFormsHost)
			{
				WindowsFormsHost host = (WindowsFormsHost)findFrom;
				if (framesByControl.TryGetValue(host.Child, out editorFrame))
				{
					return editorFrame;
				}
			}
			else
			{
				DependencyObject current = findFrom;
				while (current != null)
				{
					if (framesByControl.TryGetValue(current, out editorFrame))
					{
						return editorFrame;
					}
					if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
					{
						current = VisualTreeHelper.GetParent(current);
					}
					else if (current is FrameworkContentElement)
					{
						FrameworkContentElement contentElement = current as FrameworkContentElement;
						current = contentElement.Parent;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Works the same way as FindEditorFrame, but over the control bar frames.
		/// </summary>
		private IControlBarFrame FindControlBarParent(DependencyObject findFrom)
		{
			Dictionary<object, IControlBarFrame> framesByControl = ControlBarFrames.Values.ToDictionary(frame => frame.Control, frame => frame);
			IControlBarFrame controlBarFrame = null;

			if (findFrom is WindowsFormsHost)
			{
				WindowsFormsHost host = (WindowsFormsHost)findFrom;
				if (framesByControl.TryGetValue(host.Child, out controlBarFrame))
				{
					return controlBarFrame;
				}
			}
			else
			{
				DependencyObject current = findFrom;
				while (current != null)
				{
					if (framesByControl.TryGetValue(current, out controlBarFrame))
					{
						return controlBarFrame;
					}
					if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
					{
						current = VisualTreeHelper.GetParent(current);
					}
					else if (current is FrameworkContentElement)
					{
						FrameworkContentElement contentElement = current as FrameworkContentElement;
						current = contentElement.Parent;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Static because it only asks WPF to raise CanExecute again; that reaches
		/// RoutedCommandCanExecute for every bound routed command.
		/// </summary>
		private static void updateCommandStateTimer_Tick(object sender, EventArgs e)
		{
			System.Windows.Input.CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>
		/// On the first call with configuration present, it groups the initializers by document
		/// type and sorts each group by Priority. For example, A (type X, priority 5), B (X, 1) and
		/// C (Y, 3) give X: B, A and Y: C, so an X editor runs B and then A. OrderBy is stable, so
		/// equal priorities keep their configuration order.
		/// </summary>
		private void InitializeEditor(EditorFrame editorFrame)
		{
			if (editorInitializers == null)
			{
				EditorInitializerConfiguration[] initializerConfigurations =
					(EditorInitializerConfiguration[]) ConfigurationService.ReadConfiguration("Syritia.UIFramework.EditorInitializers");
				if (initializerConfigurations == null)
				{
					return;
				}

				editorInitializers = new Dictionary<string, List<EditorInitializerConfiguration>>();
				foreach (EditorInitializerConfiguration initializerConfiguration in initializerConfigurations)
				{
					if (!editorInitializers.ContainsKey(initializerConfiguration.DocumentType))
					{
						editorInitializers.Add(initializerConfiguration.DocumentType, new List<EditorInitializerConfiguration>());
					}
					editorInitializers[initializerConfiguration.DocumentType].Add(initializerConfiguration);
				}

				foreach (List<EditorInitializerConfiguration> initializerList in editorInitializers.Values)
				{
					List<EditorInitializerConfiguration> sorted = initializerList.OrderBy(conf => conf.Priority).ToList();
					initializerList.Clear();
					initializerList.AddRange(sorted);
				}
			}

			List<EditorInitializerConfiguration> initializers;
			editorInitializers.TryGetValue(editorFrame.DocumentType, out initializers);
			if (initializers == null)
			{
				return;
			}

			foreach (EditorInitializerConfiguration initializerConfiguration in initializers)
			{
				// A component that does not implement IEditorInitializer is traced as an error and
				// skipped, and the remaining initializers still run.
				IEditorInitializer initializer = ComponentFramework.GetComponent(initializerConfiguration.ComponentName) as IEditorInitializer;
				if (initializer == null)
				{
					Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Error, 0,
						"Error: EditorInitializer {0} does not implement the required interface IEditorInitializer",
						initializerConfiguration.ComponentName);
				}
				else
				{
					initializer.Initialize(editorFrame);
				}
			}
		}

		protected IDocumentHandler DocumentHandler
		{
			get { return GetService<IDocumentHandler>(); }
		}

		/// <summary>
		/// Looked up once from the component framework and cached; a null lookup result is retried
		/// on the next access.
		/// </summary>
		private IGlobalEventService GlobalEventService
		{
			get
			{
				if (globalEventService == null)
				{
					globalEventService = ComponentFramework.GetService<IGlobalEventService>();
				}
				return globalEventService;
			}
		}

		/// <summary>
		/// Runs before startup completes. Control bar frames are created here, so the show and hide
		/// commands built by the Commands property include them only from this point on.
		/// </summary>
		private void componentFramework_StartupCompleting(object sender, EventArgs e)
		{
			RegisterProgressSink();
			RegisterMarqueeSink();
			CreateControlBarFrames();

			if (GlobalEventService != null)
			{
				GlobalEventService.AddListener("SolutionModified", new Action<object, object>(OnSolutionModified));
			}

			IViewRegistry viewRegistry = GetService<IViewRegistry>();
			if (viewRegistry != null)
			{
				viewRegistry.RegisterViewFactory(StatusBarPanelViewFactoryName, statusBarManager);
			}

			IInteractionRegistry interactionRegistry = GetService<IInteractionRegistry>();
			if (interactionRegistry != null)
			{
				interactionRegistry.RegisterInteraction("OpenFileDialogInteraction", new OpenFileDialogInteraction());
			}
		}

		private void componentFramework_StartupCompleted(object sender, EventArgs e)
		{
			LoadStatusBarPanelsFromConfiguration();
			UpdateStatusBarLayout();
		}

		/// <summary>
		/// In document-centered save mode the solution-wide flag is ignored, because saving is then
		/// decided per editor.
		/// </summary>
		private void OnSolutionModified(object sender, object parameter)
		{
			if (!IsDocumentCenteredSaveMode)
			{
				SolutionModified = true;
			}
		}

		/// <summary>
		/// Places the hidden form host in the first Panel among the window's logical children, or
		/// in the Panel that is the content of a Page child. If no such panel exists, the host
		/// stays outside the tree but is still marked hidden.
		/// </summary>
		private void AddFormHostToWindow()
		{
			if (formHost != null)
			{
				foreach (FrameworkElement child in LogicalTreeHelper.GetChildren(mainWindow))
				{
					System.Windows.Controls.Panel panel = child as System.Windows.Controls.Panel;
					if (panel == null)
					{
						Page page = child as Page;
						if (page != null)
						{
							panel = page.Content as System.Windows.Controls.Panel;
						}
					}

					if (panel != null)
					{
						panel.Children.Add(formHost);
						break;
					}
				}
				formHost.Visibility = Visibility.Hidden;
			}
		}

		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			AddFormHostToWindow();

			// Two-second interval for the requery timer described at its field.
			updateCommandStateTimer.Interval = new TimeSpan(0, 0, 2);
			updateCommandStateTimer.IsEnabled = true;
			updateCommandStateTimer.Tick += updateCommandStateTimer_Tick;
			updateCommandStateTimer.Start();

			if (Loaded != null)
			{
				// Posted to the dispatcher so that Loaded subscribers run after the window's own
				// load handling has finished.
				Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => Loaded(this, new EventArgs())));
			}
		}

		/// <summary>
		/// Reads the configured shortcut overrides, records each command's original shortcut,
		/// applies any override matched by SystemName, and registers a routed command without a
		/// tag. If the configuration names the same command twice, the later entry wins because the
		/// dictionary indexer overwrites.
		/// </summary>
		public void CreateRoutedCommands()
		{
			ISyritiaConfigurationService configurationService = GetService<ISyritiaConfigurationService>(true);
			ICommandManager cm = GetService<ICommandManager>(true);

			ShortcutConfiguration[] shortcutConfigurations = configurationService.ReadConfiguration("Syritia.UIFramework.Shortcuts") as ShortcutConfiguration[];
			Dictionary<string, string> shortcuts = new Dictionary<string, string>();
			if (shortcutConfigurations != null)
			{
				foreach (ShortcutConfiguration shortcutConfiguration in shortcutConfigurations)
				{
					shortcuts[shortcutConfiguration.CommandName] = shortcutConfiguration.Shortcut;
				}
			}

			foreach (CommandInfo commandInfo in cm.CommandInfos)
			{
				defaultShortcutMapping[commandInfo] = commandInfo.DefaultShortcut;
				if (shortcuts.ContainsKey(commandInfo.SystemName))
				{
					commandInfo.DefaultShortcut = shortcuts[commandInfo.SystemName];
				}
				RegisterRoutedCommand(commandInfo, null);
			}
		}

		/// <summary>
		/// Unsubscribes at once so it runs only on the first activation; showing and then hiding
		/// the 1x1 form means it has been shown once, and its window handle exists before anything
		/// uses MainForm.
		/// </summary>
		private void mainWindow_Activated(object sender, EventArgs e)
		{
			mainWindow.Activated -= mainWindow_Activated;
			if (formHost != null)
			{
				formHost.Child.Width = 1;
				formHost.Child.Height = 1;
				formHost.Child.Show();
				formHost.Child.Hide();
			}
		}

		/// <summary>
		/// Does nothing when an earlier Closing handler already cancelled the close; otherwise
		/// subscribers of ApplicationClosing can still cancel it through the same event arguments.
		/// </summary>
		private void mainWindow_Closing(object sender, CancelEventArgs e)
		{
			if (e.Cancel)
			{
				return;
			}
			OnApplicationClosing(e);
		}

		/// <summary>
		/// When the routed event has no parameter, the registered tag is passed instead. Marking
		/// the event handled stops WPF from routing it any further.
		/// </summary>
		private void RoutedCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			object parameter = e.Parameter;
			if (commandMapping.ContainsKey(e.Command))
			{
				CommandInfo commandInfo = commandMapping[e.Command];
				if (commandInfo != null)
				{
					if (parameter == null && commandInfoTagMapping.ContainsKey(commandInfo))
					{
						parameter = commandInfoTagMapping[commandInfo];
					}
					ExecuteCommand(commandInfo, parameter);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// CanExecute follows the Enabled flag of the computed state. The Checked flag is copied to
		/// a toggle button tag, to a CommandCanExecuteParameter and to the menu item that raised
		/// the query. For example, Enabled plus Checked gives CanExecute true and a checked menu
		/// item.
		/// </summary>
		private void RoutedCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (commandMapping.ContainsKey(e.Command))
			{
				CommandInfo commandInfo = commandMapping[e.Command];
				if (commandInfo != null)
				{
					object parameter = e.Parameter;
					if (parameter == null && commandInfoTagMapping.ContainsKey(commandInfo))
					{
						parameter = commandInfoTagMapping[commandInfo];
					}

					try
					{
						string windowContext;
						object commandExecuter;
						string enabledCommands;
						GetFocusedWindowContext(out windowContext, out commandExecuter, out enabledCommands);

						CommandStates state = GetCommandState(commandInfo, windowContext, commandExecuter, enabledCommands, parameter);
						e.CanExecute = (state & CommandStates.Enabled) == CommandStates.Enabled;

						if (commandInfoTagMapping.ContainsKey(commandInfo))
						{
							ToggleButtonDataItem toggleButton = commandInfoTagMapping[commandInfo] as ToggleButtonDataItem;
							if (toggleButton != null)
							{
								toggleButton.IsChecked = (state & CommandStates.Checked) == CommandStates.Checked;
							}
						}

						CommandCanExecuteParameter canExecuteParameter = e.Parameter as CommandCanExecuteParameter;
						if (canExecuteParameter != null)
						{
							canExecuteParameter.CurrentValue = (state & CommandStates.Checked) == CommandStates.Checked;
						}

						System.Windows.Controls.MenuItem menuItem = e.OriginalSource as System.Windows.Controls.MenuItem;
						if (menuItem != null)
						{
							MenuDataItem menuDataItem = menuItem.Tag as MenuDataItem;
							if (menuDataItem != null)
							{
								menuDataItem.IsChecked = (state & CommandStates.Checked) == CommandStates.Checked;
							}
						}
					}
					catch (Exception ex)
					{
						// The failure is traced with the command name and then rethrown, so the
						// exception still reaches WPF.
						Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Error, 0,
							String.Format(CultureInfo.CurrentCulture, "Exception occurred in GetCommandState of {0} command: {1} ", commandInfo.OriginalName, ex.Message));
						throw;
					}
				}
			}
		}

		/// <summary>
		/// The access check uses AccessRight when it is set and SystemName otherwise, and passes
		/// the first parameter if there is one. The window's enabled-commands string is tested with
		/// a substring check. Missing access only removes Enabled: a command in state Enabled plus
		/// Checked without access returns Checked.
		/// </summary>
		private CommandStates GetCommandState(CommandInfo commandInfo, string windowContext, object activeWindowControl, string enabledCommands, params object[] parameters)
		{
			bool hasAccess = true;
			try
			{
				if (commandManager != null)
				{
					if (!String.IsNullOrEmpty(commandInfo.AccessRight))
					{
						hasAccess = commandManager.HasAccess(commandInfo.AccessRight, parameters.Length > 0 ? parameters[0] : null);
					}
					else
					{
						hasAccess = commandManager.HasAccess(commandInfo.SystemName, parameters.Length > 0 ? parameters[0] : null);
					}
				}
			}
			catch (ArgumentException ex)
			{
				// An ArgumentException from the access check clears AccessRight, so later queries
				// fall back to SystemName. Access is not granted for this query.
				commandInfo.AccessRight = "";
				hasAccess = false;
				Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Error, 0, ex.Message);
			}

			// A window that supplies no enabled-commands string (null) disables nothing; a window
			// that supplies one disables every command whose system name does not occur in it.
			bool disabledByWindow = enabledCommands != null && !enabledCommands.Contains(commandInfo.SystemName);
			CommandStates state = CommandStates.None;
			if (!disabledByWindow && commandInfo.IsAvailable(windowContext))
			{
				Command command = commandInfo.GetCommandForContext(windowContext);
				if (command == null)
				{
					// A command that is declared available in the context but has no
					// implementation for it is treated as an installation error.
					throw new SyritiaCommandNotInstalledException(String.Format(CultureInfo.InvariantCulture,
						"Cannot find the '{0}' command for the context '{1}'.", commandInfo.SystemName, windowContext));
				}
				state = command.GetCommandState(activeWindowControl, parameters);
				// The state just computed is also stored on the command object itself.
				command.CommandState = state;
			}

			if (!hasAccess)
			{
				state &= ~CommandStates.Enabled;
			}
			return state;
		}

		/// <summary>
		/// Throws when there is no executing control; ExecuteCommand catches this and reports it
		/// like any other failure.
		/// </summary>
		private void Execute(CommandInfo commandInfo, string windowContext, object activeWindowControl, params object[] parameters)
		{
			Command command = commandInfo.GetCommandForContext(windowContext);
			if (activeWindowControl == null)
			{
				throw new ArgumentNullException("activeWindowControl", "Parameter missing for " + this + " command.");
			}
			command.Execute(activeWindowControl, parameters);
		}

		/// <summary>
		/// Finds the window context through the WindowContext attached property. If keyboard focus
		/// sits in a menu or toolbar focus scope, the element focused inside the focused framework
		/// window's scope is used instead, so menu clicks act on that window. The search then
		/// climbs logical parents, stepping to the templated parent wherever the logical parent is
		/// null.
		/// </summary>
		private void GetWindowContextByProperty(out string windowContext, out object commandExecuter, out string enabledCommands)
		{
			windowContext = null;
			commandExecuter = null;
			enabledCommands = null;

			DependencyObject focusedElement = Keyboard.FocusedElement as DependencyObject;
			if (FocusedFrameworkWindow != null && focusedElement != null)
			{
				DependencyObject focusScope = null;
				if (FocusManager.GetIsFocusScope(focusedElement))
				{
					focusScope = focusedElement;
				}
				else
				{
					focusScope = FocusManager.GetFocusScope(focusedElement);
				}

				if (focusScope != null && FocusedFrameworkWindow.Control is DependencyObject)
				{
					if (focusScope is System.Windows.Controls.Menu || focusScope is System.Windows.Controls.ToolBar)
					{
						focusScope = FocusManager.GetFocusScope(FocusedFrameworkWindow.Control as DependencyObject);
						if (focusScope != null)
						{
							focusedElement = FocusManager.GetFocusedElement(focusScope) as DependencyObject;
						}
						else
						{
							focusedElement = null;
						}
					}
				}
			}

			if (focusedElement != null)
			{
				windowContext = focusedElement.GetValue(FrameworkElementExtension.WindowContextProperty) as string;
				// If the climb runs out of parents, focusedElement ends as null; the caller then
				// gets a null executer and an empty context and uses its own fallback.
				while (String.IsNullOrEmpty(windowContext))
				{
					DependencyObject child = focusedElement;
					focusedElement = LogicalTreeHelper.GetParent(focusedElement);
					if (focusedElement == null)
					{
						focusedElement = GetTemplatedParent(child);
						if (focusedElement == null)
						{
							break;
						}
					}
					windowContext = focusedElement.GetValue(FrameworkElementExtension.WindowContextProperty) as string;
				}

				commandExecuter = focusedElement;
				if (windowContext != null && focusedElement != null)
				{
					// The enabled-commands list is read from the same element that supplied the
					// window context, not from the element that originally had focus.
					enabledCommands = focusedElement.GetValue(FrameworkElementExtension.EnabledCommandsProperty) as string;
				}
			}
		}

		private DependencyObject GetTemplatedParent(DependencyObject depObj)
		{
			FrameworkElement frameworkElement = depObj as FrameworkElement;
			FrameworkContentElement frameworkContentElement = depObj as FrameworkContentElement;
			DependencyObject templatedParent;
			if (frameworkElement != null)
			{
				templatedParent = frameworkElement.TemplatedParent;
			}
			else if (frameworkContentElement != null)
			{
				templatedParent = frameworkContentElement.TemplatedParent;
			}
			else
			{
				templatedParent = null;
			}
			return templatedParent;
		}

		/// <summary>
		/// Fallback order: attached property; then the focused framework window's ICommandExecuter
		/// service, otherwise its Control, with its WindowContext; and finally the main window with
		/// an empty context.
		/// </summary>
		internal void GetFocusedWindowContext(out string windowContext, out object commandExecuter, out string enabledCommands)
		{
			GetWindowContextByProperty(out windowContext, out commandExecuter, out enabledCommands);
			if (String.IsNullOrEmpty(windowContext))
			{
				if (FocusedFrameworkWindow != null)
				{
					commandExecuter = FocusedFrameworkWindow.GetService<ICommandExecuter>();
					if (commandExecuter == null)
					{
						commandExecuter = FocusedFrameworkWindow.Control;
					}
					windowContext = FocusedFrameworkWindow.WindowContext;
					return;
				}
				windowContext = String.Empty;
				commandExecuter = mainWindow;
			}
		}

		/// <summary>
		/// Any exception from resolving the context or running the command is reported to the
		/// component framework instead of propagating into WPF input handling.
		/// </summary>
		private void ExecuteCommand(CommandInfo commandInfo, params object[] parameters)
		{
			if (commandInfo != null)
			{
				try
				{
					string windowContext;
					object commandExecuter;
					string enabledCommands;
					GetFocusedWindowContext(out windowContext, out commandExecuter, out enabledCommands);
					Execute(commandInfo, windowContext, commandExecuter, parameters);
				}
				catch (Exception ex)
				{
					ComponentFramework.ReportUnexpectedException(ex,
						String.Format(CultureInfo.InvariantCulture, "The command '{0}' failed.", commandInfo));
				}
			}
		}

		private CommandStates CanExit()
		{
			return CommandStates.Enabled;
		}

		private void Exit()
		{
			mainWindow.Close();
		}

		private void SystemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
		{
			Exit();
		}

		/// <summary>
		/// Enabled only when the current editor exposes an IEditorControl that reports unsaved
		/// changes.
		/// </summary>
		private CommandStates CanSaveEditor()
		{
			CommandStates state = CommandStates.None;
			if (CurrentEditorFrame != null)
			{
				IEditorControl editorControl = CurrentEditorFrame.GetService<IEditorControl>();
				if (editorControl != null && editorControl.IsModified)
				{
					state = CommandStates.Enabled;
				}
			}
			return state;
		}

		/// <summary>
		/// RequestDataUpdate runs before Save so that the document holds the editor's latest
		/// content. NotifyContentPersistent is called even when the frame has no document, which
		/// clears the modified state. Failures are traced only.
		/// </summary>
		private void SaveEditor()
		{
			if (CurrentEditorFrame != null)
			{
				IEditorFrame editorFrame = CurrentEditorFrame;
				IEditorControl editorControl = editorFrame.GetService<IEditorControl>();
				if (editorControl != null && editorControl.IsModified)
				{
					try
					{
						if (editorFrame.Document != null)
						{
							editorFrame.Document.RequestDataUpdate();
							editorFrame.Document.Save();
						}
						editorControl.NotifyContentPersistent();
					}
					catch (Exception ex)
					{
						Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Error, 0, "Error during File.Save: {0}", ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Enabled as soon as any one editor frame has unsaved changes.
		/// </summary>
		private CommandStates CanSaveAllEditors()
		{
			if (editorFrameCollection != null)
			{
				foreach (IEditorFrame editorFrame in editorFrameCollection)
				{
					IEditorControl editorControl = editorFrame.GetService<IEditorControl>();
					if (editorControl != null && editorControl.IsModified)
					{
						return CommandStates.Enabled;
					}
				}
			}
			return CommandStates.None;
		}

		/// <summary>
		/// Saves every modified editor in the same way as SaveEditor; a failure in one editor is
		/// traced and the loop goes on with the next.
		/// </summary>
		private void SaveAllEditors()
		{
			foreach (IEditorFrame editorFrame in editorFrameCollection)
			{
				IEditorControl editorControl = editorFrame.GetService<IEditorControl>();
				if (editorControl != null && editorControl.IsModified)
				{
					try
					{
						if (editorFrame.Document != null)
						{
							editorFrame.Document.RequestDataUpdate();
							editorFrame.Document.Save();
						}
						editorControl.NotifyContentPersistent();
					}
					catch (Exception ex)
					{
						Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Error, 0, "Error during File.SaveAll: {0}", ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Built again on each read. It contains one show or hide command per control bar frame
		/// created so far, followed by the fixed global and editor commands.
		/// </summary>
		public override System.Collections.IEnumerable Commands
		{
			get
			{
				List<Command> commands = new List<Command>();
				commands.AddRange(CreateShowHideControlBarCommands());
				commands.Add(new GlobalSyritiaCommand("File.Exit", new GlobalSyritiaCommand.ExecuteCommandMethod(Exit), new GlobalSyritiaCommand.CommandStateMethod(CanExit)));
				commands.Add(new GlobalSyritiaCommand("Application.Exit", new GlobalSyritiaCommand.ExecuteCommandMethod(Exit), new GlobalSyritiaCommand.CommandStateMethod(CanExit)));
				commands.Add(new GlobalSyritiaCommand("File.Save", new GlobalSyritiaCommand.ExecuteCommandMethod(SaveEditor), new GlobalSyritiaCommand.CommandStateMethod(CanSaveEditor)));
				commands.Add(new GlobalSyritiaCommand("File.SaveAll", new GlobalSyritiaCommand.ExecuteCommandMethod(SaveAllEditors), new GlobalSyritiaCommand.CommandStateMethod(CanSaveAllEditors)));
				commands.Add(new OpenFileCommand(this));
				commands.Add(new ShowHideControlBarCollectionCommand(this));
				commands.Add(new CloseActiveEditorCommand(this));
				commands.Add(new CloseAllButThisEditorCommand(this));
				commands.Add(new CloseAllEditorsCommand(this));
				commands.Add(new CloseAllVisibleEditorsCommand(this));
				commands.Add(new WindowListCollectionCommand(this));
				commands.Add(new WorkspaceCollectionCommand(this));
				return commands.ToArray();
			}
		}

		/// <summary>
		/// Creates one panel per configuration entry through the named model factory. Entries whose
		/// factory is missing or whose model is not a panel description are skipped. Enum.Parse
		/// throws for a dock name that is not a StatusBarPanelDock member. The views are rebuilt
		/// once, after the skip flag has been reset.
		/// </summary>
		private void LoadStatusBarPanelsFromConfiguration()
		{
			if (ConfigurationService != null)
			{
				StatusBarPanelConfiguration[] panelConfigurations =
					ConfigurationService.ReadConfiguration("Syritia.UIFramework.StatusBarPanels") as StatusBarPanelConfiguration[];
				if (panelConfigurations != null && statusBarManager != null)
				{
					try
					{
						skipStatusBarPanelUpdates = true;
						foreach (StatusBarPanelConfiguration panelConfiguration in panelConfigurations)
						{
							IModelFactory panelModelFactory = ComponentFramework.GetComponent(panelConfiguration.ModelFactory) as IModelFactory;
							if (panelModelFactory != null)
							{
								StatusBarPanelDescription panel = panelModelFactory.CreateModel(panelConfiguration.ModelKey) as StatusBarPanelDescription;
								if (panel != null)
								{
									panel.MergeOrder = panelConfiguration.MergeOrder;
									panel.Dock = (StatusBarPanelDock)Enum.Parse(typeof(StatusBarPanelDock), panelConfiguration.Dock);
									// For example, a panel configured with SystemName "Progress"
									// gets the automation id "AID_StatusBarPanel_Progress".
									panel.AutomationId = "AID_StatusBarPanel_" + panelConfiguration.SystemName;
									panel.InsertSeparator = panelConfiguration.InsertSeparator;
									StatusBarPanels.Add(panel);
								}
							}
						}
					}
					finally
					{
						skipStatusBarPanelUpdates = false;
					}
					UpdateStatusBarPanelViewModels();
				}
			}
		}

		/// <summary>
		/// Before the main window has loaded, the rebuild is deferred to its Loaded event once;
		/// later requests before that are dropped, since the deferred rebuild reads the whole panel
		/// collection when it runs.
		/// </summary>
		private void UpdateStatusBarPanelViewModels()
		{
			if (skipStatusBarPanelUpdates || statusBarManager == null || updateStatusBarPanelViewModelsPending)
			{
				return;
			}

			if (mainWindow != null)
			{
				if (mainWindow.IsLoaded)
				{
					UpdateStatusBarPanelViewModelsCore();
					return;
				}

				updateStatusBarPanelViewModelsPending = true;
				mainWindow.Loaded += (sender, e) =>
				{
					UpdateStatusBarPanelViewModelsCore();
					updateStatusBarPanelViewModelsPending = false;
				};
			}
		}

		/// <summary>
		/// Discards all panel views and creates them again in collection order before the layout is
		/// updated, so the views match the collection exactly.
		/// </summary>
		private void UpdateStatusBarPanelViewModelsCore()
		{
			statusBarManager.Reset();
			foreach (StatusBarPanelDescription panel in StatusBarPanels)
			{
				statusBarManager.CreateView(StatusBarPanelViewFactoryName, panel);
			}
			statusBarManager.UpdateLayout();
		}

		private void OnStatusBarPanelsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateStatusBarPanelViewModels();
		}

		/// <summary>
		/// Same deferral scheme as UpdateStatusBarPanelViewModels, but only the layout is
		/// recomputed and no views are recreated.
		/// </summary>
		internal void UpdateStatusBarLayout()
		{
			if (statusBarManager != null && !updateStatusBarLayoutPending && mainWindow != null)
			{
				if (mainWindow.IsLoaded)
				{
					statusBarManager.UpdateLayout();
					return;
				}

				updateStatusBarLayoutPending = true;
				mainWindow.Loaded += (sender, e) =>
				{
					statusBarManager.UpdateLayout();
					updateStatusBarLayoutPending = false;
				};
			}
		}

		private void OnEditorStatusBarPanelsChanged(object sender, EventArgs e)
		{
			UpdateStatusBarLayout();
		}

		/// <summary>
		/// The sink is given its handlers only at StartupCompleting, so progress reported earlier
		/// does not show in the status bar.
		/// </summary>
		private void RegisterProgressSink()
		{
			progressSink.Beginning += progressSink_Begin;
			progressSink.Ending += progressSink_End;
			progressSink.Stepping += progressSink_Step;
			progressSink.CancelPossibleChanged += progressSink_CancelPossibleChanged;
		}

		/// <summary>
		/// Calls from other threads are posted back to this same handler on the dispatcher; on the
		/// dispatcher thread it shows the bar and lets the UI render at once through DoEvents.
		/// </summary>
		private void progressSink_Begin(object sender, EventArgs e)
		{
			if (mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (mainWindow.Dispatcher.CheckAccess())
				{
					beginProgress(sender as ProgressSink);
					DoEvents();
					return;
				}
				mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(progressSink_Begin), sender, e);
			}
		}

		/// <summary>
		/// Switches the bar to determinate mode. The cancel button shows only when the sink allows
		/// cancelling, and the sink's Cancel flag is reset so a cancel from an earlier run does not
		/// carry over.
		/// </summary>
		private void beginProgress(ProgressSink sink)
		{
			if (StatusBarProgressViewModel != null)
			{
				StatusBarProgressViewModel.Visibility = Visibility.Visible;
				StatusBarProgressViewModel.MarqueeMode = false;
			}

			if (sink != null)
			{
				if (StatusBarCancelViewModel != null)
				{
					StatusBarCancelViewModel.Visibility = sink.IsCancelPossible ? Visibility.Visible : Visibility.Collapsed;
				}
				sink.Cancel = false;
				return;
			}

			if (StatusBarCancelViewModel != null)
			{
				StatusBarCancelViewModel.Visibility = Visibility.Collapsed;
			}
		}

		private void progressSink_End(object sender, EventArgs e)
		{
			if (mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (mainWindow.Dispatcher.CheckAccess())
				{
					endProgress();
					return;
				}
				mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(progressSink_End), sender, e);
			}
		}

		private void endProgress()
		{
			if (StatusBarProgressViewModel != null)
			{
				StatusBarProgressViewModel.Visibility = Visibility.Collapsed;
			}
			if (StatusBarCancelViewModel != null)
			{
				StatusBarCancelViewModel.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Merges bursts of steps from background threads. The first step posts one dispatcher call
		/// and sets processQueueSize; further steps set delayQueueSize only. When the posted call
		/// runs, it posts exactly one more if steps arrived meanwhile, and otherwise clears
		/// processQueueSize. For example, a hundred quick steps cause at most two queued updates,
		/// each showing the sink's values at the time it runs.
		/// </summary>
		private void progressSink_Step(object sender, EventArgs e)
		{
			ProgressSink sink = sender as ProgressSink;
			if (sink != null && mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (mainWindow.Dispatcher.CheckAccess())
				{
					doProgress(sink);
					DoEvents();
					lock (updateLock)
					{
						if (delayQueueSize == 1)
						{
							delayQueueSize = 0;
							mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(progressSink_Step), sender, e);
						}
						else
						{
							processQueueSize = 0;
						}
					}
				}
				else
				{
					lock (updateLock)
					{
						if (processQueueSize == 0)
						{
							processQueueSize = 1;
							delayQueueSize = 0;
							mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(progressSink_Step), sender, e);
						}
						else
						{
							delayQueueSize = 1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Joins the non-empty task names with " - " and appends the sink text after " : ". For
		/// example, tasks "Load", "" and "Parse" with text "a.txt" give "Load - Parse : a.txt".
		/// </summary>
		private void doProgress(ProgressSink sink)
		{
			if (StatusBarProgressViewModel != null)
			{
				StatusBarProgressViewModel.CurrentProgress = sink.Percentage;
			}

			if (StatusBarMessageViewModel != null)
			{
				StringBuilder text = new StringBuilder();
				foreach (string task in sink.Tasks)
				{
					if (!String.IsNullOrEmpty(task))
					{
						if (text.Length > 0)
						{
							text.Append(" - ");
						}
						text.Append(task);
					}
				}

				if (!String.IsNullOrEmpty(sink.Text))
				{
					if (text.Length > 0)
					{
						text.Append(" : ");
					}
					text.Append(sink.Text);
				}

				StatusBarMessageViewModel.Text = text.ToString();
			}
		}

		private void progressSink_CancelPossibleChanged(object sender, EventArgs e)
		{
			ProgressSink sink = sender as ProgressSink;
			if (sink != null && mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (mainWindow.Dispatcher.CheckAccess())
				{
					progressCancelPossibleChanged(sink.IsCancelPossible);
					DoEvents();
					return;
				}
				mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(progressSink_CancelPossibleChanged), sender, e);
			}
		}

		/// <summary>
		/// The cancel button is changed only while the progress bar is visible, so a change outside
		/// a running progress leaves it hidden.
		/// </summary>
		private void progressCancelPossibleChanged(bool cancelPossible)
		{
			if (StatusBarProgressViewModel != null && StatusBarCancelViewModel != null && StatusBarProgressViewModel.Visibility == Visibility.Visible)
			{
				StatusBarCancelViewModel.Visibility = cancelPossible ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Lets pending dispatcher work run before returning: a nested frame is pushed and ends
		/// when a callback queued at Background priority runs, which happens after the
		/// higher-priority work such as input and rendering. A call made while another DoEvents is
		/// running returns at once.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		private void DoEvents()
		{
			if (Interlocked.CompareExchange(ref inDoEvents, 1, 0) == 0)
			{
				try
				{
					DispatcherFrame frame = new DispatcherFrame();
					Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
					Dispatcher.PushFrame(frame);
				}
				finally
				{
					Interlocked.Exchange(ref inDoEvents, 0);
				}
			}
		}

		/// <summary>
		/// Setting Continue to false ends the nested frame that DoEvents pushed.
		/// </summary>
		private object ExitFrame(object f)
		{
			((DispatcherFrame)f).Continue = false;
			return null;
		}

		/// <summary>
		/// Only sets the flag on the sink; the running operation has to check it itself.
		/// </summary>
		internal void CancelProgress()
		{
			progressSink.Cancel = true;
		}

		private void RegisterMarqueeSink()
		{
			marqueeSink.Beginning += marqueeSink_Beginning;
			marqueeSink.Ending += marqueeSink_Ending;
			marqueeSink.TextChanged += marqueeSink_TextChanged;
			marqueeSink.CancelPossibleChanged += marqueeSink_CancelPossibleChanged;
		}

		/// <summary>
		/// Marquee counterpart of the progress begin handler: it marshals to the dispatcher, puts
		/// the bar into marquee mode, shows the cancel button if the sink is cancelable, and resets
		/// the sink's Cancel flag.
		/// </summary>
		private void marqueeSink_Beginning(object sender, EventArgs e)
		{
			if (mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (!mainWindow.Dispatcher.CheckAccess())
				{
					mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(marqueeSink_Beginning), sender, e);
					return;
				}

				if (StatusBarProgressViewModel != null)
				{
					StatusBarProgressViewModel.Visibility = Visibility.Visible;
					StatusBarProgressViewModel.MarqueeMode = true;
				}

				MarqueeSink sink = sender as MarqueeSink;
				if (sink != null)
				{
					if (StatusBarCancelViewModel != null)
					{
						StatusBarCancelViewModel.Visibility = sink.Cancelable ? Visibility.Visible : Visibility.Collapsed;
					}
					sink.Cancel = false;
				}
				else if (StatusBarCancelViewModel != null)
				{
					StatusBarCancelViewModel.Visibility = Visibility.Collapsed;
				}

				DoEvents();
			}
		}

		private void marqueeSink_Ending(object sender, EventArgs e)
		{
			if (mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (!mainWindow.Dispatcher.CheckAccess())
				{
					mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(marqueeSink_Ending), sender, e);
					return;
				}

				if (StatusBarProgressViewModel != null)
				{
					StatusBarProgressViewModel.MarqueeMode = false;
					StatusBarProgressViewModel.Visibility = Visibility.Collapsed;
				}
				if (StatusBarCancelViewModel != null)
				{
					StatusBarCancelViewModel.Visibility = Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// Does nothing while no message view model is set, even before marshalling to the
		/// dispatcher.
		/// </summary>
		private void marqueeSink_TextChanged(object sender, EventArgs e)
		{
			if (StatusBarMessageViewModel != null && mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (!mainWindow.Dispatcher.CheckAccess())
				{
					mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(marqueeSink_TextChanged), sender, e);
					return;
				}

				MarqueeSink sink = sender as MarqueeSink;
				if (sink != null)
				{
					StatusBarMessageViewModel.Text = sink.Text;
					DoEvents();
				}
			}
		}

		private void marqueeSink_CancelPossibleChanged(object sender, EventArgs e)
		{
			if (StatusBarCancelViewModel != null && mainWindow != null && mainWindow.Dispatcher != null)
			{
				if (!mainWindow.Dispatcher.CheckAccess())
				{
					mainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EventHandler(marqueeSink_CancelPossibleChanged), sender, e);
					return;
				}

				MarqueeSink sink = sender as MarqueeSink;
				if (sink != null)
				{
					StatusBarCancelViewModel.Visibility = sink.Cancelable ? Visibility.Visible : Visibility.Collapsed;
				}
				else
				{
					StatusBarCancelViewModel.Visibility = Visibility.Collapsed;
				}
				DoEvents();
			}
		}

		internal void CancelMarquee()
		{
			marqueeSink.Cancel = true;
		}

		/// <summary>
		/// Builds menu items recursively. Items with a command name are bound to that command's
		/// description, and others become plain headers. An unknown command name throws and stops
		/// the rest of the menu from being built.
		/// </summary>
		private void InitializeMenuDataItems(MenuItemConfigurationCollection menuItems, ObservableCollection<MenuDataItem> menuDataItems, ICommandManager commandManager)
		{
			foreach (MenuItemConfiguration menuItemConfiguration in menuItems)
			{
				MenuDataItem menuDataItem = null;
				if (!String.IsNullOrEmpty(menuItemConfiguration.CommandName))
				{
					CommandInfo commandInfo = commandManager.GetCommandInfo(menuItemConfiguration.CommandName);
					if (commandInfo == null)
					{
						throw new SyritiaCommandNotInstalledException(menuItemConfiguration.CommandName);
					}
					menuDataItem = new MenuDataItem(commandInfo, CommonResourceService, this);
				}
				else
				{
					menuDataItem = new MenuDataItem(menuItemConfiguration.SystemName, menuItemConfiguration.DisplayName, CommonResourceService);
				}

				menuDataItems.Add(menuDataItem);

				if (menuItemConfiguration.MenuItems != null && menuItemConfiguration.MenuItems.Count > 0)
				{
					InitializeMenuDataItems(menuItemConfiguration.MenuItems, menuDataItem.Items, commandManager);
				}
			}
		}

		protected MenuConfiguration CreateMergedMenuConfiguration()
		{
			MenuConfigurationReader reader = new MenuConfigurationReader();
			return reader.GetMergedMenuConfiguration(ConfigurationService);
		}

		internal void InitializeToolBars()
		{
			ToolbarConfiguration[] toolBarConfigurations = GetMergedToolBarConfigurations();
			InitializeToolBarDataItems(toolBarConfigurations);
		}

		/// <summary>
		/// Returns null when no toolbar configuration exists; otherwise the merge manager combines
		/// the configured toolbars.
		/// </summary>
		protected ToolbarConfiguration[] GetMergedToolBarConfigurations()
		{
			ToolbarConfiguration[] toolBarConfigurations = GetToolBarConfigurations();
			if (toolBarConfigurations == null)
			{
				return null;
			}
			ToolBarMergeManager mergeManager = new ToolBarMergeManager(toolBarConfigurations);
			return mergeManager.GetMergedConfiguration();
		}

		protected ToolbarConfiguration[] GetToolBarConfigurations()
		{
			return (ToolbarConfiguration[]) ConfigurationService.ReadConfiguration("Syritia.UIFramework.Toolbar");
		}

		/// <summary>
		/// Maps each button entry to a view model. An empty name is skipped and "-" becomes a
		/// separator. Normal and toggle commands become toggle buttons when the type is
		/// "ToggleButton" and plain buttons otherwise. Drop-down and collection commands become
		/// split buttons for an empty or "SplitButton" type and menu buttons for "MenuButton".
		/// Unknown commands and other types are skipped, and a toolbar is added even when no
		/// controls remain.
		/// </summary>
		private void InitializeToolBarDataItems(ToolbarConfiguration[] toolBarConfigurations)
		{
			foreach (ToolBarDataItem item in ToolBarDataItems)
			{
				item.Dispose();
			}
			ToolBarDataItems.Clear();

			if (toolBarConfigurations == null)
			{
				return;
			}

			ToolBarLogic toolBarLogic = new ToolBarLogic(ComponentFramework, this);
			foreach (ToolbarConfiguration toolBarConfiguration in toolBarConfigurations)
			{
				ToolBarDataItem toolBarDataItem = new ToolBarDataItem(toolBarLogic, toolBarConfiguration);
				foreach (ToolbarButtonConfiguration buttonConfiguration in toolBarConfiguration.Buttons)
				{
					if (String.IsNullOrEmpty(buttonConfiguration.CommandName))
					{
						continue;
					}

					if (buttonConfiguration.CommandName != "-")
					{
						CommandInfo commandInfo = toolBarLogic.GetCommandInfo(buttonConfiguration.CommandName);
						if (commandInfo != null)
						{
							string buttonType = buttonConfiguration.ButtonType;
							if (commandInfo.CommandType == CommandType.Normal || commandInfo.CommandType == CommandType.Toggle)
							{
								if (buttonType == "ToggleButton")
								{
									toolBarDataItem.Controls.Add(new ToolBarToggleButtonDataItem(toolBarLogic, buttonConfiguration));
								}
								else
								{
									toolBarDataItem.Controls.Add(new ToolBarButtonDataItem(toolBarLogic, buttonConfiguration));
								}
							}
							else if (commandInfo.CommandType == CommandType.DropDown || commandInfo.CommandType == CommandType.Collection)
							{
								if (String.IsNullOrEmpty(buttonType) || buttonType == "SplitButton")
								{
									if (String.IsNullOrEmpty(buttonConfiguration.SystemName))
									{
										// A split button without its own system name takes the
										// command's system name; the change is written into the
										// configuration object itself.
										buttonConfiguration.SystemName = commandInfo.SystemName;
									}
									toolBarDataItem.Controls.Add(new ToolBarSplitButtonDataItem(toolBarLogic, buttonConfiguration));
								}
								else if (buttonType == "MenuButton")
								{
									toolBarDataItem.Controls.Add(new ToolBarMenuButtonDataItem(toolBarLogic, buttonConfiguration));
								}
							}
						}
					}
					else
					{
						toolBarDataItem.Controls.Add(new ToolBarSeparatorDataItem());
					}
				}
				ToolBarDataItems.Add(toolBarDataItem);
			}
		}

		internal ObservableCollection<ToolBarDataItem> ToolBarDataItems
		{
			get { return toolBarDataItems; }
		}

		private void CreateControlBarFrames()
		{
			ControlBarConfiguration[] controlBarConfigurations =
				(ControlBarConfiguration[]) ConfigurationService.ReadConfiguration("Syritia.UIFramework.ControlBars");
			if (controlBarConfigurations != null)
			{
				foreach (ControlBarConfiguration controlBarConfiguration in controlBarConfigurations)
				{
					ControlBarFrame controlBarFrame = new ControlBarFrame(controlBarConfiguration, ComponentFramework, this);
					// The check is posted to the dispatcher so that it runs after WPF has updated
					// visibility. Its trace line reports null because VerifyCurrentControlBarFrame
					// can only clear the current frame.
					controlBarFrame.IsVisibleChanged += (sender, e) => Dispatcher.CurrentDispatcher.BeginInvoke(
									new Action(() =>
									{
										IControlBarFrame oldControlBarFrame = CurrentControlBarFrame;
										VerifyCurrentControlBarFrame();
										if (!ReferenceEquals(oldControlBarFrame, CurrentControlBarFrame))
										{
											Tracing.SyritiaUIFramework.TraceInformation("Current ControlBar Frame >>> null");
										}
									}));
					controlBars.Add(controlBarConfiguration.SystemName, controlBarFrame);
				}
			}
		}

		/// <summary>
		/// The data item is looked up by the frame's system name and can be null when no control
		/// bar view has been registered under that name yet.
		/// </summary>
		private Command[] CreateShowHideControlBarCommands()
		{
			Collection<Command> commands = new Collection<Command>();
			foreach (ControlBarFrame controlBarFrame in controlBars.Values)
			{
				ControlBarDataItem dataItem = GetControlBarDataItem(controlBarFrame.SystemName);
				commands.Add(new ShowHideControlBarCommand(dataItem));
			}
			return commands.ToArray();
		}

		/// <summary>
		/// The type is upper-cased invariantly before matching, so "xml" is looked for as "XML" in
		/// each configuration's document type array. A null or empty type, or a missing
		/// configuration, gives an empty array.
		/// </summary>
		public string[] GetConfiguredDocumentEditorSystemNames(string documentType)
		{
			if (DocumentEditorConfigurations != null && !String.IsNullOrEmpty(documentType))
			{
				return DocumentEditorConfigurations
					.Where(conf => conf.GetDocumentTypeArray().Contains(documentType.ToUpperInvariant()))
					.Select(conf => conf.EditorSystemName)
					.ToArray();
			}
			return new string[0];
		}

		/// <summary>
		/// Read on first use and cached; a null result is read again on the next access.
		/// DocumentEditorConfigurations below caches the same way.
		/// </summary>
		private EditorConfiguration[] EditorConfigurations
		{
			get
			{
				if (editorConfigurations == null)
				{
					editorConfigurations = ConfigurationService.ReadConfiguration("Syritia.UIFramework.Editors") as EditorConfiguration[];
				}
				return editorConfigurations;
			}
		}

		private DocumentEditorConfiguration[] DocumentEditorConfigurations
		{
			get
			{
				if (documentEditorConfigurations == null)
				{
					documentEditorConfigurations = ConfigurationService.ReadConfiguration("Syritia.UIFramework.DocumentEditors") as DocumentEditorConfiguration[];
				}
				return documentEditorConfigurations;
			}
		}

		/// <summary>
		/// Lists the modified editors and asks the user once. Yes saves each of them, No marks them
		/// persistent and discards their changes, and Cancel returns false. Outside
		/// document-centered mode there is no prompt and Yes is assumed. With no modified editors
		/// the result is true without a prompt.
		/// </summary>
		private bool CheckForClosingEditors(IEnumerable<IEditorFrame> editors)
		{
			bool result = true;
			StringBuilder message = new StringBuilder();
			message.AppendLine(Properties.Resources.ChangedItems);
			message.AppendLine();

			List<IEditorFrame> modifiedEditors = new List<IEditorFrame>();
			// The sequence passed in may be a lazy query; it is enumerated once here, and the
			// collected list is reused for the actions below.
			foreach (IEditorFrame editor in editors)
			{
				IEditorControl editorControl = editor.GetService<IEditorControl>();
				if (editorControl != null && editorControl.IsModified)
				{
					modifiedEditors.Add(editor);
					string caption = editor.Caption;
					if (caption.EndsWith("*", StringComparison.Ordinal))
					{
						// Removes one trailing marker, so a caption "Report*" is listed as
						// "Report".
						caption = caption.Substring(0, caption.Length - 1);
					}
					message.AppendLine("  " + caption);
				}
			}

			message.AppendLine();
			message.AppendLine(Properties.Resources.SaveChanges);

			if (modifiedEditors.Count > 0)
			{
				SyritiaMessageBoxResult answer = SyritiaMessageBoxResult.Yes;
				if (IsDocumentCenteredSaveMode)
				{
					answer = Show(message.ToString(), ApplicationName, SyritiaMessageBoxButton.YesNoCancel, SyritiaMessageBoxIcon.Question);
				}

				if (answer == SyritiaMessageBoxResult.Yes)
				{
					foreach (IEditorFrame editor in modifiedEditors)
					{
						IEditorControl editorControl = editor.GetService<IEditorControl>();
						if (editorControl != null)
						{
							IDocument2 document = editor.Document;
							if (document != null)
							{
								document.RequestDataUpdate();
								document.Save();
							}
							editorControl.NotifyContentPersistent();
						}
					}
				}
				else if (answer == SyritiaMessageBoxResult.No)
				{
					foreach (IEditorFrame editor in modifiedEditors)
					{
						IEditorControl editorControl = editor.GetService<IEditorControl>();
						if (editorControl != null)
						{
							editorControl.NotifyContentPersistent();
						}
					}
				}
				else if (answer == SyritiaMessageBoxResult.Cancel)
				{
					result = false;
				}
			}
			return result;
		}

		internal bool CheckForClosingEditor(IEditorFrame editorFrame)
		{
			if (editorFrame == null)
			{
				throw new ArgumentNullException("editorFrame");
			}
			return CheckForClosingEditors(new List<IEditorFrame> { editorFrame });
		}

		/// <summary>
		/// Checks only the visible editors other than the given one, matched by reference.
		/// </summary>
		public bool CheckForClosingAllButThisEditor(IEditorFrame editorFrame)
		{
			if (editorFrame == null)
			{
				throw new ArgumentNullException("editorFrame");
			}
			IEnumerable<IEditorFrame> editors = EditorFrames.Where(editorFrameLocal =>
				!ReferenceEquals(editorFrameLocal, editorFrame) && editorFrameLocal.IsVisible);
			return CheckForClosingEditors(editors);
		}

		public bool CheckForClosingAllEditors()
		{
			return CheckForClosingEditors(EditorFrames);
		}

		public bool CheckForClosingAllVisibleEditors()
		{
			IEnumerable<IEditorFrame> editors = EditorFrames.Where(editorFrameLocal => editorFrameLocal.IsVisible);
			return CheckForClosingEditors(editors);
		}

		/// <summary>
		/// Read once, with the flag set before reading, so a missing setting is not read again.
		/// Only the exact mode "DocumentCentered" gives true when the setting exists; without the
		/// setting the default true stays.
		/// </summary>
		internal bool IsDocumentCenteredSaveMode
		{
			get
			{
				if (!saveModeDetected && ConfigurationService != null)
				{
					saveModeDetected = true;
					DocumentSaveConfiguration saveConfiguration =
						ConfigurationService.ReadConfiguration("Syritia.Documents.DocumentSaveSettings") as DocumentSaveConfiguration;
					if (saveConfiguration != null)
					{
						isDocumentCenteredSaveMode = saveConfiguration.Mode == "DocumentCentered";
					}
				}
				return isDocumentCenteredSaveMode;
			}
		}

		/// <summary>
		/// Creates the three framework contexts and subscribes to their changes; the focused-window
		/// context is kept as a concrete Context.
		/// </summary>
		private void InitContexts()
		{
			currentEditorContext = GetContext("Syritia.UIFramework.CurrentEditor");
			focusedFrameworkWindowContext = GetContext("Syritia.UIFramework.FocusedFrameworkWindow") as Context;
			currentControlBarContext = GetContext("Syritia.UIFramework.CurrentControlBar");

			currentEditorContext.ValueChanged += currentEditorContext_ValueChanged;
			focusedFrameworkWindowContext.ValueChanged += focusedFrameworkWindowContext_ValueChanged;
			currentControlBarContext.ValueChanged += currentControlBarContext_ValueChanged;
		}

		/// <summary>
		/// Moves the StatusBarPanelsChanged subscription from the old editor to the new one, so
		/// only the current editor's panel changes update the layout. Both values are cast to
		/// EditorFrame, so this context may only hold EditorFrame instances or null.
		/// </summary>
		private void currentEditorContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
		{
			if (CurrentEditorFrameChanged != null)
			{
				CurrentEditorFrameChanged(this, EventArgs.Empty);
			}

			UpdateStatusBarLayout();

			if (e.OldValue != null)
			{
				EditorFrame oldEditorFrame = (EditorFrame)e.OldValue;
				oldEditorFrame.StatusBarPanelsChanged -= OnEditorStatusBarPanelsChanged;
			}

			if (e.NewValue != null)
			{
				EditorFrame newEditorFrame = (EditorFrame)e.NewValue;
				newEditorFrame.StatusBarPanelsChanged += OnEditorStatusBarPanelsChanged;
			}
		}

		/// <summary>
		/// Forces a command requery, because command availability depends on the focused window's
		/// context.
		/// </summary>
		private void focusedFrameworkWindowContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
		{
			if (FocusedFrameworkWindowChanged != null)
			{
				FocusedFrameworkWindowChanged(this, EventArgs.Empty);
			}
			System.Windows.Input.CommandManager.InvalidateRequerySuggested();
		}

		private void currentControlBarContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
		{
			if (CurrentControlBarFrameChanged != null)
			{
				CurrentControlBarFrameChanged(this, EventArgs.Empty);
			}
		}

		public string ApplicationIconUri
		{
			get { return configuration.ApplicationIcon; }
		}

		public string ApplicationName
		{
			get { return configuration.ApplicationName; }
		}

		internal ObservableCollection<MenuDataItem> MenuDataItems
		{
			get { return menuDataItems; }
		}

		internal ObservableCollection<StatusBarPanelViewModel> StatusBarDataItems
		{
			get
			{
				if (statusBarManager != null)
				{
					return statusBarManager.StatusBarPanelViewModels;
				}
				return null;
			}
		}

		internal ObservableCollection<EditorDataItem> EditorDataItems
		{
			get { return editorDataItems; }
		}

		internal IDictionary<string, ControlBarWindowsFormsHost> ControlBarWindowsFormHosts
		{
			get { return controlBarFormHosts; }
		}

		internal IDictionary<string, ControlBarDataItem> ControlBarDataItemByName
		{
			get { return controlBarDataItemByName; }
		}

		/// <summary>
		/// Returns null for a system name that has no registered control bar view.
		/// </summary>
		internal ControlBarDataItem GetControlBarDataItem(string systemName)
		{
			ControlBarDataItem dataItem = null;
			controlBarDataItemByName.TryGetValue(systemName, out dataItem);
			return dataItem;
		}

		public FrameworkElement EditorHost
		{
			get { return editorHost; }
			set { editorHost = value; }
		}

		public FrameworkElement WorkspaceHost
		{
			get { return workspaceHost; }
			set { workspaceHost = value; }
		}

		#region IUIFramework...
		/// <summary>
		/// The command manager is resolved without requiring it, and the merged configuration's
		/// top-level items become the root menu items.
		/// </summary>
		public void InitializeMenu()
		{
			MenuConfiguration menuConfig = CreateMergedMenuConfiguration();
			InitializeMenuDataItems(menuConfig.MenuItems, menuDataItems, GetService<ICommandManager>());
		}

		/// <summary>
		/// Returns null, with a null tag, for a command description that was never registered.
		/// </summary>
		public RoutedUICommand GetRoutedCommand(CommandInfo commandInfo, out object tag)
		{
			if (commandInfo == null)
			{
				throw new ArgumentNullException("commandInfo");
			}
			tag = null;
			if (commandInfoMapping.ContainsKey(commandInfo))
			{
				if (commandInfoTagMapping.ContainsKey(commandInfo))
				{
					tag = commandInfoTagMapping[commandInfo];
				}
				return commandInfoMapping[commandInfo] as RoutedUICommand;
			}
			return null;
		}

		/// <summary>
		/// The first registration creates the routed command and binds it on the main window. Later
		/// ones raise the reference count and overwrite the tag, null included. The gestures are
		/// rebuilt from DefaultShortcut on every call. For example, two registrations give a count
		/// of two, and one unregistration then keeps the binding.
		/// </summary>
		public RoutedUICommand RegisterRoutedCommand(CommandInfo commandInfo, object tag)
		{
			if (commandInfo == null)
			{
				throw new ArgumentNullException("commandInfo");
			}
			int referenceCount = 0;
			RoutedUICommand routedCommand = null;
			if (commandInfoReferenceCount.TryGetValue(commandInfo, out referenceCount))
			{
				commandInfoReferenceCount[commandInfo] = referenceCount + 1;
				routedCommand = commandInfoMapping[commandInfo] as RoutedUICommand;
				commandInfoTagMapping[commandInfo] = tag;
			}
			else
			{
				routedCommand = new RoutedUICommand();
				commandMapping.Add(routedCommand, commandInfo);
				commandInfoMapping.Add(commandInfo, routedCommand);
				commandInfoReferenceCount[commandInfo] = 1;

				if (tag != null && !commandInfoTagMapping.ContainsKey(commandInfo))
				{
					commandInfoTagMapping.Add(commandInfo, tag);
				}

				var commandBinding = new CommandBinding(routedCommand,
			                                        	RoutedCommandExecuted, RoutedCommandCanExecute);
				mainWindow.CommandBindings.Add(commandBinding);
				commandBindingMapping.Add(routedCommand, commandBinding);
			}
			routedCommand.InputGestures.Clear();
			if (!String.IsNullOrEmpty(commandInfo.DefaultShortcut))
			{
				try
				{
					KeyGesture keyGesture = ExtendedKeyGestureConverter.Convert(commandInfo.DefaultShortcut);
					if (keyGesture != null)
					{
						routedCommand.InputGestures.Add(keyGesture);
					}
				}
				catch (Exception ex)
				{
					Tracing.SyritiaUIFramework.TraceEvent(TraceEventType.Error, 0, ex.Message);
					// A shortcut string that cannot be converted is traced and the exception is
					// rethrown, which stops the caller, for example the loop in
					// CreateRoutedCommands.
					throw;
				}
			}

			return routedCommand;
		}

		/// <summary>
		/// Decrements the reference count and removes the binding and all map entries when it
		/// reaches zero. A routed command that is unknown here starts from zero, drops to minus one
		/// and takes the removal path, where removing keys that are not present has no effect.
		/// </summary>
		public void UnregisterRoutedCommand(RoutedCommand routedCommand)
		{
			if (routedCommand == null)
			{
				throw new ArgumentNullException("routedCommand");
			}
			int referenceCount = 0;
			CommandInfo commandInfo = null;

			if(commandMapping.TryGetValue(routedCommand, out commandInfo))
			{
				if(commandInfo != null)
				{
					commandInfoReferenceCount.TryGetValue(commandInfo, out referenceCount);
				}
			}

			referenceCount--;
			if (referenceCount <= 0)
			{
				CommandBinding commandBinding = null;
				if (commandBindingMapping.TryGetValue(routedCommand, out commandBinding))
				{
					if (commandBinding != null)
					{
						mainWindow.CommandBindings.Remove(commandBinding);
					}
					commandBindingMapping.Remove(routedCommand);
				}
				commandMapping.Remove(routedCommand);

				if (commandInfo != null)
				{
					commandInfoMapping.Remove(commandInfo);
					commandInfoTagMapping.Remove(commandInfo);
					commandInfoReferenceCount.Remove(commandInfo);
				}
			}
			else
			{
				if(commandInfo != null)
				{
					commandInfoReferenceCount[commandInfo] = referenceCount;
				}
			}
		}

		IEnumerable<IEditorFrame> IUIFramework.EditorFrames
		{
			get { return editorFrameCollection; }
		}

		/// <summary>
		/// The save prompt covers all given frames at once. The frames are then closed from a copy,
		/// and every frame is tried even after one fails to close; the result is true only if all
		/// of them closed.
		/// </summary>
		public bool CloseEditorFrames(IEnumerable<IEditorFrame> editorFrames)
		{
			if (editorFrames == null)
			{
				throw new ArgumentNullException("editorFrames");
			}

			if(!CheckForClosingEditors(editorFrames))
			{
				return false;
			}

			bool result = true;

			foreach (var editorFrame in editorFrames.ToList())
			{
				result &= editorFrame.CloseWithoutCheck();
			}

			return result;
		}

		public IDictionary<string, IControlBarFrame> ControlBarFrames
		{
			get
			{
				return controlBars;
			}
		}

		public ICollection<StatusBarPanelDescription> StatusBarPanels
		{
			get { return statusBarPanels; }
		}

		/// <summary>
		/// When the description names none of the three factories, the names are taken from the
		/// editor configuration whose system name matches without regard to case. A model is
		/// optional, but a view is required: a missing view factory name, a component that is not a
		/// view factory, or a null view throws.
		/// </summary>
		public IEditorFrame CreateEditorFrame(EditorFrameDescription editorFrameDescription)
		{
			if (editorFrameDescription == null)
			{
				throw new ArgumentNullException("editorFrameDescription");
			}

			object view = null;
			object model = null;

			IModelFactory modelFactory = null;
			IViewFactory viewFactory = null;

			string modelFactoryName = editorFrameDescription.ModelFactory;
			string modelKey = editorFrameDescription.ModelKey;
			string viewFactoryName = editorFrameDescription.ViewFactory;
			string viewKey = editorFrameDescription.ViewKey;
			string editorFactoryName = editorFrameDescription.EditorFactory;

			if (String.IsNullOrEmpty(editorFrameDescription.ModelFactory) &&
				String.IsNullOrEmpty(editorFrameDescription.ViewFactory) &&
				String.IsNullOrEmpty(editorFrameDescription.EditorFactory))
			{
				// we must get the editor configuration to get the
				// previously saved factory names
				EditorConfiguration editorConfig = EditorConfigurations.FirstOrDefault(
					conf => String.Equals(conf.SystemName, editorFrameDescription.EditorSystemName,
										  StringComparison.OrdinalIgnoreCase)
					);

				if (editorConfig != null)
				{
					modelFactoryName = editorConfig.ModelFactory;
					modelKey = editorConfig.ModelKey;
					viewFactoryName = editorConfig.ViewFactory;
					viewKey = editorConfig.ViewKey;
					editorFactoryName = editorConfig.EditorFactory;
				}
			}

			if (!String.IsNullOrEmpty(modelFactoryName))
			{
				// create model using specified factory
				modelFactory = ComponentFramework.GetComponent(modelFactoryName) as IModelFactory;

				if (modelFactory != null)
				{
					model = modelFactory.CreateModel(modelKey);
				}
			}

			if (!String.IsNullOrEmpty(viewFactoryName))
			{
				// create view using specified factory
				viewFactory = ComponentFramework.GetComponent(viewFactoryName) as IViewFactory;

				if (viewFactory != null)
				{
					view = viewFactory.CreateView(viewKey, model);
					if (view == null)
					{
						throw new GeneralSyritiaException("The editor view factory returned null for key: " + editorFrameDescription.ViewKey);
					}
				}
				else
				{
					throw new GeneralSyritiaException("The component is not a view factory: " + editorFrameDescription.ViewFactory);
				}
			}
			else
			{
				throw new GeneralSyritiaException("No view factory defined for the editor: " + editorFrameDescription.EditorSystemName);
			}

			// After the frame is built, an optional editor factory finishes it, then
			// PostInitialize runs and the configured initializers run last.
			var editorFrame = new EditorFrame(editorFrameDescription.EditorSystemName, viewFactory, view, modelFactory, model,
													editorFrameDescription.Document, this);

			if (!String.IsNullOrEmpty(editorFactoryName))
			{
				IEditorFactory ef = ComponentFramework.GetComponent(editorFactoryName) as IEditorFactory;
				if(ef != null)
				{
					// Umwandlung in IEditorFrame bleibt f¸r old-Styled Editoren, die als EditorFrame im EditorFactory
					// erzeugt werden.
					ef.FinalizeEditorCreation(editorFrame, view, model, editorFrameDescription.Document);
				}
			}
			editorFrame.PostInitialize();
			InitializeEditor(editorFrame);

			return editorFrame;
		}

		/// <summary>
		/// Frames that are not EditorFrame instances are ignored entirely. The frame is registered
		/// and gets a view model item before it is activated.
		/// </summary>
		public void AttachEditorFrame(IEditorFrame editorFrame)
		{
			var editorFrameLocal = editorFrame as EditorFrame;

			if (editorFrameLocal != null)
			{
				editorFrameCollection.Add(editorFrameLocal);
				
				EditorDataItem edi = editorFrameLocal.CreateViewModelDataItem();
				EditorDataItems.Add(edi);

				// When the frame closes, the current editor is checked again once the dispatcher
				// gets to it, so it is no longer current after it has gone.
				editorFrameLocal.Closed += (sender, e) => Dispatcher.CurrentDispatcher.BeginInvoke(
									new Action(() =>
									{
										IEditorFrame oldEditorFrame = CurrentEditorFrame;
										VerifyCurrentEditorFrame();
										if (!ReferenceEquals(oldEditorFrame, CurrentEditorFrame))
										{
											Tracing.SyritiaUIFramework.TraceInformation("Current Editor Frame >>> null");
										}
									}));
				editorFrame.Activate();
			}
		}

		public IDocument2 OpenDocument(string documentType, object data, bool writeAccess)
		{
			return DocumentHandler.OpenDocument(documentType, data, writeAccess);
		}

		public IDocument2 OpenDocument(string documentType, Uri uri, bool writeAccess)
		{
			return DocumentHandler.OpenDocument(documentType, uri, writeAccess);
		}

		public event EventHandler CurrentEditorFrameChanged;

		public event EventHandler FocusedFrameworkWindowChanged;

		public event EventHandler CurrentControlBarFrameChanged;

		/// <summary>
		/// A null name throws. Requesting the same name twice gives the same Context instance.
		/// </summary>
		public IContext GetContext(string contextName)
		{
			if (contextName == null)
				throw new ArgumentNullException("contextName");

			if (!contexts.ContainsKey(contextName))
			{
				Tracing.SyritiaUIFramework.TraceInformation("New Context created: " + contextName);
				var context = new Context(contextName);
				contexts[contextName] = context;
				return context;
			}
			return contexts[contextName];
		}

		public IEditorFrame CurrentEditorFrame
		{
			get { return currentEditorContext.Value as IEditorFrame; }
			// The value is assigned only when the reference changes, so setting the same frame
			// again does not raise the context's change handlers.
			private set
			{
				if (!ReferenceEquals(currentEditorContext.Value, value))
				{
					currentEditorContext.Value = value;
				}
			}
		}

		public IControlBarFrame CurrentControlBarFrame
		{
			get { return (IControlBarFrame) currentControlBarContext.Value; }
			private set { currentControlBarContext.Value = value; }
		}

		public IFrameworkWindow FocusedFrameworkWindow
		{
			get { return (IFrameworkWindow) focusedFrameworkWindowContext.Value; }
			set { focusedFrameworkWindowContext.Value = value; }
		}

		/// <summary>
		/// Reads and writes go to the message panel's view model; without it, reading gives an
		/// empty string and writing is ignored.
		/// </summary>
		public String StatusText
		{
			get
			{
				if (statusBarManager != null && StatusBarMessageViewModel != null)
				{
					return StatusBarMessageViewModel.Text;
				}
				return String.Empty;
			}
			set
			{
				if (statusBarManager != null && StatusBarMessageViewModel != null)
				{
					StatusBarMessageViewModel.Text = value;
				}
			}
		}

		/// <summary>
		/// Tries the configured resolvers in order, and the first valid one with a matching scheme
		/// whose CanJump returns true handles the jump. Uri.Scheme is lower case, so a ProtocolType
		/// containing capitals never matches. An invalid entry throws as soon as it is reached.
		/// </summary>
		public void Jump(Uri destinationUri, object tag)
		{
			if (destinationUri == null)
			{
				throw new ArgumentNullException("destinationUri");
			}
			bool jumpSuccessful = false;

			var jumpResolvers =
				(JumpResolverConfiguration[])
				ConfigurationService.ReadConfiguration("Syritia.UIFramework.JumpResolver");

			if (jumpResolvers != null && jumpResolvers.Length > 0)
			{
				foreach (JumpResolverConfiguration jumpResolver in jumpResolvers)
				{
					jumpResolver.Validate();
					if (jumpResolver.IsValid)
					{
						if (jumpResolver.ProtocolType == destinationUri.Scheme)
						{
							IJumpResolver comp =
								(IJumpResolver) ComponentFramework.GetComponent(jumpResolver.ComponentName);
							if (comp.CanJump(destinationUri))
							{
								comp.JumpTo(destinationUri, tag);
								jumpSuccessful = true;
								break;
							}
						}
					}
					else
					{
						throw new GeneralSyritiaException(jumpResolver.ErrorMessage);
					}
				}
			}

			if(!jumpSuccessful)
			{
				// If nothing handled the jump, it throws, except for these two schemes, for which
				// the call ends without a jump or an error.
				if(!destinationUri.Scheme.Equals("ademsghelp") && !destinationUri.Scheme.Equals("adehelp"))
				{
					throw new SyritiaJumpTargetNotFoundException("No suitable JumpResolver found for ProtocolType: '" + destinationUri.Scheme + "'");
				}
			}
		}

		public event EventHandler Loaded;

		public object UIParent
		{
			get { return mainWindow; }
		}

		/// <summary>
		/// PropertyChanged is raised only when the value actually changes; SolutionModified below
		/// follows the same rule.
		/// </summary>
		public string SolutionName
		{
			get { return solutionName; }
			set
			{
				bool changed = false;
				if(solutionName != value)
				{
					solutionName = value;
					changed = true;
				}
				if(changed && PropertyChanged != null)
				{
					PropertyChangedEventArgs args = new PropertyChangedEventArgs("SolutionName");
					PropertyChanged(this, args);
				}
			}
		}

		public bool SolutionModified
		{
			get { return solutionModified; }
			set
			{
				bool changed = false;
				if (solutionModified != value)
				{
					solutionModified = value;
					changed = true;
				}
				if (changed && PropertyChanged != null)
				{
					PropertyChangedEventArgs args = new PropertyChangedEventArgs("SolutionModified");
					PropertyChanged(this, args);
				}
			}
		}

		/// <summary>
		/// Returns a disposable wait cursor; the cursor is tied to the lifetime of the returned
		/// object.
		/// </summary>
		public IDisposable DisplayWaitCursor()
		{
			return new WaitCursor(this);
		}

		/// <summary>
		/// Closes the hidden form, then reads the window's non-public closing flag by reflection,
		/// so Close is called only when the window is not already closing.
		/// </summary>
		void IUIFramework.CloseApplication()
		{
			MainForm.Close();
			if (mainWindow != null)
			{
				FieldInfo fi = typeof(System.Windows.Window).GetField("_isClosing", BindingFlags.NonPublic | BindingFlags.Instance);
				bool isClosing = (bool)fi.GetValue(mainWindow);
				if(!isClosing)
				{
					mainWindow.Close();
				}
			}
		}

		public event CancelEventHandler ApplicationClosing;

		/// <summary>
		/// Raised from the window's Closing event; a handler can set Cancel to stop the application
		/// from closing.
		/// </summary>
		internal void OnApplicationClosing(CancelEventArgs e)
		{
			if (ApplicationClosing != null)
			{
				ApplicationClosing(this, e);
			}
		}

		string IUIFramework.ApplicationName
		{
			get { return configuration.ApplicationName; }
		}

		/// <summary>
		/// The hidden Windows Forms form, or null when the framework was created without a WPF
		/// application.
		/// </summary>
		public Form MainForm
		{
			get
			{
				if (formHost != null)
				{
					return formHost.Child;
				}
				return null;
			}
		}

		public IEnumerable<IEditorFrame> EditorFrames
		{
			get { return editorFrameCollection.OfType<IEditorFrame>(); }
		}

		/// <summary>
		/// Handles only "syritia-command" links: the URI host is taken as the command name and the
		/// command is run with no arguments. Lookup failures become jump-target-not-found
		/// exceptions, and other schemes are ignored.
		/// </summary>
		public void JumpTo(Uri destination, object tag)
		{
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}
			if (destination.Scheme == "syritia-command")
			{
				ICommandManager cm = GetService<ICommandManager>();
				if (cm != null)
				{
					CommandInfo commandInfo = null;
					try
					{
						commandInfo = cm.GetCommandInfo(destination.Host);
						commandInfo.Execute(null, null);
					}
					catch(SyritiaCommandNotInstalledException cmdNotInstalled)
					{
						throw new SyritiaJumpTargetNotFoundException("Jump target '" + destination.ToString() + "' not found.", cmdNotInstalled);
					}
					catch (ArgumentNullException)
					{
						throw new SyritiaJumpTargetNotFoundException("Jump target '" + destination.ToString() + "' not found. Command is not globally available.");
					}
				}
			}
		}

		/// <summary>
		/// Only "syritia-command" links can be handled, and only when the command manager knows the
		/// command named by the host.
		/// </summary>
		public bool CanJump(Uri destination)
		{
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}

			if (destination.Scheme == "syritia-command")
			{
				ICommandManager cm = GetService<ICommandManager>(true);
				return cm.Contains(destination.Host);
			}
			return false;
		}

		#endregion

		#region INotifyPropertyChanged...

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion INotifyPropertyChanged...

		#region ISynchronizeInvoke...

		/// <summary>
		/// Without a main window dispatcher, the delegate runs as a task on the thread pool;
		/// otherwise it is posted at Send priority and wrapped, so that EndInvoke can tell the two
		/// kinds of result apart.
		/// </summary>
		IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
		{
			if (mainWindow == null || mainWindow.Dispatcher == null)
			{
				var task = new Task<object>(() => method.DynamicInvoke(args));
				task.Start();
				return task;
			}

			DispatcherOperation operation = mainWindow.Dispatcher.BeginInvoke(method, DispatcherPriority.Send, args);
			return new DispatcherAsyncResultAdapter(operation);
		}

		/// <summary>
		/// A task result is waited for directly; a dispatcher result goes through the polling loop
		/// described below. Any other IAsyncResult raises InvalidCastException.
		/// </summary>
		object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
		{
			var task = result as Task<object>;
			if (task != null)
			{
				task.Wait();
				return task.Result;
			}


			var adapter = result as DispatcherAsyncResultAdapter;
			if (adapter == null)
			{
				throw new InvalidCastException();
			}
			// The wait loop ends on Completed or Aborted only. It polls every 50 ms instead of
			// blocking on the operation. A call made from the UI thread itself first waits on the
			// operation, which keeps the dispatcher running until the operation is done.
			if (adapter.Operation.Dispatcher.CheckAccess())
			{
				adapter.Operation.Wait();
			}
			while (adapter.Operation.Status != DispatcherOperationStatus.Completed &&
				adapter.Operation.Status != DispatcherOperationStatus.Aborted)
			{
				Thread.Sleep(50);
			}
			return adapter.Operation.Result;
		}

		/// <summary>
		/// Runs synchronously, on the dispatcher thread at Send priority when there is a main
		/// window, and otherwise on the calling thread.
		/// </summary>
		object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
		{
			if (mainWindow == null || mainWindow.Dispatcher == null)
			{
				return method.DynamicInvoke(args);
			}
			return mainWindow.Dispatcher.Invoke(method, DispatcherPriority.Send, args);
		}

		/// <summary>
		/// False whenever there is no main window, which matches Invoke running the delegate
		/// directly in that case.
		/// </summary>
		bool ISynchronizeInvoke.InvokeRequired
		{
			get
			{
				if (mainWindow == null)
					return false;

				return mainWindow.Dispatcher.Thread != Thread.CurrentThread;
			}
		}

		#endregion ISynchronizeInvoke...

		#region IMessageBox...

		/// <summary>
		/// Every overload delegates down to the six-parameter Show, which passes None where no
		/// default result is given.
		/// </summary>
		public SyritiaMessageBoxResult Show(String message)
		{
			return Show(message, null);
		}

		public SyritiaMessageBoxResult Show(String message, String caption)
		{
			return Show(message, caption, SyritiaMessageBoxButton.Ok);
		}

		public SyritiaMessageBoxResult Show(String message, String caption, SyritiaMessageBoxButton button)
		{
			return Show(message, caption, button, SyritiaMessageBoxIcon.None);
		}

		public SyritiaMessageBoxResult Show(String message, String caption, SyritiaMessageBoxButton button,
										SyritiaMessageBoxIcon icon)
		{
			return Show(null, message, caption, button, icon, SyritiaMessageBoxResult.None);
		}

		public SyritiaMessageBoxResult Show(Object owner, String message, String caption, SyritiaMessageBoxButton button,
										SyritiaMessageBoxIcon icon)
		{
			return Show(owner, message, caption, button, icon, SyritiaMessageBoxResult.None);
		}

		public SyritiaMessageBoxResult Show(String message, String caption, SyritiaMessageBoxButton button,
										SyritiaMessageBoxIcon icon, SyritiaMessageBoxResult defaultResult)
		{
			return Show(null, message, caption, button, icon, defaultResult);
		}

		/// <summary>
		/// Converts the framework's button, icon and default result values to WPF values, shows the
		/// dialog, and converts the answer back. Information maps to Asterisk and Stop to Hand; an
		/// unmapped button becomes OK, and any answer other than the four mapped ones becomes None.
		/// </summary>
		public SyritiaMessageBoxResult Show(Object owner, String message, String caption, SyritiaMessageBoxButton button,
										SyritiaMessageBoxIcon icon, SyritiaMessageBoxResult defaultResult)
		{
			MessageBoxButton wpfButton = MessageBoxButton.OK;

			switch (button)
			{
				case SyritiaMessageBoxButton.OkCancel:
					wpfButton = MessageBoxButton.OKCancel;
					break;
				case SyritiaMessageBoxButton.YesNoCancel:
					wpfButton = MessageBoxButton.YesNoCancel;
					break;
				case SyritiaMessageBoxButton.YesNo:
					wpfButton = MessageBoxButton.YesNo;
					break;
			}

			MessageBoxImage wpfIcon = MessageBoxImage.None;

			switch (icon)
			{
				case SyritiaMessageBoxIcon.Asterisk:
					wpfIcon = MessageBoxImage.Asterisk;
					break;
				case SyritiaMessageBoxIcon.Error:
					wpfIcon = MessageBoxImage.Error;
					break;
				case SyritiaMessageBoxIcon.Exclamation:
					wpfIcon = MessageBoxImage.Exclamation;
					break;
				case SyritiaMessageBoxIcon.Hand:
					wpfIcon = MessageBoxImage.Hand;
					break;
				case SyritiaMessageBoxIcon.Information:
					wpfIcon = MessageBoxImage.Asterisk;
					break;
				case SyritiaMessageBoxIcon.Question:
					wpfIcon = MessageBoxImage.Question;
					break;
				case SyritiaMessageBoxIcon.Stop:
					wpfIcon = MessageBoxImage.Hand;
					break;
				case SyritiaMessageBoxIcon.Warning:
					wpfIcon = MessageBoxImage.Warning;
					break;
			}

			MessageBoxResult wpfResult = MessageBoxResult.None;

			switch (defaultResult)
			{
				case SyritiaMessageBoxResult.Cancel:
					wpfResult = MessageBoxResult.Cancel;
					break;
				case SyritiaMessageBoxResult.OK:
					wpfResult = MessageBoxResult.OK;
					break;
				case SyritiaMessageBoxResult.Yes:
					wpfResult = MessageBoxResult.Yes;
					break;
				case SyritiaMessageBoxResult.No:
					wpfResult = MessageBoxResult.No;
					break;
			}

			SyritiaMessageBoxResult result = SyritiaMessageBoxResult.None;

			// Sets the application name as the default caption before each dialog, so a null
			// caption shows the application name.
			Syritia.WpfCommon.MessageBox.DefaultCaption = ApplicationName;

			MessageBoxResult wpfMsbResult;
			if (owner != null)
			{
				// An owner that is not a Window is passed on as null.
				wpfMsbResult = Syritia.WpfCommon.MessageBox.Show(owner as Window, message, caption, wpfButton, wpfIcon, wpfResult);
			} else
			{
				wpfMsbResult = Syritia.WpfCommon.MessageBox.Show(message, caption, wpfButton, wpfIcon, wpfResult);
			}

			switch (wpfMsbResult)
			{
				case MessageBoxResult.Cancel:
					result = SyritiaMessageBoxResult.Cancel;
					break;
				case MessageBoxResult.OK:
					result = SyritiaMessageBoxResult.OK;
					break;
				case MessageBoxResult.Yes:
					result = SyritiaMessageBoxResult.Yes;
					break;
				case MessageBoxResult.No:
					result = SyritiaMessageBoxResult.No;
					break;
			}

			return result;
		}

		#endregion IMessageBox...

		public IContextMenu CreateContextMenu()
		{
			return new WpfContextMenu(this);
		}

		/// <summary>
		/// Set from outside this class; until that happens they are null, and every status bar
		/// update above checks them first.
		/// </summary>
		internal StatusBarProgressViewModel StatusBarProgressViewModel { get; set; }
		internal StatusBarCancelViewModel StatusBarCancelViewModel { get; set; }
		internal StatusBarTextViewModel StatusBarMessageViewModel { get; set; }

		#region IModelFactory...
		/// <summary>
		/// Supplies the two built-in status bar panel models. Any other key gives null, which
		/// LoadStatusBarPanelsFromConfiguration skips.
		/// </summary>
		public object CreateModel(string key)
		{
			StatusBarPanelDescription model = null;
			switch (key)
			{
				case "SyritiaProgressStatusBarPanelModel":
					model = new StatusBarPanelDescription { StatusBarPanelType = StatusBarPanelType.Progress };
					break;
				case "SyritiaMessageStatusBarPanelModel":
					model = new StatusBarPanelDescription { StatusBarPanelType = StatusBarPanelType.Text };
					break;
			}
			return model;
		}

		/// <summary>
		/// The models created above hold nothing that needs releasing, so nothing is done here.
		/// </summary>
		public void DestroyModel(object model)
		{
		}
		#endregion
	}
}
