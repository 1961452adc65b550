namespace Syritia.StandardUI
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Diagnostics;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;
	using Microsoft.Win32;
	using Syritia.Components;
	using Syritia.Components.Design;
	using Syritia.Documents;
	using Syritia.UIFramework;
	using Syritia.UIFramework.Dialogs;
	using Syritia.UIFramework.Implementation;
	using Syritia.StandardUI.Dialog;
	using static Syritia.Internal.StandardUI.Tracing;

	/// <summary>
	/// This is the main implementation class of the Syritia Standard UI.
	/// </summary>
	[SyritiaComponentService(typeof(IUIFramework2))]
	[SyritiaComponentService(typeof(ISyritiaCommandManager))]
	[SyritiaComponentService(typeof(IWorkspaceManagement))]
	[SyritiaComponentService(typeof(ISyritiaContextMenuManager2))]
	[SyritiaComponentConfiguration("Syritia.StandardUI.ControlBars", typeof(StandardUIControlBarConfiguration))]
	[SyritiaComponentConfiguration("Syritia.StandardUI.Layout", typeof(LayoutConfiguration))]
	[SyritiaComponentConfiguration("Syritia.StandardUI.Switches", typeof(SwitchConfiguration))]
	public class StandardUIFramework : Framework, IUIFramework2, Syritia.Components.IMessageBox
	{
		#region UpdateTitleHandler

		/// <summary>
		/// Handler for updating the UI title of the form from the UI thread.
		/// </summary>
		private delegate void UpdateTitleHandler();
		#endregion

		/// <summary>
		/// Handler for invoking a parameterless method on the UI thread.
		/// </summary>
		private delegate void InvokeDelegate();

		/// <summary>
		/// Holds a reference to the main form of the Standard UI.
		/// </summary>
		private System.Windows.Forms.Form uiParent;

		/// <summary>
		/// Reference to the progress bar service.
		/// </summary>
		private ProgressSink progressSink = new ProgressSink();

		/// <summary>
		/// Reference to the marquee service.
		/// </summary>
		private MarqueeSink marqueeSink = new MarqueeSink();

		/// <summary>
		/// Holds the system name of the currently loaded solution or an empty string if there is no solution.
		/// </summary>
		private string solutionName = string.Empty;

		/// <summary>
		/// Holds the flag if the current solution contains unsaved changes.
		/// </summary>
		private bool solutionModified;

		/// <summary>
		/// Manages the availability of control-bars in creation-time, i.e. when
		/// the control-bars of the StandardUIFramework are created, and availability in the
		/// runtime, i.e. when a control-bar is created/closed.
		/// </summary>
		private ControlBarAvailabilityManager controlBarAvailabilityManager;

		/// <summary>
		/// Holds the status bar panels for the common status bar area
		/// of the standard UI status bar.
		/// </summary>
		private readonly SyritiaStatusBarPanelCollection commonStatusBarPanels;

		/// <summary>
		/// This is a pointer to the main UI form in order to expose that pointer to other
		/// classes of the UI implementation.
		/// </summary>
		private static StandardUIForm mainForm;

		/// <summary>
		/// Holds the control bar configuration.
		/// </summary>
		private StandardUIControlBarConfiguration[] controlBarConfiguration;

		/// <summary>
		/// Holds the extended control bar configuration, which configures the including and excluding
		/// of control bars in workspaces.
		/// </summary>
		private ControlBarAvailabilityConfiguration[] controlBarAvailabilityConfigurations;

		/// <summary>
		/// Holds a reference to the context "Syritia.UIFramework.CurrentEditor".
		/// This is updated automatically and provides the current active editor.
		/// </summary>
		private IContext currentEditorContext;

		/// <summary>
		/// Holds the current editor frame
		/// </summary>
		private EditorFrame currentEditor;

		/// <summary>
		/// Holds the framework status bar panels.
		/// </summary>
		private StandardStatusBarPanel[] commonStandardStatusBarPanels;

		/// <summary>
		/// Holds the dynamic status bar panels if a dynamic editor is active.
		/// </summary>
		private StandardStatusBarPanel[] currentEditorStatusBarPanels;

		/// <summary>
		/// Gets the status bar panels of the common status bar area.
		/// </summary>
		public SyritiaStatusBarPanelCollection StatusBarPanels => this.commonStatusBarPanels;

		#region Constructors
		/// <summary>
		/// Creates a new instance of the StandardUIFramework.
		/// </summary>
		public StandardUIFramework()
		{
			this.commonStatusBarPanels = new StandardStatusBarPanelCollection(this);
			SystemEvents.SessionEnded += this.SystemEvents_SessionEnded;
		}

		/// <summary>
		/// This returns the main UI Form of the application.
		/// </summary>
		/// <returns>The main UI form.</returns>
		public static Form GetMainForm()
		{
			// Creates the shared main form lazily on first call; every later call returns the same
			// instance.
			if (mainForm == null)
			{
				mainForm = new StandardUIForm();
				mainForm.Name = "MainForm";
			}

			return mainForm;
		}

		/// <summary>
		/// Gets the command info for a specific command, i.e. the information if a command is visible and the
		/// current state of a command.
		/// This method is used by the UI elements to get the current state of a command. Visibility and State of
		/// a command might change depending on the context. If you are going so change the state of a command,
		/// you can do this in the <see cref="CommandInfo"/> object.
		/// </summary>
		/// <param name="commandName">The name of the command.</param>
		/// <returns>The <see cref="CommandInfo"/> object that describes the current state of the command.</returns>
		internal CommandInfo GetCommandInfo(string commandName)
		{
			return ((ISyritiaCommandManager)this.GetService(typeof(ISyritiaCommandManager))).GetCommandInfo(commandName);
		}

		/// <summary>
		/// This makes the <see cref="mainForm"/> reference accessible inside the UI implementation
		/// classes.
		/// </summary>
		internal static StandardUIForm MainForm => mainForm;
		#endregion

		#region StandardUIFramework Implementation

		/// <summary>
		/// Initializes the UIFramework.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			Syritia.Internal.StandardUI.Switches.Init(
				(SwitchConfiguration[])((ISyritiaConfigurationService)GetService(typeof(ISyritiaConfigurationService))).ReadConfiguration(
				"Syritia.StandardUI.Switches"));
			// mainForm is passed as it stands and is not created here; it is normally set through
			// GetMainForm before the framework initializes, and StartupCompleting throws if it is
			// still null.
			this.InitializeMainForm(mainForm);

			this.ComponentFramework.StartupCompleting += 
				this.componentFramework_StartupCompleting;
			this.ComponentFramework.StartupCompleted +=
				this.componentFramework_StartupCompleted;
			this.ComponentFramework.Terminating += 
				this.ComponentFramework_Terminating;
			var serviceContainer = (IServiceContainer)GetService(typeof(IServiceContainer));
			serviceContainer.AddService(typeof(IProgress), this.progressSink);
			serviceContainer.AddService(typeof(IMarquee), this.marqueeSink);

			//
			// Create the ui parent form. Necessary for some of the Standard UI services.
			//
			this.uiParent = new Form();
			this.uiParent.Visible = false;
#pragma warning disable 219
			// Reading Handle forces the hidden form to create its window handle now, on the
			// current thread; a form without a handle cannot marshal calls, so it must exist
			// before being registered as ISynchronizeInvoke.
			var tmp = this.uiParent.Handle;
#pragma warning restore 219
			// Services that need to marshal work onto the UI thread get this hidden form, which is
			// available from Initialize on, before the main form has been shown.
			serviceContainer.AddService(typeof(ISynchronizeInvoke), this.uiParent);
		}
		#endregion

		/// <summary>
		/// This is the main starting point of the framework control bars, which is called by the
		/// main form to create the surrounding workspace of the Syritia.
		/// Task is to create the header area.
		/// </summary>
		internal void InitControlBars()
		{
			this.controlBarAvailabilityManager = new ControlBarAvailabilityManager();
			this.CreateControlBarForArea(DockStyle.Top);
			this.CreateControlBarForArea(DockStyle.Left);
			this.CreateControlBarForArea(DockStyle.Bottom);
			this.CreateControlBarForArea(DockStyle.Fill);
			this.CreateControlBarForArea(DockStyle.Right);
		}

		/// <summary>
		/// This manages the workspace availability of controls during runtime.
		/// </summary>
		internal ControlBarAvailabilityManager ControlBarAvailabilityManager => this.controlBarAvailabilityManager;

		/// <summary>
		/// Helper for creation of control-bars at a certain area of the UI.
		/// </summary>
		/// <param name="dockStyle">The area of the UI where the control-bar has to be created.</param>
		private void CreateControlBarForArea(
			DockStyle dockStyle)
		{
			// Bars are created one area at a time, in the order Top, Left, Bottom, Fill, Right,
			// and keep their configuration order within an area; this order decides how they are
			// laid out.
			foreach (StandardUIControlBarConfiguration cbc in this.ControlBarConfiguration)
			{
				if (cbc.DefaultDockStyle == dockStyle)
				{
					if (cbc.ClassName.Length == 0)
					{
						if (cbc.SystemName.Length == 0)
						{
							SyritiaStandardUI.TraceEvent(
								TraceEventType.Error,
								0,
								"Control bar configured without class name and system name!",
								cbc.SystemName);
						}
						else
						{
							SyritiaStandardUI.TraceEvent(
								TraceEventType.Error,
								0,
								"Control bar '{0}' configured without class name!",
								cbc.SystemName);
						}
					}
					else
					{
						SyritiaStandardUI.TraceEvent(
							TraceEventType.Information,
							0,
							"Creating control bar '{0}'",
							cbc.ClassName);

						// Each configured bar is created inside its own try block, so a bar that
						// fails to load is reported and the remaining bars are still created.
						try
						{
							//
							// Load the control bar type. If the type is not there, an error is traced.
							//
							var controlBarType = Type.GetType(cbc.ClassName);
							if (controlBarType != null)
							{
								var instance = Activator.CreateInstance(controlBarType);
								Control newControl = instance as Control;
								// A control bar class can be either a WinForms Control or a WPF
								// UIElement; WPF elements are wrapped in a host control so that
								// both can be docked the same way.
								if (newControl == null && Syritia.Internal.StandardUI.Wpf.IsAvailable)
								{
									newControl = CreateControlBarElementHost(instance);
								}

								// If the type is neither a Control nor a UIElement, newControl is
								// null at this point; an error is traced as for a missing type and
								// the bar is skipped.
								if (newControl == null)
								{
									SyritiaStandardUI.TraceEvent(
										TraceEventType.Error,
										0,
										string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
									continue;
								}

								newControl.Name = cbc.SystemName;
								var controlBar = new StandardControlBar(
									mainForm,
									this,
									cbc.SystemName,
									newControl,
									dockStyle);
								// The frame is registered under its system name before EndInit and
								// docking run; a duplicate system name makes Add throw
								// ArgumentException, which is caught below, and that bar is
								// skipped.
								this.ControlBarFrames.Add(cbc.SystemName, controlBar);
								controlBar.EndInit();
								// Fixed-layout bars use their own configured DockStyle and sit
								// directly on the form; other bars go through the docking manager
								// at the area they were created for.
								if (cbc.FixedLayout)
								{
									//
									// In case the control-bar has a fixed layout, just dock it without registering it.
									//
									newControl.Dock = cbc.DockStyle;
									mainForm.Controls.Add(newControl);
								}
								else
								{
									mainForm.DockControlBar(newControl, dockStyle, cbc);
								}

								// Availability is defined for every created bar, fixed or docked,
								// so both take part in workspace switching.
								this.DefineWorkspaceAvailabilityForControl(cbc, newControl);
							}
							else
							{
								SyritiaStandardUI.TraceEvent(
									TraceEventType.Error,
									0,
									string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
							}
						}
						catch (ArgumentNullException ane)
						{
							this.ComponentFramework.ReportUnexpectedException(ane, 
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (ArgumentException ae)
						{
							this.ComponentFramework.ReportUnexpectedException(ae,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (NotSupportedException nse)
						{
							this.ComponentFramework.ReportUnexpectedException(nse,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (TargetInvocationException tie)
						{
							this.ComponentFramework.ReportUnexpectedException(tie,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (MethodAccessException mae)
						{
							this.ComponentFramework.ReportUnexpectedException(mae,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (MemberAccessException mae)
						{
							this.ComponentFramework.ReportUnexpectedException(mae,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (InvalidComObjectException icoe)
						{
							this.ComponentFramework.ReportUnexpectedException(icoe,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (COMException ce)
						{
							this.ComponentFramework.ReportUnexpectedException(ce,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
						catch (TypeLoadException tle)
						{
							this.ComponentFramework.ReportUnexpectedException(tle,
								string.Format(Properties.Resources.ErrorWithControlBar, cbc.ClassName));
						}
					}
				}
			}
		}

		/// <summary>
		/// Wraps a WPF element in a host control; null for anything else.
		/// </summary>
		private static Control CreateControlBarElementHost(object instance)
		{
			if (instance is System.Windows.UIElement)
			{
				return
					new SyritiaControlBarElementHost
					{
						Child = instance as System.Windows.UIElement,
						BackColor = Color.White,
						Dock = DockStyle.Fill
					};
			}

			return null;
		}

		/// <summary>
		/// Called in order to define the workspace availability for control bars.
		/// </summary>
		/// <param name="cbc">The configuration of the control bar.</param>
		/// <param name="control">The control, i.e. control bar.</param>
		private void DefineWorkspaceAvailabilityForControl(StandardUIControlBarConfiguration cbc, Control control)
		{
			// Get all configurations which override the default control-bar availability. A configuration
			// matches the control bar either by its system name or by its class name.
			//
			var availabilityConfigurations = this.ControlBarAvailabilityConfigurations.Where(
				conf => 
					(!string.IsNullOrEmpty(conf.ControlBarSystemName) && conf.ControlBarSystemName == cbc.SystemName)
					|| (!string.IsNullOrEmpty(conf.ControlBarClassName) && conf.ControlBarClassName == cbc.ClassName));
			this.controlBarAvailabilityManager.DefineWorkspaceAvailability(
				control,
				availabilityConfigurations.GetIncludedWorkspaceSystemNames(),
				availabilityConfigurations.GetExcludedWorkspaceSystemNames());
		}

		/// <summary>
		/// Reads the configuration <see cref="StandardUIControlBarConfiguration"/> from the component
		/// configuration files.
		/// </summary>
		/// <returns>The merged configuration.</returns>
		internal StandardUIControlBarConfiguration[] ControlBarConfiguration
		{
			get
			{
				// The merged list is built on first access and cached; later changes to the
				// configuration are not read again. UIFramework entries come first, then
				// StandardUI entries.
				if (this.controlBarConfiguration == null)
				{
					var configuration = new ArrayList();

					//
					// First the configuration from Syritia.UIFramework. The merged configuration
					// is made out of this data and InternalControlBarConfiguration.
					//
					var baseConfiguration =
						(ControlBarConfiguration[])this.ConfigurationService.ReadConfiguration(
							"Syritia.UIFramework.ControlBars");
					if (baseConfiguration != null)
					{
						foreach (var cbc in baseConfiguration)
						{
							configuration.Add(new StandardUIControlBarConfiguration(cbc));
						}
					}

					//
					// Second the configuration from Syritia.StandardUI.
					//
					var internalConfiguration =
						(StandardUIControlBarConfiguration[])this.ConfigurationService.ReadConfiguration(
							"Syritia.StandardUI.ControlBars");

					if (internalConfiguration != null)
					{
						configuration.AddRange(internalConfiguration);
					}

					this.controlBarConfiguration =
						(StandardUIControlBarConfiguration[])configuration.ToArray(
							typeof(StandardUIControlBarConfiguration));
				}

				return this.controlBarConfiguration;
			}
		}

		/// <summary>
		/// Gets the configurations of the availabilty of control bars in custom workspaces.
		/// </summary>
		/// <value>The control bar availabilty configurations.</value>
		private ControlBarAvailabilityConfiguration[] ControlBarAvailabilityConfigurations
		{
			get
			{
				// A missing configuration is replaced by an empty array, so callers can always
				// enumerate it.
				if (this.controlBarAvailabilityConfigurations == null)
				{
					this.controlBarAvailabilityConfigurations = (ControlBarAvailabilityConfiguration[])this.ConfigurationService.ReadConfiguration("Syritia.UIFramework.ControlBarAvailability");
					if (this.controlBarAvailabilityConfigurations == null)
					{
						this.controlBarAvailabilityConfigurations = new ControlBarAvailabilityConfiguration[0];
					}
				}

				return this.controlBarAvailabilityConfigurations;
			}
		}

		#region Core UIFramework
		/// <summary>
		/// Override of the Framework core method <see cref="Framework.InternalOpenEditor"/>.
		/// </summary>
		/// <param name="systemName">The system name of the editor.</param>
		/// <param name="editorControl">The editor control.</param>
		/// <returns>The editor frame.</returns>
		protected override EditorFrame InternalOpenEditor(string systemName, Control editorControl)
		{
			if (editorControl == null)
			{
				throw new ArgumentNullException("editorControl");
			}
			var f = new Form();
			f.Controls.Add(editorControl);
			editorControl.Dock = DockStyle.Fill;
			// The temporary form only parents the control until StandardEditor takes it over; the
			// new frame is tracked in Editors.
			EditorFrame editorFrame = new StandardEditor(systemName, editorControl, this);
			this.Editors.Add(editorFrame);
			return editorFrame;
		}


		/// <summary>
		/// Called when the checking for closingEditors should be processed.
		/// </summary>
		/// <param name="editorFrame">The editor frame.</param>
		/// <returns>True, if successfully closed.</returns>
		public override bool CheckForClosingEditor(EditorFrame editorFrame)
		{
			if (editorFrame == null)
			{
				throw new ArgumentNullException("editorFrame");
			}
			var editor = editorFrame as IEditorFrame2;
			if (editor == null)
			{
				// The close check works only on IEditorFrame2 frames, so other frame types are
				// rejected instead of being closed unchecked.
				throw new ArgumentException("StandardUIFramework can deal with editor frames of type IEditorFrame2 only");
			}

			return this.CheckForClosingEditors(new List<IEditorFrame2>() { editor });
		}


		/// <summary>
		/// Called when the checking for closing of all editors should be processed.
		/// </summary>
		/// <returns>True, if successfully closed.</returns>
		public override bool CheckForClosingAllEditors()
		{
			bool ret = true;

			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Properties.Resources.ChangedItems);
			sb.AppendLine();

			List<EditorFrame> modifiedEditors = new List<EditorFrame>();

            foreach (EditorFrame editorFrame in this.Editors)
            {
                if (editorFrame.GetService(typeof(IEditorControl)) is IEditorControl editor &&
                    editor.IsModified)
                {
                    modifiedEditors.Add(editorFrame);

                    string sCaption = editorFrame.Caption;
                    // The trailing "*" that marks a modified caption is stripped so the list shows
                    // plain names, for example "Plant1*" is listed as "Plant1".
                    if (sCaption.EndsWith("*", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sCaption = sCaption.Substring(0, sCaption.Length - 1);
                    }

                    sb.AppendLine("  " + sCaption);
                }
            }

			sb.AppendLine();
			sb.AppendLine(Properties.Resources.SaveChanges);

			// The prompt is only shown when something is modified; with no modified editors the
			// text is built but not used, and the method returns true.
			if (modifiedEditors.Count > 0)
			{
				MessageBoxResult dr = GetMessageBox().Show(sb.ToString(), ApplicationName,
					MessageBoxButton.YesNoCancel,
					MessageBoxImage.Question);

				if (dr == MessageBoxResult.Yes)
				{
					foreach (var editorFrame in modifiedEditors)
					{
						// Only IEditorFrame2 frames are saved; SaveEditorFrame ignores the null
						// that the cast yields for any other frame, which is then closed unsaved.
						this.SaveEditorFrame(editorFrame as IEditorFrame2);
					}
				}
				else if (dr == MessageBoxResult.No)
				{
					// Choosing No discards nothing by itself; it only marks the content as
					// persistent so that later close checks do not prompt again.
					foreach (var editorFrame in modifiedEditors)
					{
						IEditorControl editor = editorFrame.GetService(typeof(IEditorControl)) as IEditorControl;
						if (editor != null)
						{
							editor.NotifyContentPersistent();
						}
					}
				}
				else if (dr == MessageBoxResult.Cancel)
				{
					// Cancel is the only answer that blocks closing. Any other result, including
					// one not handled here, leaves ret true.
					ret = false;
				}
			}

			return ret;
		}

		private Syritia.UIFramework.Dialogs.IMessageBox GetMessageBox()
        {
			Syritia.UIFramework.Dialogs.IMessageBox box = (Syritia.UIFramework.Dialogs.IMessageBox)GetService(typeof(Syritia.UIFramework.Dialogs.IMessageBox));
			if (box == null)
            {
				box = new StandardMessageBox();
            }
			return box;
        }

		/// <summary>
		/// Called when the checking for closing of all visible editors should be processed.
		/// </summary>
		/// <returns>True, if successfully closed.</returns>
		public override bool CheckForClosingAllVisibleEditors()
		{
			bool ret = true;

			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Properties.Resources.ChangedItems);
			sb.AppendLine();

			List<EditorFrame> modifiedEditors = new List<EditorFrame>();

			foreach (EditorFrame editorFrame in this.Editors)
			{
				if (editorFrame.Visible)
				{
                    if (editorFrame.GetService(typeof(IEditorControl)) is IEditorControl editor &&
                        editor.IsModified == true)
                    {
                        modifiedEditors.Add(editorFrame);

                        string sCaption = editorFrame.Caption;
                        if (sCaption.EndsWith("*", StringComparison.InvariantCultureIgnoreCase))
                        {
                            sCaption = sCaption.Substring(0, sCaption.Length - 1);
                        }

                        sb.AppendLine("  " + sCaption);
                    }
                }
			}

			sb.AppendLine();
			sb.AppendLine(Properties.Resources.SaveChanges);

			if (modifiedEditors.Count > 0)
			{
				MessageBoxResult dr = GetMessageBox().Show(sb.ToString(), ApplicationName,
					MessageBoxButton.YesNoCancel,
					MessageBoxImage.Question);

				if (dr == MessageBoxResult.Yes)
				{
					foreach (var editorFrame in modifiedEditors)
					{
						this.SaveEditorFrame(editorFrame as IEditorFrame2);
					}
				}
				else if (dr == MessageBoxResult.No)
				{
					foreach (var editorFrame in modifiedEditors)
					{
						IEditorControl editor = editorFrame.GetService(typeof(IEditorControl)) as IEditorControl;
						if (editor != null)
						{
							editor.NotifyContentPersistent();
						}
					}
				}
				else if (dr == MessageBoxResult.Cancel)
				{
					ret = false;
				}
			}

			return ret;
		}
		#endregion

		#region private property IProgress ProgressBar

		/// <summary>
		/// Provides access to the programs ProgressBar.
		/// </summary>
		[Obsolete("Use IProgress Service instead")]
		public IProgress ProgressBar => this.progressSink;
		#endregion

		#region public property StatusText
		/// <summary>
		/// Gets or sets the main UI status text.
		/// </summary>
		public override string StatusText
		{
			get
			{
				return base.StatusText;
			}
			set
			{
				base.StatusText = value;
				// Shows the value as the base property returns it, not the raw assigned value.
				mainForm.SetStatusBarText(this.StatusText);
			}
		}
		#endregion

		/// <summary>
		/// Overides the <see cref="Framework.InternalGetService"/> in order to support additional
		/// services. 
		/// </summary>
		/// <param name="serviceType">The type of the service.</param>
		/// <returns>The requested service or <see langword="null"/> if the service can not be created
		/// or loaded.</returns>
		protected override object InternalGetService(Type serviceType)
		{
			if (serviceType == typeof(IWorkspaceManagement))
			{
				return mainForm.WorkspaceManager;
			}
			else if (serviceType == typeof(ISyritiaEngineeringStepManagement))
			{
				return mainForm.EngineeringStepManager;
			}
			else
			{
				return base.InternalGetService(serviceType);
			}
		}

		/// <summary>
		/// Disposes the Syritia standard UI.
		/// </summary>
		/// <param name="disposing">Standard pattern.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The handler is removed because SystemEvents is static and would otherwise keep
				// this instance alive; UI settings are saved while the form still exists.
				SystemEvents.SessionEnded -= this.SystemEvents_SessionEnded;
				mainForm.SaveUISettings();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates a new ISyritiaContextMenu2 instance.
		/// </summary>
		/// <returns>The ISyritiaContextMenu2 interface of the created instance of the context menu.</returns>
		public override ISyritiaContextMenu2 CreateContextMenu()
		{
			return mainForm.CreateContextMenu();
		}

		#region Private help methods

		/// <summary>
		/// This private method gets the factory for a given document type.
		/// Is used by DocumentHandler instance.
		/// </summary>
		/// <param name="documentType">The document type to be passed to the factory.</param>
		/// <returns>The IEditorFactory factory.</returns>
		internal IEditorFactory2 GetEditorFactoryForDocumentType(string documentType)
		{
			// Editor factories are keyed in lower case, so the lookup lower-cases the type; an
			// empty or unknown type returns null instead of throwing.
			if (string.IsNullOrEmpty(documentType) || !this.EditorFactories.ContainsKey(documentType.ToLower()))
			{
				return null;
			}

			return this.GetEditorFactory(documentType);
		}

		/// <summary>
		/// Checks if editors can be saved and closes them.
		/// It is used by both the base CloseEditors(IEnumerable<EditorFrame> editors) 
		/// and IUIFramework.CloseEditors(IEnumerable<IEditorFrame> editors)
		/// </summary>
		/// <param name="editors">The editors to close.</param>
		/// <returns>True if the editors were closed successfully, false otherwise.</returns>
		private bool CheckForClosingEditors(IEnumerable<IEditorFrame2> editors)
		{
			bool ret = true;

			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Properties.Resources.ChangedItems);
			sb.AppendLine();

			List<IEditorFrame2> modifiedEditors = new List<IEditorFrame2>();

			foreach (IEditorFrame2 editorFrame in editors)
			{
				var editor = editorFrame.GetService(typeof(IEditorControl)) as IEditorControl;
				if (editor != null && editor.IsModified == true)
				{
					modifiedEditors.Add(editorFrame);

					string sCaption = editorFrame.Caption;
					if (sCaption.EndsWith("*", StringComparison.InvariantCultureIgnoreCase))
					{
						sCaption = sCaption.Substring(0, sCaption.Length - 1);
					}

					sb.AppendLine("  " + sCaption);
				}
			}

			sb.AppendLine();
			sb.AppendLine(Properties.Resources.SaveChanges);

			if (modifiedEditors.Count > 0)
			{
				MessageBoxResult dr = GetMessageBox().Show(sb.ToString(), ApplicationName,
					MessageBoxButton.YesNoCancel,
					MessageBoxImage.Question);

				if (dr == MessageBoxResult.Yes)
				{
					foreach (var editorFrame in modifiedEditors)
					{
						this.SaveEditorFrame(editorFrame);
					}
				}
				else if (dr == MessageBoxResult.No)
				{
					foreach (var editorFrame in modifiedEditors)
					{
						IEditorControl editor = editorFrame.GetService(typeof(IEditorControl))
							as IEditorControl;
						if (editor != null)
						{
							editor.NotifyContentPersistent();
						}
					}
				}
				else if (dr == MessageBoxResult.Cancel)
				{
					ret = false;
				}
			}

			return ret;
		}

		/// <summary>
		/// Saves the contents of an editorFrsme by either calling UpdateDocument on its factory,
		/// or - if the editorFrame does not have an underlying document - by calling the Save method for its content.
		/// This code has been factored out of the different methods that check if editors must be closed.
		/// </summary>
		/// <param name="editorFrame">The editorFrame to be saved.</param>
		private void SaveEditorFrame(IEditorFrame2 editorFrame)
		{
			if (editorFrame == null)
			{
				return;
			}

			var editor = editorFrame.GetService(typeof(IEditorControl)) as IEditorControl;

			// Returns early for editors that are already saved, so Yes does not rewrite documents
			// that did not change.
			if (editor == null || editor.IsModified == false)
			{
				return;
			}

			// The factory first writes the editor content back into the frame's document, so Save
			// below persists the current edits. Frames with no registered factory skip this step.
			if (this.TryGetEditorFactory(editorFrame.DocumentType, out IEditorFactory2 factory))
			{
				factory.UpdateDocument(editorFrame);
			}

			if (editorFrame.Document != null)
			{
				editorFrame.Document.Save();
			}
			else // this is a new file, that has not been used before.
			{
				IEditorControlPersistence editorPersistence = editorFrame.GetService(typeof(IEditorControlPersistence)) as IEditorControlPersistence;
				if (editorPersistence != null)
				{
					editorPersistence.Save();
				}
			}

			// The content is marked persistent even when no save path was available, so IsModified
			// no longer reports the change.
			editor.NotifyContentPersistent();
		}


		#endregion

		#region Main Framework Events
		/// <summary>
		/// Handles this.ComponentFramework.Startup event of the Framework.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args</param>
		private void componentFramework_StartupCompleting(object sender, EventArgs e)
		{
			if (mainForm == null)
			{
				throw new InvalidOperationException("StandardUIFramework.MainForm must be set before initializing the SyritiaComponentFramework.");
			}
			// These handlers are removed again in mainForm_Closed, so the form does not keep
			// calling into the terminated framework.
			mainForm.Closing += this.mainForm_Closing;
			mainForm.Closed += this.mainForm_Closed;
			mainForm.Shown += this.mainForm_Shown;

			// Set form text
			mainForm.Text = Configuration.ApplicationName;
			mainForm.IsMdiContainer = Configuration.HasMdiArea;

			mainForm.Framework = this;


			// Set the form's Icon
			Icon ic = this.CommonResourceService.GetIcon(Configuration.ApplicationIcon);
			if (ic == null)
			{
				//
				// Just take the icon of the executing assembly.
				//
				var entryAssembly = Assembly.GetEntryAssembly();
				// Falls back to the entry assembly's icon only when that assembly exists as a file
				// on disk; otherwise the form keeps its default icon.
				if (entryAssembly != null && !string.IsNullOrEmpty(entryAssembly.Location) && File.Exists(entryAssembly.Location))
				{
					ic = Icon.ExtractAssociatedIcon(entryAssembly.Location);
				}
			}

			if (ic != null)
			{
				mainForm.Icon = ic;
			}

			// Init the form
			mainForm.BeginInit();

			mainForm.CreateMainFrameBarManager();

			// This will improve performance, item adding/removal in the toolbars collection.
			mainForm.BarMgr.LockBars();

			// The control bars should be initialzed after the systems and context providers are created.
			this.InitControlBars();
		}

		/// <summary>
		/// Handles the ComponentFramework.StartupCompleted event of the framework.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void componentFramework_StartupCompleted(object sender, EventArgs e)
		{
			var menuConfiguration = this.GetMergedMenuConfiguration();
			if (menuConfiguration != null)
			{
				mainForm.CreateMenu(menuConfiguration);
			}

			var toolbarConfiguration = this.GetMergedToolbarConfigurations();
			if (toolbarConfiguration != null)
			{
				mainForm.CreateToolbars(toolbarConfiguration);
			}

			// Enable the paint again.
			mainForm.BarMgr.UnLockBars();

			// End the initialization of the form.
			mainForm.EndInit();

			this.createCommonStatusBarPanels();
			// The status bar is laid out once here, before the editor context handler is attached,
			// and again on every change of the current editor.
			this.updateStatusBarLayout();

			this.currentEditorContext = this.GetContext("Syritia.UIFramework.CurrentEditor");
			this.currentEditorContext.ValueChanged += 
				this.currentEditorContext_ValueChanged;
		}

		/// <summary>
		/// Handles this.ComponentFramework.Terminating event of the Framework.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args</param>
		private void ComponentFramework_Terminating(object sender, CancelEventArgs e)
		{
			MainForm.WorkspaceManager.SaveActiveWorkspace();
		}


		/// <summary>
		/// Handles the mainForm.Closing event in order the close the framework.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void mainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A close that another handler has already cancelled is not asked again, so
			// CanTerminate runs only for a close that would otherwise go ahead.
			if (!e.Cancel)
			{
				e.Cancel = !this.ComponentFramework.CanTerminate();
			}
		}

		/// <summary>
		/// Handles the mainForm.Closed event by terminating the framework.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void mainForm_Closed(object sender, EventArgs e)
		{
			// Terminate runs only after the form has actually closed; the Terminating handler
			// saves the active workspace while the workspace manager is still reachable.
			this.ComponentFramework.Terminate();

			mainForm.Closing -= this.mainForm_Closing;
			mainForm.Closed -= this.mainForm_Closed;
			mainForm.Shown -= this.mainForm_Shown;
		}

		/// <summary>
		/// Initializes the workspace manager.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event args.</param>
		private void mainForm_Shown(object sender, EventArgs e)
		{
			// The hidden UI parent is owned by the shown main form from here on, so its owned
			// windows follow the main form.
			uiParent.Owner = mainForm;

			// Now do the initialization of the workspace manager.
			var wm = mainForm.WorkspaceManager;

			// show the default workspace
			var workSpaceEnum = wm.Workspaces.GetEnumerator();
			if (workSpaceEnum.MoveNext())
			{
				do
				{
					// The first workspace marked Default is activated; if none is marked, the
					// first workspace in the list is used instead.
					if (((IWorkspace)workSpaceEnum.Current).Default)
					{
						wm.ActiveWorkspace = workSpaceEnum.Current as IWorkspace;
						break; // we have found a default workspace
					}
				} while (workSpaceEnum.MoveNext());

				if (wm.ActiveWorkspace == null)
				{
					workSpaceEnum.Reset();
					if (workSpaceEnum.MoveNext())
					{
						wm.ActiveWorkspace = workSpaceEnum.Current as IWorkspace;
					}
				}
			}
			else
			{
				//
				// There is no workspace. The visibility of the control bars have not been initialized
				// so initialize it.
				//
				MainForm.ShowAllControlBars();
			}

			// Loaded is raised only after a workspace has been chosen, so subscribers see the
			// final bar layout.
			if (this.Loaded != null)
			{
				Loaded(this, new EventArgs());
			}
		}

		/// <summary>
		/// This event handler is called when the context "Syritia.UIFramework.CurrentEditor" changes.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event args.</param>
		private void currentEditorContext_ValueChanged(object sender, ContextValueChangedEventArgs e)
		{
			// Values that are not EditorFrame, including null, clear the current editor, so only
			// built-in and common panels are shown.
			this.currentEditor = e.NewValue as EditorFrame;
			this.updateStatusBarLayout();
		}

		/// <summary>
		/// Handles the System.Events.SessionEnded event.
		/// </summary>
		/// <param name="sender">Standard pattern.</param>
		/// <param name="e">Standard pattern.</param>
		private void SystemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
		{
			// Ending the Windows session closes the main form through the normal path, so the save
			// prompts and workspace saving still run.
			mainForm.Close();
		}

		/// <summary>
		/// Creates the common status bar panel objects.
		/// </summary>
		private void createCommonStatusBarPanels()
		{
			// Copy the common status bar panels to StandardStatusBarPanel objects.
			var dynamicPanels = new ArrayList();
			foreach (SyritiaStatusBarPanel uifPanel in this.StatusBarPanels)
			{
				var suifPanel = new StandardStatusBarPanel(uifPanel);
				dynamicPanels.Add(suifPanel);
			}
			this.commonStandardStatusBarPanels = (StandardStatusBarPanel[])dynamicPanels.ToArray(typeof(StandardStatusBarPanel));
		}

		/// <summary>
		/// Updates the status bar layout, i.e. the combination between dynamic and static panels.
		/// </summary>
		private void updateStatusBarLayout()
		{
			// Rebuilds the bar in a fixed order: the built-in panels, then the current editor's
			// panels, then the common panels.
			mainForm.StatusBar.Controls.Clear();

			#region dynamic status bar panels for editors

			// Updates the status bar area between the validation panel and the common status bar area.
			// This area is used for custom editor status bar panels.
			if (this.currentEditorStatusBarPanels != null) // dispose the current editor status bar panels
			{
				// Wrappers for the previous editor are disposed on every rebuild; the common
				// wrappers, created once, are reused.
				foreach (var panel in currentEditorStatusBarPanels)
				{
					panel.Dispose();
				}
				this.currentEditorStatusBarPanels = null;
			}

			// add the build in status bar panels.
			mainForm.StatusBar.Controls.AddRange(mainForm.BuildInStatusBarPanels);

			if (this.currentEditor != null)
			{
				// Copy the editor's status bar panels to StandardStatusBarPanel objects.
				var dynamicPanels = new ArrayList();
				foreach (SyritiaStatusBarPanel uifPanel in this.currentEditor.StatusBarPanels)
				{
					var suifPanel = new StandardStatusBarPanel(uifPanel);
					dynamicPanels.Add(suifPanel);
				}
				this.currentEditorStatusBarPanels = (StandardStatusBarPanel[])dynamicPanels.ToArray(typeof(StandardStatusBarPanel));

				// add the editor related panels
				mainForm.StatusBar.Controls.AddRange(this.currentEditorStatusBarPanels);
			}
			#endregion

			#region common stuff

			mainForm.StatusBar.Controls.AddRange(this.commonStandardStatusBarPanels);
			#endregion
		}
		#endregion

		#region Based on BaseConfigurationSection

		/// <summary>
		/// Gets the list of command-classes which are supported by this command-source.
		/// </summary>
		public override IEnumerable Commands
		{
			get
			{
				Syritia.Components.Command[] commands = new Syritia.Components.Command[]
				{
					new ShowHideControlBarCollectionCommand(this), 
					new WorkspaceCollectionCommand(this),
					new WindowListCollectionCommand(this),
					new OptionsPageCommand(this),
					new ApplicationExitCommand(),
					new InfoCommand(this),
					new Syritia.Internal.StandardUI.TestCommand1(this),
					new Syritia.Internal.StandardUI.DynamicUITestCommand(),
					new GlobalSyritiaCommand("Window.Cascade", mainForm.CascadeMdiWindows),
					new GlobalSyritiaCommand("Window.TileHorizontal", mainForm.TileMdiWindowsHorizontal),
					new GlobalSyritiaCommand("Window.TileVertical", mainForm.TileMdiWindowsVertical),
					new GlobalSyritiaCommand("Window.Tabbed", mainForm.TabMdiWindows),
					new GlobalSyritiaCommand("Window.UnTabbed", mainForm.UnTabMdiWindows)
				};

				var result = new ArrayList();
				result.AddRange(base.Commands as ICollection);
				result.AddRange(commands);

				return result;
			}
		}
		#endregion

		#region IUIFramework2

		void IUIFramework2.Close()
		{
			// The close is posted instead of run directly, so callers on any thread, or inside a
			// handler, return before the close prompts appear.
			mainForm.BeginInvoke(new InvokeDelegate(mainForm.Close));
		}

		IEnumerable<IEditorFrame2> IUIFramework2.Editors
		{
			get
			{
				// A copy is returned, so callers can close editors while enumerating; every frame
				// must implement IEditorFrame2 or the cast throws.
				var list = new List<IEditorFrame2>(this.Editors.Count);
				foreach (IEditorFrame2 frame in this.Editors)
				{
					list.Add(frame);
				}
				return list;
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
			=> new StandardControlBarFrameDictionary(this.ControlBarFrames);

		ISyritiaStatusBarPanelCollection2 IUIFramework2.StatusBarPanels => (ISyritiaStatusBarPanelCollection2)this.StatusBarPanels;

		IEditorFrame2 IUIFramework2.OpenEditorWindow(
			string documentType, object editorControl)
		{
			Control c = null;
			var winFormsControl = editorControl as Control;
			if (winFormsControl != null)
			{
				c = winFormsControl;
			}
			else if (Syritia.Internal.StandardUI.Wpf.IsAvailable)
			{
				c = CreateEditorElementHost(editorControl);
			}

			// A value that is neither a WinForms Control nor a WPF FrameworkElement is passed on
			// as null.
			return (IEditorFrame2)this.OpenEditorWindow(documentType, c);
		}

		private static Control CreateEditorElementHost(object editorControl)
		{
			var element = editorControl as System.Windows.FrameworkElement;
			if (element != null)
			{
				return
					new System.Windows.Forms.Integration.ElementHost
					{
						Child = element, 
						BackColor = Color.White,
						Dock = DockStyle.Fill
					};
			}

			return null;
		}

		IEditorFrame2 IUIFramework2.OpenEditor(string documentType, IDocument2 document)
		{
			return (IEditorFrame2)this.OpenEditor(documentType, (IDocument)document);
		}

		IEditorFrame2 IUIFramework2.OpenEditor(string documentType)
		{
			return (IEditorFrame2)this.OpenEditor(documentType);
		}

		IEditorFrame2 IUIFramework2.OpenEditor(string documentType, Uri uri, bool writeAccess)
		{
			if (documentType == null)
			{
				throw new ArgumentNullException("documentType");
			}

			// A null type was already rejected above, so this only catches the empty string and
			// reports it as out of range.
			if (string.IsNullOrEmpty(documentType))
			{
				throw new ArgumentOutOfRangeException("documentType", documentType);
			}

			if (uri == null)
			{
				throw new ArgumentNullException("uri");
			}

			var document = ((IUIFramework2)this).OpenDocument(documentType, uri, writeAccess);
			if (document == null)
			{
				return null;
			}

			var editorFrame = ((IUIFramework2)this).OpenEditor(documentType, document);
			if (editorFrame != null)
			{
				// The opened document is attached to the frame explicitly, so the frame's later
				// Save goes to the document opened from this URI.
				editorFrame.Document = document;
			}

			return editorFrame;
		}

		IEditorFrame2 IUIFramework2.OpenEditor(Uri uri, bool writeAccess)
		{
			if (uri == null)
			{
				throw new ArgumentNullException("uri");
			}

			// The document type is the lower-cased file extension with its leading dot, for
			// example "C:\a\Plant.XML" gives ".xml". A URI with no extension yields an empty type,
			// which the overload below rejects.
			string documentType = Path.GetExtension(uri.LocalPath);
			documentType = documentType.ToLower(CultureInfo.InvariantCulture);
			return ((IUIFramework2)this).OpenEditor(documentType, uri, writeAccess);
		}

		bool IUIFramework2.CloseEditors(IEnumerable<IEditorFrame2> editors)
		{
			if (editors == null)
			{
				throw new ArgumentNullException("editors");
			}

			// All editors are checked and confirmed in one prompt before any of them is closed;
			// Cancel leaves every editor open.
			if (this.CheckForClosingEditors(editors) == false)
			{
				return false;
			}

			bool ret = true;
			// The sequence is copied first, because closing an editor can change the collection it
			// came from. Every editor gets a close attempt, and the result is false if any single
			// close fails.
			foreach (var editorFrame in editors.ToList())
			{
				ret &= editorFrame.CloseWithoutCheck();
			}

			return ret;
		}

		event EventHandler IUIFramework2.CurrentEditorChanged
		{
			add { this.CurrentEditorChanged += value; }
			remove { this.CurrentEditorChanged -= value; }
		}

		event EventHandler IUIFramework2.SelectedObjectChanged
		{
			add { this.SelectedObjectChanged += value; }
			remove { this.SelectedObjectChanged -= value; }
		}

		event EventHandler IUIFramework2.FocusedFrameworkWindowChanged
		{
			add { this.FocusedFrameworkWindowChanged += value; }
			remove { this.FocusedFrameworkWindowChanged -= value; }
		}

		event EventHandler IUIFramework2.CurrentControlBarChanged
		{
			add { this.CurrentControlBarChanged += value; }
			remove { this.CurrentControlBarChanged -= value; }
		}

		IContext IUIFramework2.GetContext(string contextName)
		{
			return this.GetContext(contextName);
		}

		IEditorFrame2 IUIFramework2.CurrentEditor => (IEditorFrame2)this.CurrentEditor;

		IControlBarFrame2 IUIFramework2.CurrentControlBar => (IControlBarFrame2)this.CurrentControlBar;

		IFrameworkWindow2 IUIFramework2.FocusedFrameworkWindow => this.FocusedFrameworkWindow;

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

		void IUIFramework2.Jump(System.Uri destinationUri, object tag)
		{
			this.Jump(destinationUri, tag);
		}

		private event System.EventHandler Loaded;

		event EventHandler IUIFramework2.Loaded
		{
			add { this.Loaded += value; }
			remove { this.Loaded -= value; }
		}

		object IUIFramework2.UIParent => this.uiParent;

		#endregion

		#region Syritia.UIFramework.Implementation.UIFramework extended properties on Syritia.StandardUIImpl

		#region ApplicationClosing event

		/// <summary>
		/// Handler for the application closing.
		/// </summary>
		public event CancelEventHandler ApplicationClosing;

		/// <summary>
		/// Method for ApplicationClosing.
		/// </summary>
		/// <param name="e">Cancel event args.</param>
		internal void OnApplicationClosing(CancelEventArgs e)
		{
			if (this.ApplicationClosing != null)
			{
				this.ApplicationClosing(this, e);
			}
		}

		#endregion

		public string SolutionName
		{
			get
			{
				return this.solutionName;
			}
			set
			{
				this.solutionName = value;
				this.UpdateTitle();
			}
		}

		public bool SolutionModified
		{
			get
			{
				return this.solutionModified;
			}
			set
			{
				this.solutionModified = value;
				this.UpdateTitle();
			}
		}

		private void UpdateTitle()
		{
			if (mainForm.InvokeRequired)
			{
				// Property setters may run on a worker thread, so the update is posted to the UI
				// thread and the method returns; the title is then set asynchronously, after this
				// call has returned.
				mainForm.BeginInvoke(new UpdateTitleHandler(UpdateTitle), new object[] { });
				return;
			}

			// Title rules, with application name "App" and solution "S": no solution gives "App",
			// a modified solution gives "App - S*", otherwise "App - S". SolutionModified has no
			// effect while the name is empty.
			if (string.IsNullOrEmpty(this.solutionName))
			{
				mainForm.Text = Configuration.ApplicationName;
			}
			else if (this.solutionModified)
			{
				mainForm.Text = Configuration.ApplicationName + " - " + this.solutionName + "*";
			}
			else
			{
				mainForm.Text = Configuration.ApplicationName + " - " + this.solutionName;
			}
		}
		#endregion

		#region Display Wait Cursor
		/// <summary>
		/// Shows the rotating icon while busy
		/// </summary>
		/// <example>
		/// using (displayWaitCursor()) { // long running process }
		/// </example>
		/// <returns>an object which when disposed stops the display of the wait cursor</returns>
		public System.IDisposable DisplayWaitCursor()
		{
			return new Syritia.Internal.StandardUI.SyritiaWaitCursor();
		}
		#endregion

		#region IMessageBox

		/// <summary>
		/// Show a message box at the given (optional) location.
		/// </summary>
		/// <param name="message">text displayed inside.</param>
		/// <returns>SyritiaMessageBoxResult</returns>
		public SyritiaMessageBoxResult Show(string message)
		{
			// A null application name becomes an empty caption.
			return this.Show(message, this.ApplicationName ?? string.Empty);
		}

		/// <summary>
		/// Show a message box at the given (optional) location.
		/// </summary>
		/// <param name="message">text displayed inside.</param>
		/// <param name="caption">caption of box.</param>
		/// <returns>SyritiaMessageBoxResult</returns>
		public SyritiaMessageBoxResult Show(string message, string caption)
		{
			return this.Show(message, caption, SyritiaMessageBoxButton.OK);
		}

		/// <summary>
		/// Show a message box at the given (optional) location.
		/// </summary>
		/// <param name="message">text displayed inside.</param>
		/// <param name="caption">caption of box.</param>
		/// <param name="button">which buttons should be displayed.</param>
		/// <returns>SyritiaMessageBoxResult</returns>
		public SyritiaMessageBoxResult Show(string message, string caption, SyritiaMessageBoxButton button)
		{
			return this.Show(message, caption, button, SyritiaMessageBoxIcon.None);
		}

		/// <summary>
		/// Show a message box at the given (optional) location.
		/// </summary>
		/// <param name="message">text displayed inside.</param>
		/// <param name="caption">caption of box.</param>
		/// <param name="button">which buttons should be displayed.</param>
		/// <param name="icon">which icon should be displayed.</param>
		/// <returns>SyritiaMessageBoxResult</returns>
		public SyritiaMessageBoxResult Show(string message, string caption, SyritiaMessageBoxButton button,
										SyritiaMessageBoxIcon icon)
		{
			// The 0 default result matches no button, so the first button becomes the default.
			return this.Show(message, caption, button, icon, 0);
		}

		/// <summary>
		/// Show a message box at the given (optional) location.
		/// </summary>
		/// <param name="message">text displayed inside.</param>
		/// <param name="caption">caption of box.</param>
		/// <param name="button">which buttons should be displayed.</param>
		/// <param name="icon">which icon should be displayed.</param>
		/// <param name="defaultResult">Which result should be considered the default
		/// if the user hits 'ENTER'.</param>
		/// <returns>SyritiaMessageBoxResult</returns>
		public SyritiaMessageBoxResult Show(string message, string caption, SyritiaMessageBoxButton button,
										SyritiaMessageBoxIcon icon, SyritiaMessageBoxResult defaultResult)
		{
			Dictionary<SyritiaMessageBoxResult, MessageBoxDefaultButton> defaultButtons = new Dictionary<SyritiaMessageBoxResult, MessageBoxDefaultButton>();

			MessageBoxButtons msgBox = MessageBoxButtons.OK;
			switch (button)
			{
				case SyritiaMessageBoxButton.YesNo:
					msgBox = MessageBoxButtons.YesNo;
					defaultButtons[SyritiaMessageBoxResult.Yes] = MessageBoxDefaultButton.Button1;
					defaultButtons[SyritiaMessageBoxResult.No] = MessageBoxDefaultButton.Button2;
					break;
				case SyritiaMessageBoxButton.YesNoCancel:
					msgBox = MessageBoxButtons.YesNoCancel;
					defaultButtons[SyritiaMessageBoxResult.Yes] = MessageBoxDefaultButton.Button1;
					defaultButtons[SyritiaMessageBoxResult.No] = MessageBoxDefaultButton.Button2;
					defaultButtons[SyritiaMessageBoxResult.Cancel] = MessageBoxDefaultButton.Button3;
					break;
				case SyritiaMessageBoxButton.OKCancel:
					msgBox = MessageBoxButtons.OKCancel;
					defaultButtons[SyritiaMessageBoxResult.OK] = MessageBoxDefaultButton.Button1;
					defaultButtons[SyritiaMessageBoxResult.Cancel] = MessageBoxDefaultButton.Button2;
					break;
				default:
					msgBox = MessageBoxButtons.OK;
					defaultButtons[SyritiaMessageBoxResult.OK] = MessageBoxDefaultButton.Button1;
					break;
			} 

			MessageBoxIcon msgIcon = MessageBoxIcon.None;
			switch (icon)
			{
				case SyritiaMessageBoxIcon.CriticalInformation:
					msgIcon = MessageBoxIcon.Asterisk;
					break;
				case SyritiaMessageBoxIcon.CriticalLuminous:
					msgIcon = MessageBoxIcon.Hand;
					break;
				case SyritiaMessageBoxIcon.CriticalWarning:
					msgIcon = MessageBoxIcon.Exclamation;
					break;
				case SyritiaMessageBoxIcon.Error:
					msgIcon = MessageBoxIcon.Hand;
					break;
				case SyritiaMessageBoxIcon.Information:
					msgIcon = MessageBoxIcon.Asterisk;
					break;
				case SyritiaMessageBoxIcon.Luminous:
					msgIcon = MessageBoxIcon.Question;
					break;
				case SyritiaMessageBoxIcon.Stop:
					msgIcon = MessageBoxIcon.Hand;
					break;
				case SyritiaMessageBoxIcon.Warning:
					msgIcon = MessageBoxIcon.Exclamation;
					break;
			}

			MessageBoxDefaultButton defaultButton;
			// Any defaultResult that is not valid for the chosen buttons, including the 0 passed
			// by the shorter overloads, falls back to the first button.
			if (!defaultButtons.TryGetValue(defaultResult, out defaultButton))
			{
				defaultButton = MessageBoxDefaultButton.Button1;
			}

			SyritiaMessageBoxResult ret = SyritiaMessageBoxResult.None;

			var retDr = MessageBox.Show(message, caption, msgBox, msgIcon, defaultButton);
			switch (retDr)
			{
				case DialogResult.Cancel:
					ret = SyritiaMessageBoxResult.Cancel;
					break;
				case DialogResult.OK:
					ret = SyritiaMessageBoxResult.OK;
					break;
				case DialogResult.Yes:
					ret = SyritiaMessageBoxResult.Yes;
					break;
				case DialogResult.No:
					ret = SyritiaMessageBoxResult.No;
					break;
				default:
					// Only Cancel, OK, Yes and No can come back from the button sets used above;
					// any other dialog result throws rather than being reported as None.
					throw new NotSupportedException("The returned dialog result is not supported");
			}

			return ret;
		}

		#endregion
	}
}
