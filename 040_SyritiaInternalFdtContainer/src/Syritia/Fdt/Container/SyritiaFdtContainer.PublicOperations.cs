using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Xml.Schema;
using System.Xml.XPath;
using Jigfdt.Fdt100;
using Jigfdt.FdtFa;
using Syritia.Fdt.Container.Events;
using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;
using Syritia.Internal.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container;
using Syritia.Components;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// SyritiaFdtContainer is an interface between FDT Applications and Router DTMs.
	/// It acts as the main shell of the FDT Frame. 
	/// It provides the standard FDT Container Application environment and DTMs use 
	/// the interfaces provided by this class to get access the FDT Application functionality.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[GuidAttribute( "e114800f-6229-468f-af70-2317a86e8335" )]
	[ComSourceInterfacesAttribute( typeof( Jigfdt.Fdt100.IFdtActiveXEvents ) )]
	[ComVisibleAttribute(true)]
	[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "System design intends for coupling to multiple systems" )]
	[SuppressMessage( "Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces", Justification = "WINDOWS: WF.2.0: FDT: To fulfill class design to different important methods" )]
	public partial class SyritiaFdtContainer : ISyritiaFdtContainer,
		IFdtContainer, IFdtTopology, IFdtDialog, IFdtActiveX, IFdtActiveX2,
		IFdtFaProcessImageControl, IFdtFaEvents,
		Jigfdt.FdtFa.IFdtProcessImageEvents,
		IDtmSingleDeviceDataAccessEvents,
		IDtmSingleInstanceDataAccessEvents,
		IDtmEvents,
		IDtmEvents2,
		IDisposable,
		IDtmAuditTrailEvents,
		IDtmScanEvents,
		IFieldbusInfo
	{
		#region Fields
		private string currentProgressedDtmProxySubText = "";
		/// <summary>
		/// Starts with zero capacity and grows as entries are added.
		/// </summary>
		private IList<string> delayParameterChangedEventList = new List<string>( 0 );
		private string _systemSenderTagGetProcessImage = string.Empty;
		/// <summary>
		/// Starts non-signalled, so any wait on it blocks until something sets it.
		/// </summary>
		private readonly ManualResetEvent _waitGetProcessImageParameterRequestWork = new ManualResetEvent( false );
		#endregion

		#region Constructors
		/// <summary>
		/// Retrieve an Instance of the fdt backend. You must call Initialize
		/// in order to do anything useful.
		/// </summary>
		public SyritiaFdtContainer(
			string userName,
			UserLevel userLevel,
			bool administrator,
			bool oemService,
			int maxCountDtmInstance,
			string xmlSchemaPath,
			bool privateDialogsEnabled,
			UIControlInvoker mainFormInvoker,
			ThreadUsage fdtOperationsThreadUsage,
			ThreadUsage onlineOperationsThreadUsage,
			ApartmentState threadApartmentState,
			IList<string> dtmFilterProgId )
		{
			// Created first because the managers built below take it, and later trace calls read
			// it.
			resourceManager = new ResourceManager( "Syritia.Fdt.Container.ContainerResource", Assembly.GetExecutingAssembly() );
			this.userName = userName;
			// The UI culture is taken from the thread that constructs the container, not from any
			// worker thread.
			currentUICultureInfo = Thread.CurrentThread.CurrentUICulture;
			// An empty user name is rejected like a null one. It is logged with a null resource
			// manager and a plain key.
			if ( string.IsNullOrEmpty( this.userName ) )
			{
				TraceWrapper.WriteMessageToLog( traceSource, null, "ArgumentNullException.UserName", TraceEventType.Error );
				throw new ArgumentNullException( "userName" );
			}
			this.mainFormInvoker = mainFormInvoker;
			// The invoker is required; it is handed to the UI control manager below.
			if ( null == this.mainFormInvoker )
			{
				TraceWrapper.WriteMessageToLog( traceSource, null, "ArgumentNullException.MainFormInvoker", TraceEventType.Error );
				throw new ArgumentNullException( "mainFormInvoker" );
			}
			this.administrator = administrator;
			this.oemService = oemService;
			isWorkInProgress = false;
			this.fdtOperationsThreadUsage = fdtOperationsThreadUsage;
			this.onlineOperationsThreadUsage = onlineOperationsThreadUsage;

			TraceWrapper.WriteMessageToLogDebug( traceSource, "SyritiaFdtContainer.SyritiaFdtContainer", TraceEventType.Verbose,
				userLevel.ToString(),
				this.administrator.ToString(),
				this.oemService.ToString(),
				xmlSchemaPath
			);

			this.threadApartmentState = threadApartmentState;

			// This must exist before Initialize is called, because Initialize reads InvokeRequired
			// from it. Thread handling is set up right away so that check works during
			// construction.
			methodExecutionManager = new MethodExecutionManager( resourceManager, this, 3 );
			methodExecutionManager.InitializeThreadHandling();

			showDtmControls = true;
			this.privateDialogsEnabled = privateDialogsEnabled;
			this.dtmFilterProgId = dtmFilterProgId;

			// Initialize runs while dtmCatalog is still unset here, and it is passed a null
			// catalog. The catalog is created further down. userLevel is assigned only after
			// Initialize returns.
			Initialize( xmlSchemaPath, null );
			this.userLevel = userLevel;

			// The initial capacities are only starting sizes; the tables grow as entries are
			// added.
			systemTagDtmProxyTable = new Dictionary<string, IDtmProxy>( 10 );
			idTagDtmProxyTable = new Dictionary<object, IProjectNode>( 10 );
			closedUIControlInvokeIdResultTable = new Dictionary<string, bool>( 2 );
			alreadyClosedControlInvokeIds = new List<string>( 3 );
			closingControlInvokeIds = new List<string>( 3 );

			dtmCatalog = new DtmCatalog( this );
			callbackManager = new CallbackManager();
			invokeIdObjectManager = new InvokeIdManager( resourceManager, 5 );
			invokeIdObjectManagerExternalApps = new InvokeIdManager( resourceManager, 5 );
			uiControlManager = new UIControlManager( resourceManager, methodExecutionManager, invokeIdObjectManager, this.mainFormInvoker );
			// Handlers are attached only after the manager exists. Dispose detaches them again.
			AttachUIControlManagerEvents();
			
			dtmManager = new DtmManager( this, maxCountDtmInstance );
			// Same order as above: the manager is created first, then its events are attached.
			AttachDtmManagerEvents();
			uiMenuManager = new UIMenuManager( this, resourceManager );

			frameInfo = "<?xml version=\"1.0\"?>" +
						"<FDT xmlns=\"x-schema:DTMEnvironmentSchema.xml\" xmlns:fdtvers=\"x-schema:DTMInformationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:fdtappid=\"x-schema:FDTApplicationIdSchema.xml\">" +
						"<FrameVersion>" +
						"<fdtvers:FDTVersion major=\"1\" minor=\"2\" release=\"1\" build=\"0\" />" +
						"</FrameVersion>" +
						"</FDT>";
			operationPhase = new OperationPhase( resourceManager, null );
			// A new container always starts in the Idle state.
			operationPhase.OperationState = OperationState.Idle;

		}

		/// <summary>
		/// Runs under a fixed default user at Service level, as neither administrator nor OEM
		/// service.
		/// </summary>
		public SyritiaFdtContainer(
			int maxCountDtmInstance,
			string xmlSchemaPath,
			bool privateDialogsEnabled,
			UIControlInvoker mainFormInvoker,
			ThreadUsage fdtOperationsThreadUsage,
			ThreadUsage onlineOperationsThreadUsage,
			ApartmentState threadApartmentState,
			IList<string> dtmFilterProgId )
			: this( "FdtDefaultUser", UserLevel.Service, false, false, maxCountDtmInstance, xmlSchemaPath, privateDialogsEnabled,
					mainFormInvoker, fdtOperationsThreadUsage, onlineOperationsThreadUsage, threadApartmentState, dtmFilterProgId )
		{

		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		public void Dispose()
		{
			// Only the managed path runs; there is no finalizer that calls Dispose(false).
			Dispose( true );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">Disposing of all managed resources</param>
		protected virtual void Dispose( bool disposing )
		{
			if ( disposing )
			{
				TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.Dispose", TraceEventType.Verbose );
				if ( null != project )
				{
					// Nodes are disposed in down-first order, so each child is handled before its
					// parent. The project itself is disposed afterwards.
					var nodeList = TreeMethods.TraversingTree( project, SearchType.All, NodeOrder.DownFirst, resourceManager );

					if ( null != nodeList && nodeList.Count > 0 )
					{
						foreach ( ProjectNode node in nodeList )
						{
							node.Dispose();
						}

						TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "NodeList.CountIs", nodeList.Count.ToString(), TraceEventType.Verbose );
					}

					// These event detaches run only when a project is loaded.
					DetachUIControlManagerEvents();
					DetachDtmManagerEvents();
					DetachUpdateCatalogBackgroundWorkerEvents();
					DetachVerifyProjectBackgroundWorkerEvents();
					DetachConnectProjectBackgroundWorkerEvents();
					DetachUploadParametersBackgroundWorkerEvents();
				}

				if ( null != project )
					project.Dispose();
					
				if ( null != currentProgressedDtmProxy )
					currentProgressedDtmProxy.Dispose();
				if ( null != dtmCatalog )
				{
					dtmCatalog.Dispose();
					DetachCatalogEvents();
				}
				if ( null != methodExecutionManager )
				{
					methodExecutionManager.Dispose();
					// Setting the field to null lets a second Dispose call skip it.
					methodExecutionManager = null;
				}
				if ( null != addDtmToCatalogBackgroundWorker )
				{
					addDtmToCatalogBackgroundWorker.Dispose();
					addDtmToCatalogBackgroundWorker = null;
				}
				if ( null != updateCatalogBackgroundWorker )
				{
					updateCatalogBackgroundWorker.Dispose();
					updateCatalogBackgroundWorker = null;
				}
				if ( null != verifyProjectBackgroundWorker )
				{
					verifyProjectBackgroundWorker.Dispose();
					verifyProjectBackgroundWorker = null;
				}
			}
		}
		#endregion

		#region IFdtTopology Members

		/// <summary>
		/// The frame provides the topology of hierarchical DTMs.
		/// </summary>
		// ReSharper disable once ExcessiveIndentation
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "WINDOWS: WF.2.0: FDT: To fulfill class design to different important methods" )]
		public void Initialize( string xmlSchemaPath, IDtmCatalog dtmCatalog )
		{
			// When called off the owning thread, the call is queued through the execution manager
			// and runs there. Otherwise it runs directly on the calling thread.
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] parameters = new object[] { xmlSchemaPath, dtmCatalog };
				methodExecutionManager.AddMethodQuery( InternalInitialize, parameters );
			}
			else
			{
				InternalInitialize( xmlSchemaPath, dtmCatalog );
			}
		}

		#endregion

		// ReSharper restore ExcessiveIndentation

		/// <summary>
		/// Authorize a user
		/// </summary>
		/// <param name="userLevel">The UserLevel from the DTM</param>
		/// <param name="administrator">Is the user an administrator ?</param>
		/// <param name="oemService">Is the user an OEM service user ?</param>
		/// <param name="userName">Name of the user</param>
		public bool AuthorizeUser( UserLevel userLevel, bool administrator, bool oemService, string userName )
		{
			// All four fields are assigned before the name is checked. When the name is null or
			// empty, the new level and flags stay in effect and the method still returns false.
			bool retVal = true;
			try
			{
				this.userLevel = userLevel;
				this.administrator = administrator;
				this.oemService = oemService;
				this.userName = userName;
				// An empty name is rejected the same way as a null one. The exception is caught
				// just below, so callers only see the false result.
				if ( string.IsNullOrEmpty( this.userName ) )
				{
					throw new ArgumentNullException( "userName" );
				}
			}
			catch ( System.ArgumentNullException ex )
			{
				TraceWrapper.WriteMessageToLog( traceSource, resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error );
				retVal = false;
			}
			return retVal;
		}
		/// <summary>
		/// Use this method in order to force the the name update depending the DTMs behavior.
		/// This method replaces FDT 1.2 CommitName in a non reentrancy safe way.
		/// </summary>
		/// <param name="projectNode">project node</param>
		public void ForceProjectNodeNameChanged( IProjectNode projectNode )
		{
			// Same marshalling pattern: off the owning thread, the work is queued instead of run
			// inline.
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] parameters = new object[] { projectNode };
				methodExecutionManager.AddMethodQuery( InternalForceProjectNodeNameChanged, parameters );
			}
			else
			{
				InternalForceProjectNodeNameChanged( projectNode );
			}
		}

		/// <summary>
		/// Use this method in order to force the topology update depending the DTMs behavior.
		/// This method replaces FDT 1.2 CommitNode in a non reentrancy safe way.
		/// </summary>
		/// <param name="projectNode">project node</param>
		public void ForceTopologyUpdate( IProjectNode projectNode )
		{
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] parameters = new object[] { projectNode };
				methodExecutionManager.AddMethodQuery( InternalForceTopologyUpdate, parameters );
			}
			else
			{
				InternalForceTopologyUpdate( projectNode );
			}
		}

		/// <summary>
		/// Get a DTM proxy by system tag (connected DTM instances only)
		/// </summary>
		/// <param name="systemTag">System tag to be found</param>
		/// <returns>The requested DTM in project or null if not found</returns>
		public IDtmProxy GetDtmProxyBySystemTag( string systemTag )
		{
			// This call is made on the calling thread, with no marshalling through the execution
			// manager.
			return InternalGetdtmProxyBySystemTag( systemTag );
		}

		/// <summary>
		/// Get a DTM proxy by Id tag 
		/// </summary>
		/// <param name="idTag">Id tag to be found</param>
		/// <returns>The requested DTM in project or null if not found</returns>
		public IDtmProxy GetDtmProxyByIdTag( object idTag )
		{
			IDtmProxy retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { idTag };
				retObject = ( IDtmProxy )methodExecutionManager.AddMethodQuery( InternalGetdtmProxyByIdTag, param );
			}
			else
			{
				retObject = InternalGetdtmProxyByIdTag( idTag );
			}
			return retObject;
		}

		/// <summary>
		/// Create a new FDT-Project.
		/// </summary>
		/// <param name="projectName">The new project name.</param>
		/// <returns>True if new project were successfully created</returns>
		public bool CreateProject( string projectName )
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { projectName };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalCreateProject, param );
				// A missing result from the queued call is treated as a failure.
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				retObject = InternalCreateProject( projectName );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Load a FDT-Project.
		/// </summary>
		/// <param name="project">The loaded project.</param>
		/// <returns>True if the project was successfully loaded.</returns>
		public bool LoadProject( IProject project )
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { project };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalLoadProject, param );
				// A missing result counts as a failed load.
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				retObject = InternalLoadProject( project );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Load a FDT-Project without open DTM plugin.
		/// </summary>
		/// <param name="fdtProject">The loaded project.</param>
		/// <returns>True if the project was successfully loaded.</returns>
		public bool LoadProjectSilent( IProject fdtProject, CancellationToken cancellationToken = default )
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				// The cancellation token travels with the queued parameters, so the marshalled
				// call can observe it too.
				var param = new object[] { fdtProject, cancellationToken };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalLoadProjectSilent, param );
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				retObject = InternalLoadProjectSilent( fdtProject, cancellationToken );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Save the previously loaded FDT-Project.
		/// </summary>
		/// <returns>The saved project.</returns>
		public IProject SaveProject()
		{
			IProject retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { };
				retObject = ( IProject )methodExecutionManager.AddMethodQuery( InternalSaveProject, param );
			}
			else
			{
				retObject = InternalSaveProject();
			}
			return retObject;
		}

		/// <summary>
		/// Save the  FDT-Project.
		/// </summary>
		/// <param name="fdtProject">The FDT Project.</param>
		/// <returns>True if the project has been successfully saved.</returns>
		public bool SaveProject( IProject fdtProject )
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { fdtProject };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalSaveFdtProject, param );
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				retObject = InternalSaveFdtProject( fdtProject );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Export the complete project path as string.
		/// </summary>
		/// <returns>The full project path.</returns>
		public string ExportProject()
		{
			string retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { };
				retObject = ( string )methodExecutionManager.AddMethodQuery( InternalExportProject, param );
			}
			else
			{
				retObject = InternalExportProject();
			}
			return retObject;
		}

		/// <summary>
		/// Function is required if an application provides own Save / Close dialogs.
		/// </summary>
		/// <returns>True if the project is prepared to be closed.</returns>
		public bool PrepareToCloseProject()
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalPrepareToCloseProject, param );
				if ( !retObject.HasValue )
				{
					// Unlike create and load, a missing result here counts as ready to close.
					retObject = true;
				}
			}
			else
			{
				retObject = InternalPrepareToCloseProject();
			}
			return retObject.Value;
		}

		/// <summary>
		/// Closes previously loaded FDT-Project.
		/// </summary>
		/// <returns>True if the project were closed.</returns>
		public bool CloseProject()
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalCloseProject, param );
				if ( !retObject.HasValue )
				{
					// A missing result counts as a successful close.
					retObject = true;
				}
			}
			else
			{
				retObject = InternalCloseProject();
			}
			return retObject.Value;
		}

		/// <summary>
		/// Close the passed project silently, no DTM will be closed.
		/// </summary>
		/// <returns>True if the project were closed.</returns>
		public bool CloseProjectSilent( IProject fdtProject )
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { fdtProject };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalCloseProjectSilent, param );
				if ( !retObject.HasValue )
				{
					retObject = true;
				}
			}
			else
			{
				retObject = InternalCloseProjectSilent( fdtProject );
			}

			// The event is raised on the calling thread after the close, whether or not it
			// succeeded, and carries the result.
			var progress = new ProjectClosedSilentEventArgs( fdtProject, retObject.Value );
			OnProjectClosedSilent( progress );

			return retObject.Value;
		}

		/// <summary>
		/// Start asynchronously the verification, all project data will be verified for
		/// complete and consistent.
		/// </summary>
		/// 
		/// <remarks>
		/// Triggers ProjectEvents.VerifyProject(object sender, EventArgs e)
		/// </remarks>
		public void StartVerifyProject()
		{
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.StartVerifyProject", TraceEventType.Verbose );
			if ( null == verifyProjectBackgroundWorker )
			{
				verifyProjectBackgroundWorker = new BackgroundWorker();
				verifyProjectBackgroundWorker.WorkerReportsProgress = true;
				verifyProjectBackgroundWorker.WorkerSupportsCancellation = true;
			}
			else if ( verifyProjectBackgroundWorker.IsBusy )
			{
				return;
			}
			// Handlers are attached on every start, not only when the worker is first created.
			AttachVerifyProjectBackgroundWorkerEvents();
			canCancelVerifyProject = true;
			// The worker is handed whatever project is loaded at the moment of the call.
			verifyProjectBackgroundWorker.RunWorkerAsync( project );
		}

		/// <summary>
		/// Aborts the asynchronously the verification project operation.
		/// </summary>
		public void AbortVerifyProject()
		{
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.AbortVerifyProject", TraceEventType.Verbose );
			// Cancellation is requested at most once per start, because the flag is cleared right
			// after.
			if ( true == canCancelVerifyProject )
			{
				verifyProjectBackgroundWorker.CancelAsync();
				canCancelVerifyProject = false;
			}
		}

		/// <summary>
		/// Start asynchronously to connect all DTMs, depends on the online operation thread usage.
		/// </summary>
		/// 
		/// <remarks>
		/// Triggers ProjectEvents.ConnectProject(object sender, EventArgs e)
		/// </remarks>
		public void StartConnectProject( IProjectNode currentNode )
		{
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.StartConnectProject", TraceEventType.Verbose );
			if ( null == connectProjectBackgroundWorker )
			{
				connectProjectBackgroundWorker = new BackgroundWorker();
				connectProjectBackgroundWorker.WorkerReportsProgress = true;
				connectProjectBackgroundWorker.WorkerSupportsCancellation = true;
			}
			else if ( connectProjectBackgroundWorker.IsBusy )
			{
				return;
			}
			AttachConnectProjectBackgroundWorkerEvents();
			canCancelConnectProject = true;
			// The node given here is passed to the worker as its argument.
			connectProjectBackgroundWorker.RunWorkerAsync( currentNode );
		}

		/// <summary>
		/// Aborts the asynchronously to connect DTMs operation.
		/// </summary>
		public void AbortConnectProject()
		{
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.AbortConnectProject", TraceEventType.Verbose );
			if ( true == canCancelConnectProject )
			{
				connectProjectBackgroundWorker.CancelAsync();
				canCancelConnectProject = false;
			}
		}

		/// <summary>
		/// Start asynchronously to connect unique DTM, depends on the online operation thread usage.
		/// </summary>
		/// 
		/// <remarks>
		/// Triggers ProjectEvents.ConnectProject(object sender, EventArgs e)
		/// </remarks>
		public void StartConnect( IProjectNode currentNode )
		{
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.StartConnect", TraceEventType.Verbose );
			if ( null == connectBackgroundWorker )
			{
				connectBackgroundWorker = new BackgroundWorker();
				connectBackgroundWorker.WorkerReportsProgress = true;
				connectBackgroundWorker.WorkerSupportsCancellation = true;
			}
			else if ( connectBackgroundWorker.IsBusy )
			{
				return;
			}
			AttachConnectBackgroundWorkerEvents();
			canCancelConnect = true;
			connectBackgroundWorker.RunWorkerAsync( currentNode );
		}

		/// <summary>
		/// Aborts the asynchronously to connect unique DTM operation.
		/// </summary>
		public void AbortConnect()
		{
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.AbortConnect", TraceEventType.Verbose );
			if ( true == canCancelConnect )
			{
				connectBackgroundWorker.CancelAsync();
				canCancelConnect = false;
			}
		}

		/// <summary>
		/// Start asynchronously to disconnect all DTMs, depends on the online operation thread usage.
		/// </summary>
		/// 
		/// <remarks>
		/// Triggers ProjectEvents.DisConnectProject(object sender, EventArgs e)
		/// </remarks>
		public void StartDisConnectProject( IProjectNode currentNode )
		{
			// The trace key names the connect operation, not the disconnect operation.
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.StartConnectProject", TraceEventType.Verbose );
			if ( null == disconnectProjectBackgroundWorker )
			{
				disconnectProjectBackgroundWorker = new BackgroundWorker();
				disconnectProjectBackgroundWorker.WorkerReportsProgress = true;
				disconnectProjectBackgroundWorker.WorkerSupportsCancellation = true;
			}
			else if ( disconnectProjectBackgroundWorker.IsBusy )
			{
				return;
			}
			AttachDisConnectProjectBackgroundWorkerEvents();
			canCancelDisConnectProject = true;
			disconnectProjectBackgroundWorker.RunWorkerAsync( currentNode );
		}

		/// <summary>
		/// Aborts the asynchronously to disconnect DTMs operation.
		/// </summary>
		public void AbortDisConnectProject()
		{
			TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.AbortDisConnectProject", TraceEventType.Verbose );
			if ( true == canCancelDisConnectProject )
			{
				disconnectProjectBackgroundWorker.CancelAsync();
				canCancelDisConnectProject = false;
			}
		}

		/// <summary>
		/// Load a state-retaining DTM catalog.
		/// </summary>
		/// <param name="dtmTypes">The state-retaining DTM catalog.</param>
		/// <returns>True if catalog were successfully loaded.</returns>
		public bool LoadCatalog( IList<IDtmProxy> dtmTypes )
		{
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { dtmTypes };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalLoadCatalog, param );
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				retObject = InternalLoadCatalog( dtmTypes );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Save the actual data of the loaded catalog.
		/// </summary>
		/// <returns>Returning the updated state-retaining DTM catalog.</returns>
		public IList<IDtmProxy> SaveCatalog()
		{
			IList<IDtmProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { };
				retObject = ( IList<IDtmProxy> )
					methodExecutionManager.AddMethodQuery( InternalSaveCatalog, param );
			}
			else
			{
				retObject = InternalSaveCatalog();
			}
			return retObject;
		}

		/// <summary>
		/// This function adds a DTM to the existing catalog if not already part of it.
		/// Only one specific and explicit DTM could be added at any time.
		/// </summary>
		/// <param name="progId">The single DTM to be added.</param>
		public void AddDtmToCatalog( string progId )
		{
			// ReSharper disable once ExcessiveIndentation
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { progId };
				methodExecutionManager.AddMethodQuery( InternalAddDtmToCatalog, param );
			}
			else
			{
				InternalAddDtmToCatalog( progId );
			}

		}

		/// <summary>
		/// Start asynchronously the catalog update process.
		/// </summary>
		public void StartUpdateCatalog()
		{
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { };
				methodExecutionManager.AddMethodQuery( InternalStartUpdateCatalog, param );
			}
			else
			{
				InternalStartUpdateCatalog();
			}
		}
		/// <summary>
		/// Performs the catalog update process synchronous.
		/// </summary>
		public void StartUpdateCatalogSynchronous()
		{
			// The handlers run directly on the calling thread, with a null sender and 0 as the
			// work argument. This blocks until the update has finished.
			updateCatalogBackgroundWorker_DoWork( null, new DoWorkEventArgs( 0 ) );
			// Completion is reported with no error, no result and no cancellation, whatever the
			// update did.
			updateCatalogBackgroundWorker_RunWorkerCompleted( null, new RunWorkerCompletedEventArgs( null, null, false ) );
		}
		/// <summary>
		/// Abort the actual asynchronous catalog update process.
		/// </summary>
		public void AbortUpdateCatalog()
		{
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { };
				methodExecutionManager.AddMethodQuery( InternalAbortUpdateCatalog, param );
			}
			else
			{
				InternalAbortUpdateCatalog();
			}
		}

		/// <summary>
		/// Get list of allowed FdtChannels as child of the parent. 
		/// </summary>
		/// <param name="parent">Allowed channels for the parent</param>
		/// <param name="child">Allowed channels for the child</param>
		/// <returns>List of allowed FDt Channel</returns>
		public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForAddChildOperation( IDtmProxy parent, IDtmProxy child )
		{
			IList<IFdtChannelProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				// Add, move and copy all go through the same internal query with the same
				// arguments.
				object[] param = new object[] { parent, child, };
				retObject = 
					methodExecutionManager.AddMethodQuery( InternalGetListOfFdtChannelProxyUsableForOperation, param ) as IList<IFdtChannelProxy>;
			}
			else
			{
				retObject = InternalGetListOfFdtChannelProxyUsableForOperation( parent, child );
			}
			return retObject;
		}

		/// <summary>
		/// Get list of allowed FdtChannels as child of the parent. 
		/// </summary>
		/// <param name="parent">Allowed channels for the parent</param>
		/// <param name="child">Allowed channels for the child</param>
		/// <returns>List of allowed FDt Channel</returns>
		public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForMoveChildOperation( IDtmProxy parent, IDtmProxy child )
		{
			IList<IFdtChannelProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { parent, child, };
				retObject = 
					methodExecutionManager.AddMethodQuery( InternalGetListOfFdtChannelProxyUsableForOperation, param ) as IList<IFdtChannelProxy>;
			}
			else
			{
				retObject = InternalGetListOfFdtChannelProxyUsableForOperation( parent, child );
			}
			return retObject;
		}

		/// <summary>
		/// Get list of allowed FdtChannels as child of the parent. 
		/// </summary>
		/// <param name="parent">Allowed channels for the parent</param>
		/// <param name="child">Allowed channels for the child</param>
		/// <returns>List of allowed FDt Channel</returns>
		public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForCopyChildOperation( IDtmProxy parent, IDtmProxy child )
		{
			IList<IFdtChannelProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { parent, child, };
				retObject = 
					methodExecutionManager.AddMethodQuery( InternalGetListOfFdtChannelProxyUsableForOperation, param ) as IList<IFdtChannelProxy>;
			}
			else
			{
				retObject = InternalGetListOfFdtChannelProxyUsableForOperation( parent, child );
			}
			return retObject;
		}

		/// <summary>
		/// Get list of allowed FdtChannels as child of the parent. 
		/// </summary>
		/// <param name="parent">Allowed channels for the parent</param>
		/// <returns>List of allowed FDt Channel</returns>
		public IList<IFdtChannelProxy> GetListOfFdtChannelProxyUsableForPasteOperation( IDtmProxy parent )
		{
			IList<IFdtChannelProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				// The second argument is always true here, both when queued and when called
				// directly.
				object[] param = new object[] { parent, true };
				retObject = 
					methodExecutionManager.AddMethodQuery( InternalGetListOfFdtChannelProxyUsableForPasteOperation, param ) as IList<IFdtChannelProxy>;
			}
			else
			{
				retObject = InternalGetListOfFdtChannelProxyUsableForPasteOperation( parent, true );
			}
			return retObject;

		}

		/// <summary>
		/// Gets list of known DTMs that supports IFdtIdTag interface and requires that interface on parent DTM for the add child operation
		/// </summary>
		/// <param name="child">DTM to be added</param>
		/// <returns>List of DTM that requires idTag for communication</returns>
		public IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForAddChildOperation( IDtmProxy child )
		{
			IList<IDtmProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				// Add, move and copy all use the same internal query, with true as the second
				// argument.
				object[] param = new object[] { child, true };
				retObject = methodExecutionManager.AddMethodQuery( InternalGetListOfDtmProxyRequiringIdTagForOperation, param )
				            as IList<IDtmProxy>;
			}
			else
			{
				retObject = InternalGetListOfDtmProxyRequiringIdTagForOperation( child, true );
			}
			return retObject;
		}

		/// <summary>
		/// Gets list of known DTMs that supports IFdtIdTag interface and requires that interface on parent DTM for the move child operation
		/// </summary>
		/// <param name="child">DTM to be added</param>
		/// <returns>List of DTM that requires idTag for communication</returns>
		public IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForMoveChildOperation( IDtmProxy child )
		{
			IList<IDtmProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { child, true };
				retObject = methodExecutionManager.AddMethodQuery( InternalGetListOfDtmProxyRequiringIdTagForOperation, param )
				            as IList<IDtmProxy>;
			}
			else
			{
				retObject = InternalGetListOfDtmProxyRequiringIdTagForOperation( child, true );
			}
			return retObject;

		}

		/// <summary>
		/// Gets list of known DTMs that supports IFdtIdTag interface and requires that interface on parent DTM for the copy child operation
		/// </summary>
		/// <param name="child">DTM to be added</param>
		/// <returns>List of DTM that requires idTag for communication</returns>
		public IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForCopyChildOperation( IDtmProxy child )
		{
			IList<IDtmProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { child, true };
				retObject = methodExecutionManager.AddMethodQuery( InternalGetListOfDtmProxyRequiringIdTagForOperation, param )
				            as IList<IDtmProxy>;
			}
			else
			{
				retObject = InternalGetListOfDtmProxyRequiringIdTagForOperation( child, true );
			}
			return retObject;
		}

		/// <summary>
		/// Gets list of known DTMs that supports IFdtIdTag interface and requires that interface on parent DTM for the paste child operation
		/// </summary>
		/// <returns>List of DTM that requires idTag for communication</returns>
		public IList<IDtmProxy> GetListOfDtmProxyRequiringIdTagForPasteOperation()
		{
			IList<IDtmProxy> retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				// With no child, the queued path passes null as the child, like the direct path.
				object[] param = new object[] { null, true };
				retObject = methodExecutionManager.AddMethodQuery( InternalGetListOfDtmProxyRequiringIdTagForOperation, param )
				            as IList<IDtmProxy>;
			}
			else
			{
				retObject = InternalGetListOfDtmProxyRequiringIdTagForOperation( null, true );
			}
			return retObject;
		}

		/// <summary>
		/// SetDtmStateChangedEx is called from within the DTM in order to refresh the DTM icon on the project tree.
		/// </summary>
		/// <param name="systemTag">System tag value that uniquely identifies each node DTM in the project tree.</param>
		/// <param name="iconName">The new name of the icon for the DTM.</param>
		/// <param name="message">Text will be the shown tooltip as feedback about the state of the DTM.</param>
		/// <returns>True if successful. False: systemTag failed</returns>
		public bool SetDtmStateChangedEx( string systemTag, string iconName, string message )
		{
			bool retVal = true;
			try
			{
				// A null or empty tag is logged and reported as false, not thrown to the caller.
				if ( string.IsNullOrEmpty( systemTag ) )
				{
					throw new ArgumentNullException( "systemTag" );
				}
				TraceWrapper.WriteMessageToLogDebug( traceSource, resourceManager, "SyritiaFdtContainer.SetDtmStateChangedEx", TraceEventType.Verbose );
				// Only a proxy of the concrete DtmProxy type can be updated. A tag that is
				// unknown, or that belongs to another implementation, gives false.
				DtmProxy nodeProxy = GetDtmProxyBySystemTag( systemTag ) as DtmProxy;
				if ( nodeProxy != null )
				{
					TraceWrapper.WriteMessageToLog( traceSource, resourceManager, "SyritiaFdtContainer.SetDtmStateChangedEx", nodeProxy.Name, TraceEventType.Information );
					// Both values are stored before the event is raised, so handlers see the new
					// icon and tooltip.
					nodeProxy.OverIconName = iconName;
					nodeProxy.Tooltip = message;
					OnDTMStateChangedEx( new DTMStateChangedExEventArgs( nodeProxy ) );
					return true;
				}
				else
				{
					return false;
				}
			}
			catch ( ArgumentNullException ex )
			{
				TraceWrapper.WriteMessageToLog( traceSource, null, "ArgumentNullException.SyritiaFdtContainer", ex.Message, TraceEventType.Error );
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// Call this method to add a DTM to the project.
		/// </summary>
		/// <param name="parent">Parent of the DTM to be added</param>
		/// <param name="child">DTM to be added</param>
		/// <returns>true if successful otherwise false</returns>
		public bool AddChild( IFdtChannelProxy parent, IDtmProxy child )
		{
			// An empty list means no id tag is given. The value -1 is passed through unchanged to
			// the internal add.
			IList<object> idTagList = new List<object>( 0 );

			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { parent, child, -1, idTagList };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalAddChild, param );
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				// A direct call passes the same argument set as the queued path.
				retObject = InternalAddChild( parent, child, -1, idTagList );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Call this method to add a DTM to the project.
		/// </summary>
		/// <param name="parent">Project node the DTM will be added to</param>
		/// <param name="child">DTM to be added</param>
		/// <returns>true if successful otherwise false</returns>
		public bool AddChild( IProject parent, IDtmProxy child )
		{
			IList<object> idTagList = new List<object>( 0 );
			
			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { parent, child, -1, idTagList };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalAddChild, param );
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				retObject = InternalAddChild( parent, child, -1, idTagList );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Call this method to add a DTM to the project.
		/// </summary>
		/// <param name="parent">Project node the DTM will be added to</param>
		/// <param name="child">DTM to be added</param>
		/// <param name="idTag">The idTag of the child DTM.</param>
		/// <returns>true if successful otherwise false</returns>
		public bool AddChild( IFdtChannelProxy parent, IDtmProxy child, object idTag )
		{
			// Capacity 1 because exactly one tag is added.
			IList<object> idTagList = new List<object>( 1 );
			// A null idTag is rejected before anything is queued, so the exception is thrown on
			// the caller's own thread.
			if ( idTag == null )
			{
				TraceWrapper.WriteMessageToLog( traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error );
				throw new ArgumentNullException( "idTag" );
			}
			idTagList.Add( idTag );

			bool? retObject;
			if ( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { parent, child, -1, idTagList };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalAddChild, param );
				if ( !retObject.HasValue )
				{
					retObject = false;
				}
			}
			else
			{
				retObject = InternalAddChild( parent, child, -1, idTagList );
			}
			return retObject.Value;
		}

		/// <summary>
		/// Call this method to add a DTM to the project.
		/// </summary>
		/// <param name="parent">Project node the DTM will be added to</param>
		/// <param name="child">DTM to be added</param>
		/// <param name="idTag">The idTag of the child DTM.</param>
		/// <returns>true if successful otherwise false</returns>
		public bool AddChild( IProject parent, IDtmProxy child, object idTag )
		{
			// Same rule as the channel overload: exactly one non-null tag.
			IList<object> idTagList = new List<object>( 1 );
			// The check comes before any marshalling, so a queued call never receives a null tag.
			if ( idTag == null )
			{
				TraceWrapper.WriteMessageToLog( traceSource, resourceManager, "ArgumentNullException.IdTag", TraceEventType.Error );
				throw new ArgumentNullException( "idTag" );
			}
			idTagList.Add( idTag );

			bool? retObject;
			if( methodExecutionManager.InvokeRequired )
			{
				object[] param = new object[] { parent, child, -1, idTagList };
				retObject = ( bool? )methodExecutionManager.AddMethodQuery( InternalAddChild, param );
				if ( !retObject.HasValue )
				{
					// A missing result from the queued add counts as a failure.
					retObject = false;
				}
			}
			else
			{
				retObject = InternalAddChild( parent, child, -1, idTagList );
			}
			return retObject.Value;
		}
	}
}
