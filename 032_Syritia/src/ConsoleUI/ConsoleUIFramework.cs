/*
 * Runs the UI framework with no visible main window, using one static hidden form as the main
 * window. GetMainForm must create that form before the component framework raises
 * StartupCompleting. Initialize registers the progress and ISynchronizeInvoke services and
 * subscribes to that event. OnStartupCompleting then hooks the form's Closing, Closed and Shown
 * events, sets its title and builds the configured control bars. Closing the form asks the
 * component framework whether it may terminate. Once closed, the form terminates the framework and
 * unhooks the handlers. Editors are placed in forms that are never shown, and editor-closing
 * checks always allow closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

using Syritia.ConsoleUI;
using Syritia.Documents;
using Syritia.Internal.StandardUI;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Syritia.Components.Design;
using Syritia.Components;
using Syritia.StandardUI;
using Syritia.Properties;
using static Syritia.Internal.StandardUI.Tracing;

using WFControl = System.Windows.Forms.Control;
using WFPoint = System.Drawing.Point;
using WFRectangle = System.Drawing.Rectangle;
using WFSize = System.Drawing.Size;
using WPFKeyboard = global::System.Windows.Input.Keyboard;
using DockStyle = System.Windows.Forms.DockStyle;
using Form = System.Windows.Forms.Form;

namespace Syritia.ConsoleUI
{
	[SyritiaComponentService( typeof(IUIFramework2) )]
	[SyritiaComponentService( typeof(ISyritiaCommandManager) )]
	[SyritiaComponentService( typeof(IWorkspaceManagement) )]
    [SyritiaComponentService(typeof(ISyritiaContextMenuManager2))]
	[SyritiaComponentConfiguration("Syritia.StandardUI.ControlBars", typeof(StandardUIControlBarConfiguration))]
	[SyritiaComponentConfiguration("Syritia.StandardUI.Layout", typeof(LayoutConfiguration))]
	[SyritiaComponentConfiguration("Syritia.StandardUI.Switches", typeof(SwitchConfiguration))]
	public sealed class ConsoleUIFramework : Framework, IUIFramework2
	{
		#region Dummy mainform
		/// <summary>
		/// Static, so every instance shares one form. GetMainForm creates it; it parents the
		/// control bars, serves as the ISynchronizeInvoke service and is the target of
		/// IUIFramework2.Close.
		/// </summary>
		private static System.Windows.Forms.Form dummyMainForm;
		
		/// <summary>
		/// Areas are built in the order Top, Left, Bottom, Fill, Right. Within one area, bars
		/// follow their order in ControlBarConfiguration.
		/// </summary>
		internal void InitControlBars()
		{
			CreateControlBarForArea(System.Windows.Forms.DockStyle.Top);
			CreateControlBarForArea(System.Windows.Forms.DockStyle.Left);
			CreateControlBarForArea(System.Windows.Forms.DockStyle.Bottom);
			CreateControlBarForArea(System.Windows.Forms.DockStyle.Fill);
			CreateControlBarForArea(System.Windows.Forms.DockStyle.Right);
		}
		
		/// <summary>
		/// Selects entries by DefaultDockStyle and skips those with an empty ClassName. Failures to
		/// resolve or build one bar are reported, and the loop moves on to the next entry.
		/// </summary>
		private void CreateControlBarForArea(System.Windows.Forms.DockStyle dockStyle)
		{
			foreach (StandardUIControlBarConfiguration controlBarConf in ControlBarConfiguration)
			{
				if (controlBarConf.DefaultDockStyle == dockStyle && controlBarConf.ClassName.Length != 0)
				{
					SyritiaStandardUI.TraceEvent(TraceEventType.Information, 0,
						"Creating control bar '{0}'", controlBarConf.ClassName);
					
					try
					{
						// instantiate control bar type
						Type type = Type.GetType(controlBarConf.ClassName);
						// A type name that does not resolve gives null here, and the entry is
						// skipped without any report.
						if (type != null)
						{
							// Needs a public parameterless constructor. A missing one raises
							// MissingMethodException, which the MemberAccessException handler
							// catches; an exception from inside the constructor arrives wrapped in
							// TargetInvocationException.
							object typeInstance = Activator.CreateInstance(type);
							
							ConsoleControlBar controlBar;
							
							WFControl child = typeInstance as WFControl;
							// WPF content is wrapped in a white, fill-docked host, so WPF and
							// Windows Forms bars both end up as Windows Forms controls.
							if (child == null && typeInstance is UIElement) {
								child = new SyritiaControlBarElementHost() {
									Child = (System.Windows.UIElement) typeInstance,
									BackColor = System.Drawing.Color.White, Dock = DockStyle.Fill
								};
							}
							// An instance that is neither a Windows Forms control nor a UIElement
							// is dropped without a report.
							if (child == null) continue;
							
							child.Name = controlBarConf.SystemName;
							// The bar gets the area currently being built, not the entry's
							// DockStyle.
							controlBar = new ConsoleControlBar(dummyMainForm, this, controlBarConf.SystemName, child, dockStyle);
							ControlBarFrames.Add(controlBarConf.SystemName, controlBar);
							controlBar.EndInit();
							
							// Only fixed-layout bars are placed on the hidden form. They dock by
							// DockStyle, which may differ from the DefaultDockStyle used to pick
							// the area.
							if (controlBarConf.FixedLayout)
							{
								child.Dock = controlBarConf.DockStyle;
								dummyMainForm.Controls.Add(child);
							}
						}
					}
					catch (System.ArgumentNullException ex)
					{
						// Every handler reports the same formatted message with the class name and
						// continues. ArgumentNullException must come before ArgumentException, and
						// MethodAccessException before MemberAccessException, because each derives
						// from the one after it.
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (System.ArgumentException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (System.NotSupportedException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (System.Reflection.TargetInvocationException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (System.MethodAccessException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (System.MemberAccessException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (System.Runtime.InteropServices.InvalidComObjectException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (System.Runtime.InteropServices.COMException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
					catch (TypeLoadException ex)
					{
						base.ComponentFramework.ReportUnexpectedException(
							ex, string.Format(CultureInfo.CurrentCulture,
								Resources.ErrorWithControlBar, controlBarConf.ClassName));
						continue;
					}
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Raised only through OnApplicationClosing; a handler can cancel by setting Cancel.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler ApplicationClosing;
		
		readonly SyritiaStatusBarPanelCollection statusBarPanels;
		private StandardUIControlBarConfiguration[] controlBarConfiguration;

		/// <summary>
		/// Initializes a new instance of the ConsoleUIFramework class.
		/// </summary>
		public ConsoleUIFramework()
		{
			// SessionEnded is a static event and holds a reference to this instance until
			// Dispose(true) unsubscribes.
			statusBarPanels = new StandardStatusBarPanelCollection(this);
			Microsoft.Win32.SystemEvents.SessionEnded += new Microsoft.Win32.SessionEndedEventHandler(SystemEvents_SessionEnded);
		}
		#region IUIFramework2  Members

		/// <summary>
		/// These explicit interface events, down to SelectedObjectChanged, forward subscriptions to
		/// the framework's own events.
		/// </summary>
		event EventHandler IUIFramework2.CurrentControlBarChanged
		{
			add    { CurrentControlBarChanged += value;    }
			remove { CurrentControlBarChanged -= value; }
		}

		event EventHandler IUIFramework2.CurrentEditorChanged
		{
			add    { CurrentEditorChanged += value;    }
			remove { CurrentEditorChanged -= value; }
		}

		event EventHandler IUIFramework2.FocusedFrameworkWindowChanged
		{
			add    { FocusedFrameworkWindowChanged += value;    }
			remove { FocusedFrameworkWindowChanged -= value; }
		}

		event EventHandler IUIFramework2.Loaded
		{
			add    { Loaded += value;    }
			remove { Loaded -= value; }
		}

		event EventHandler IUIFramework2.SelectedObjectChanged
		{
			add    { SelectedObjectChanged += value;    }
			remove { SelectedObjectChanged -= value; }
		}
		void IUIFramework2.Close()
		{
			// BeginInvoke posts the close to the hidden form's message loop, so this returns at
			// once and the close runs on the form's thread. The form must already exist and have a
			// window handle.
			dummyMainForm.BeginInvoke(new InvokeDelegate(dummyMainForm.Close));
		}
		
		/// <summary>
		/// Raised from OnMainFormShown.
		/// </summary>
		private event EventHandler Loaded;
		
		IEnumerable<IEditorFrame2> IUIFramework2.Editors
		{
			get
			{
				// Returns a copy, so later changes to Editors do not affect callers. Each element
				// is cast to IEditorFrame2, which ConsoleEditor implements.
				List<IEditorFrame2> result = new List<IEditorFrame2>(this.Editors.Count);
				foreach (IEditorFrame2 frame in this.Editors)
				{
					result.Add(frame);
				}
				return result;
			}
		}

		IDocument2 IUIFramework2.OpenDocument(string documentType, object data, bool writeAccess)
		{
			return this.DocumentHandler.OpenDocument(documentType, data, writeAccess);
		}

		IDocument2 IUIFramework2.OpenDocument(string documentType, Uri uri, bool writeAccess)
		{
			return this.DocumentHandler.OpenDocument(documentType, uri, writeAccess);
		}

		IDictionary<string, IControlBarFrame2> IUIFramework2.ControlBarFrameDictionary
		{
			get
			{
				// Builds a new wrapper over ControlBarFrames on each access.
				return new StandardControlBarFrameDictionary(ControlBarFrames);
			}
		}

		ISyritiaStatusBarPanelCollection2 IUIFramework2.StatusBarPanels
		{
			get
			{
				return (ISyritiaStatusBarPanelCollection2)StatusBarPanels;
			}
		}

		/// <summary>
		/// A Windows Forms control is used as is, and a WPF FrameworkElement is wrapped in a white,
		/// fill-docked ElementHost. Anything else is passed on as null.
		/// </summary>
		IEditorFrame2 IUIFramework2.OpenEditorWindow(string documentType, object editorControl)
		{
			WFControl ctrl = null;
			WFControl wfControl = editorControl as WFControl;
			if (wfControl != null) ctrl = wfControl;
			else {
				FrameworkElement fElement = editorControl as FrameworkElement;
				if (fElement != null) {
					ctrl = new System.Windows.Forms.Integration.ElementHost(){
						Child = fElement, BackColor = System.Drawing.Color.White,
						Dock = DockStyle.Fill
					};
				}
			}
			return (IEditorFrame2) OpenEditorWindow(documentType, ctrl);
		}

		IEditorFrame2 IUIFramework2.OpenEditor(string documentType, IDocument2 document)
		{
			return (IEditorFrame2) OpenEditor(documentType, (IDocument) document);
		}

		IEditorFrame2 IUIFramework2.OpenEditor(string documentType)
		{
			return (IEditorFrame2) OpenEditor(documentType);
		}

		IEditorFrame2 IUIFramework2.OpenEditor(string documentType, Uri uri, bool writeAccess)
		{
			if (documentType == null)
				throw new ArgumentNullException("documentType");
			// A null value was already rejected above, so only an empty string reaches this check.
			if (String.IsNullOrEmpty(documentType))
				throw new ArgumentOutOfRangeException("documentType", documentType);
			
			if (uri == null)
				throw new ArgumentNullException("uri");
			
			// The document is opened before any editor. If it fails, the method returns null and
			// no editor is created.
			IDocument2 document = ((IUIFramework2)this).OpenDocument(documentType, uri, writeAccess);
			if (document == null) return null;
			
			IEditorFrame2 frame = ((IUIFramework2)this).OpenEditor(documentType, document);
			if (frame != null)
				frame.Document = document;
			
			return frame;
		}

		IEditorFrame2 IUIFramework2.OpenEditor(Uri uri, bool writeAccess)
		{
			if (uri == null)
				throw new ArgumentNullException("uri");
			
			// The document type comes from the file extension. For example, a local path ending in
			// Plan.XML gives ".xml", leading dot included. A path with no extension gives an empty
			// string, which the overload rejects with ArgumentOutOfRangeException.
			string systemName = Path.GetExtension(uri.LocalPath);
			systemName = systemName.ToLower(CultureInfo.InvariantCulture);
			
			return ((IUIFramework2)this).OpenEditor(systemName, uri, writeAccess);
		}

		/// <summary>
		/// Reports success without closing any of the given editors.
		/// </summary>
		bool IUIFramework2.CloseEditors(IEnumerable<IEditorFrame2> editors)
		{
			return true;
		}

		IContext IUIFramework2.GetContext(string contextName)
		{
			return this.GetContext(contextName);
		}

		IEditorFrame2 IUIFramework2.CurrentEditor
		{
			get { return (IEditorFrame2)this.CurrentEditor; }
		}

		IControlBarFrame2 IUIFramework2.CurrentControlBar
		{
			get { return (IControlBarFrame2)this.CurrentControlBar; }
		}

		IFrameworkWindow2 IUIFramework2.FocusedFrameworkWindow
		{
			get { return this.FocusedFrameworkWindow; }
		}

		object IUIFramework2.SelectedObject
		{
			get { return this.SelectedObject; }
			set { this.SelectedObject = value; }
		}

		string IUIFramework2.StatusText
		{
			get { return this.StatusText; }
			set { this.StatusText = value; }
		}

		void IUIFramework2.Jump(Uri destinationUri, object tag)
		{
			this.Jump(destinationUri, tag);
		}

		object IUIFramework2.UIParent
		{
			get { return MainForm; }
		}

		#endregion
		
		public string SolutionName { get; set; }
		public bool SolutionModified { get; set; }
		
		/// <summary>
		/// The caller disposes the returned object to end the wait cursor.
		/// </summary>
		public System.IDisposable DisplayWaitCursor()
		{
			return new SyritiaWaitCursor();
		}

		/// <summary>
		/// Always an empty list, new on each access.
		/// </summary>
		public override System.Collections.IEnumerable Commands
		{
			get
			{
				return new ArrayList();
			}
		}

		public SyritiaStatusBarPanelCollection StatusBarPanels {
			get {
				return this.statusBarPanels;
			}
		}

		/// <summary>
		/// Must run after GetMainForm, because the hidden form is handed to InitializeMainForm and
		/// registered as a service. progressSink is a field initializer, so it is already set here.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			InitializeMainForm(dummyMainForm);

			// OnStartupCompleting() will be called after all SyritiaComponents were initialized
			base.ComponentFramework.StartupCompleting += new EventHandler(OnStartupCompleting);

			IServiceContainer container = (IServiceContainer) this.GetService(typeof(IServiceContainer));
			// Without a service container neither service is registered, and no error is raised.
			if (container != null)
			{
				container.AddService(typeof(IProgress), progressSink);
				container.AddService(typeof(System.ComponentModel.ISynchronizeInvoke), dummyMainForm);
			}
		}

		internal void OnApplicationClosing(CancelEventArgs e)
		{
			if (ApplicationClosing != null)
				ApplicationClosing(this, e);
		}
		                         
		/// <summary>
		/// Unhooks with new delegate instances. Removal still works because delegates compare equal
		/// when their target and method match.
		/// </summary>
		private void OnMainFormClosed(object sender, EventArgs e)
		{
			base.ComponentFramework.Terminate();
			
			dummyMainForm.Closing -= new CancelEventHandler(OnMainFormClosing);
			dummyMainForm.Closed -= new EventHandler(OnMainFormClosed);
			dummyMainForm.Shown -= new EventHandler(OnMainFormShown);
		}

		private void OnMainFormClosing(object sender, CancelEventArgs e)
		{
			// Asks CanTerminate only if no earlier handler has cancelled, and never clears a
			// cancel already set.
			if (!e.Cancel)
				e.Cancel = !base.ComponentFramework.CanTerminate();
		}

		private void OnMainFormShown(object sender, EventArgs e)
		{
			// Form.Shown fires only the first time the form is displayed, so Loaded is raised at
			// most once per form.
			if (Loaded != null)
				Loaded(this, new EventArgs());
		}

		private void OnStartupCompleting(object sender, EventArgs e)
		{
			// Main form must created before this method is called.
			if (dummyMainForm == null)
				throw new InvalidOperationException("ConsoleUIFramework.MainForm must be set before initializing the SyritiaComponentFramework.");
			
			dummyMainForm.Closing += new CancelEventHandler(OnMainFormClosing);
			dummyMainForm.Closed += new EventHandler(OnMainFormClosed);
			dummyMainForm.Shown += new EventHandler(OnMainFormShown);
			
			// The title comes from the application configuration. Control bars are built only
			// after the form's handlers are in place.
			dummyMainForm.Text = Configuration.ApplicationName;
			
			// Create the control bars now, because the components have to configure their
			// control bars.
			this.InitControlBars();
		}
		
		/// <summary>
		/// Closing the main form runs the normal Closing and Closed path: the CanTerminate check,
		/// then Terminate.
		/// </summary>
		private void SystemEvents_SessionEnded(object sender, Microsoft.Win32.SessionEndedEventArgs e)
		{
			MainForm.Close();
		}

		/// <summary>
		/// Gets a reference to the ConsoleUIFrameworks BorderBorderlessForm.
		/// </summary>
		public static System.Windows.Forms.Form GetMainForm()
		{
			// Created only once; later calls return the same form. DoEvents then processes the
			// calling thread's pending messages on every call.
			if (dummyMainForm == null )
			{
				dummyMainForm = new ConsoleForm();
				dummyMainForm.Name = "MainForm";
			}
			
			System.Windows.Forms.Application.DoEvents();
			
			return dummyMainForm;
		}

		#region Implementation of private methods and properties
		/// <summary>
		/// Matches Form.Close, so IUIFramework2.Close can pass it to BeginInvoke.
		/// </summary>
		private delegate void InvokeDelegate();

		/// <summary>
		/// Read once and cached, so configuration changes after the first access are not seen.
		/// Converted legacy entries come first, so within an area they are built before standard
		/// ones. If both reads return null, an empty array is cached.
		/// </summary>
		internal StandardUIControlBarConfiguration[] ControlBarConfiguration
		{
			get
			{
				if (controlBarConfiguration == null)
				{
					ArrayList controlBarConfigurationList = new ArrayList();

					// check for old unused Syritia.UIFramework.ControlBars configuration and convert it to new one
					UIFramework.ControlBarConfiguration[] legacyConfiguration = (UIFramework.ControlBarConfiguration[])
						base.ConfigurationService.ReadConfiguration("Syritia.UIFramework.ControlBars");
					if (legacyConfiguration != null)
					{
						foreach (UIFramework.ControlBarConfiguration conf in legacyConfiguration)
						{
							controlBarConfigurationList.Add(new StandardUIControlBarConfiguration(conf));
						}
					}

					StandardUIControlBarConfiguration[] standardConfiguration = (StandardUIControlBarConfiguration[])
						base.ConfigurationService.ReadConfiguration("Syritia.StandardUI.ControlBars");
					if (standardConfiguration != null)
						controlBarConfigurationList.AddRange(standardConfiguration);

					controlBarConfiguration = (StandardUIControlBarConfiguration[])
						controlBarConfigurationList.ToArray(typeof(StandardUIControlBarConfiguration));
				}
				return controlBarConfiguration;
			}
		}
		
		/// <summary>
		/// The control fills a new form that is not shown here. The ConsoleEditor is added to
		/// Editors before it is returned.
		/// </summary>
		protected override EditorFrame InternalOpenEditor(string systemName, WFControl editorControl)
		{
			if (editorControl == null)
				throw new ArgumentNullException("editorControl");
			
			Form editorForm = new Form();
			editorForm.Controls.Add(editorControl);
			editorControl.Dock = DockStyle.Fill;
			
			ConsoleEditor editor = new ConsoleEditor(systemName, editorControl, this);
			this.Editors.Add(editor);
			
			return editor;
		}
		
		/// <summary>
		/// Rejects null, then allows closing without asking anyone.
		/// </summary>
		public override bool CheckForClosingEditor(EditorFrame editorFrame)
		{
			if (editorFrame == null)
				throw new ArgumentNullException("editorFrame");
			
			return true;
		}

		/// <summary>
		/// Allows closing without checking any editor, as does the visible-editors variant below.
		/// </summary>
		public override bool CheckForClosingAllEditors()
		{
			return true;
		}

		public override bool CheckForClosingAllVisibleEditors()
		{
			return true;
		}

		/// <summary>
		/// Returns the same sink that Initialize registers as the IProgress service.
		/// </summary>
		[Obsolete("Use IProgress Service instead")]
		public IProgress ProgressBar {
			get {
				return this.progressSink;
			}
		}

		IWorkspaceManagement workspaceManagement;
		/// <summary>
		/// Created on the first access, then cached.
		/// </summary>
		public IWorkspaceManagement WorkspaceManagement {
			get {
				if (this.workspaceManagement == null)
					this.workspaceManagement = new ConsoleWorkspaceManagement(base.ConfigurationService);
				return this.workspaceManagement;
			}
		}

		protected override object InternalGetService(Type serviceType)
		{
			if (serviceType == typeof(IWorkspaceManagement))
				return this.WorkspaceManagement;
			// Gives null instead of asking the base lookup, so this service is not available from
			// this framework.
			if (serviceType == typeof(ISyritiaEngineeringStepManagement))
				return null;
			return base.InternalGetService(serviceType);
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribes only on explicit disposal, not on a finalizer call.
			if (disposing)
			{
				Microsoft.Win32.SystemEvents.SessionEnded -= new Microsoft.Win32.SessionEndedEventHandler(SystemEvents_SessionEnded);
			}
			base.Dispose(disposing);
		}	
		#endregion

		readonly ProgressSink progressSink = new ProgressSink();
		
		/// <summary>
		/// Offers no context menu, so callers get null.
		/// </summary>
		public override ISyritiaContextMenu2 CreateContextMenu()
		{
			return null;
		}
		
	}
}
