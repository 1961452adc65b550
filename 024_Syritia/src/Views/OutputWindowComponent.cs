/*
 * Routes messages from other components to the pages of an output window and to any registered
 * message subscriptions. When framework startup is completing, one MessageLog is created per
 * configured tab, or a single "CommonPage" log if no tabs are configured, and each is wrapped in a
 * MessageLogTracer that callers receive. Until the UI framework's Loaded event fires, each
 * MessageLog queues its messages. When Loaded fires, each log is attached to its output window
 * page and its queue is drained into that page. Show requests made before the output window exists
 * are remembered and replayed once it is found.
 */
using System;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.UIFramework;
using Syritia.Internal.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using static Syritia.Internal.Views.Tracing;
using System.Diagnostics;
using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace Syritia.Views
{
	/// <summary>
	/// This component connects the message logs of all output window categories to the output window
	/// and provides the message log services to the other components.
	/// </summary>
	[SyritiaComponentConfiguration("Syritia.OutputWindow.Tabs", typeof(OutputWindowTabConfiguration))]
	[SyritiaComponentService(typeof(Syritia.Components.IMessageLogAccessService))]
	[SyritiaComponentService(typeof(Syritia.Components.IMessageLogs2))]
	public sealed class OutputWindowComponent : SyritiaComponent, IMessageLogs2, IMessageLogAccessService
	{
		/// <summary>
		/// Per-category message log. Every call goes down one of two paths: while no inner log is
		/// set, the message is built into a MessageItem and queued; once InnerMessageLog is set,
		/// the call is forwarded to that inner log. In both cases the component's AddMessage is
		/// also called, so subscriptions see the message either way. Localizable messages are
		/// looked up in the culture chosen by the constructor and then formatted with the invariant
		/// culture.
		/// </summary>
		class MessageLog : IMessageLog2
		{
			// Members -------------------------------------------------------------
			private IMessageLog2 msgLog;								// The inner message log
			private ICommonResourceService2 crs;
			private ISyritiaConfigurationService confService;
			private bool showTime;
			private OutputWindowComponent component;
			/// <summary>
			/// Starts as the current UI culture, and the constructor may replace it. It is used
			/// only to look up localizable message resources, not to format the parameters.
			/// </summary>
			private CultureInfo culture = CultureInfo.CurrentUICulture;
			/// <summary>
			/// Non-generic queue of MessageItem objects, written by any thread through
			/// anyThreadAddMessage and read by EmptyQueue. Every access locks its SyncRoot.
			/// </summary>
			private Queue messageItemBuffer = new Queue();

			// Construction/destruction --------------------------------------------
			// ---------------------------------------------------------------------
			// MessageLog
			public MessageLog(ICommonResourceService2 crs, ISyritiaConfigurationService confService, OutputWindowComponent component)
			{
				this.component = component;
				this.crs = crs;
				this.confService = confService;
				// A missing "Syritia.OutputWindow" configuration leaves showTime false, so
				// messages get no timestamp.
				OutputWindowConfiguration c = (OutputWindowConfiguration) confService.ReadConfiguration("Syritia.OutputWindow");
				if (c != null && c.ShowTime)
					showTime = true;
				object o = confService.ReadConfiguration("Syritia.OutputWindowSettings");
				if (o!=null)
				{
					OutputWindowSettingsConfiguration settings=(OutputWindowSettingsConfiguration)o;
					// An empty or absent Language keeps CurrentUICulture. A name that
					// CultureInfo.GetCultureInfo does not recognise throws from this constructor.
					if ((!string.IsNullOrEmpty(settings.Language)))
						culture=CultureInfo.GetCultureInfo(settings.Language);
				}
			}

			// Interface IMessageLog2 ----------------------------------------------
			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, Uri jumpUri, MessageSeverity severity)
			{
				// The same pattern repeats in each Message overload: queue while no page is
				// attached, otherwise forward to the page. The queued item gets an empty resource
				// id because this is not a localizable message.
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, null, jumpUri, null, severity, null);
				else
					this.msgLog.Message(messageText,jumpUri,severity);
				// Runs whether the message was queued or forwarded, so subscribers are notified
				// even before the output window exists.
				component.AddMessage(messageText, severity, jumpUri, null, null);
			}
		
			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, MessageSeverity severity)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, null, null, null, severity, null);
				else
					this.msgLog.Message(messageText, severity);
				component.AddMessage(messageText, severity, null, null, null);
			}

			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, Uri jumpUri)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, null, jumpUri, null, MessageSeverity.None, null);
				else
					this.msgLog.Message(messageText, jumpUri);
				component.AddMessage(messageText, MessageSeverity.None, jumpUri, null, null);
			}
		
			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, null, null, null, MessageSeverity.None, null);
				else
					this.msgLog.Message(messageText);
				component.AddMessage(messageText, MessageSeverity.None, null, null, null);
			}

			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, object tag)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, tag, null, null, MessageSeverity.None, null);
				else
					this.msgLog.Message(messageText, tag);
				component.AddMessage(messageText, MessageSeverity.None, null, null, tag);
			}

			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, tag, jumpUri, null, severity, null);
				else
					this.msgLog.Message(messageText, tag, jumpUri, severity);
				component.AddMessage(messageText, severity, jumpUri, null, tag);
			}

			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, object tag, MessageSeverity severity)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, tag, null, null, severity, null);
				else
					this.msgLog.Message(messageText, tag, severity);
				component.AddMessage(messageText, severity, null, null, tag);
			}

			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, object tag, Uri jumpUri)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, tag, jumpUri, null, MessageSeverity.None, null);
				else
					this.msgLog.Message(messageText, tag, jumpUri);
				component.AddMessage(messageText, MessageSeverity.None, jumpUri, null, tag);
			}
		
			// ---------------------------------------------------------------------
			// Message
			void IMessageLog2.Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
			{
				if (msgLog == null)
					anyThreadAddMessage(messageText, string.Empty, tag, jumpUri, helpUri, severity, null);
				else
					this.msgLog.Message(messageText, tag, jumpUri, helpUri, severity);
				component.AddMessage(messageText, severity, jumpUri, helpUri, tag);
			}

			// ---------------------------------------------------------------------
			// FormattedMessage
			void IMessageLog2.FormattedMessage(string messageText, params object[] parameters)
			{
				if (msgLog == null)
				{
					// Formatting happens only on the queued path, because a queued MessageItem
					// needs the final text. On the forwarded path the inner log receives the raw
					// format string and the parameters.
					string text=string.Format(CultureInfo.InvariantCulture, messageText, parameters);
					anyThreadAddMessage(text, string.Empty, null, null, null, MessageSeverity.None, parameters);
				}
				else
					this.msgLog.FormattedMessage(messageText, parameters);
				// Subscribers receive messageText exactly as the caller passed it, not the text
				// formatted above.
				component.AddMessage(messageText, MessageSeverity.None, null, null, null);
			}

			// ---------------------------------------------------------------------
			// FormattedMessage
			void IMessageLog2.FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
			{
				if (msgLog == null)
				{
					string text = string.Format(CultureInfo.InvariantCulture, messageText, parameters);
					anyThreadAddMessage(text, string.Empty, null, null, null, severity, parameters);
				}
				else
					this.msgLog.FormattedMessage(messageText, severity, parameters);
				component.AddMessage(messageText, severity, null, null, null);
			}

			// ---------------------------------------------------------------------
			// FormattedMessage
			void IMessageLog2.FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
			{
				if (msgLog == null)
				{
					string text = string.Format(CultureInfo.InvariantCulture, messageText, parameters);
					anyThreadAddMessage(text, string.Empty, tag, jumpUri, helpUri, severity, parameters);
				}
				else
					this.msgLog.FormattedMessage(messageText, tag, jumpUri, helpUri, severity, parameters);
				component.AddMessage(messageText, severity, jumpUri, helpUri, tag);
			}

			// ---------------------------------------------------------------------
			// LocalizableMessage
			void IMessageLog2.LocalizableMessage(string resourceIdentifier, params object[] parameters)
			{
				// The resource identifier is passed twice to GetString. The resolved text is then
				// used as a composite format string, so a text such as "Saved {0} files" with
				// parameters {3} becomes "Saved 3 files".
				string text=this.crs.GetString(resourceIdentifier, resourceIdentifier, culture);
				string messageText= string.Format(CultureInfo.InvariantCulture, text, parameters);

				// Queued items keep resourceIdentifier and parameters alongside the
				// already-localized text.
				if (msgLog == null)
					anyThreadAddMessage(messageText, resourceIdentifier, null, null, null, MessageSeverity.None, parameters);
				else
					this.msgLog.LocalizableMessage(resourceIdentifier, parameters);
				component.AddMessage(messageText, MessageSeverity.None, null, null, null);
			}

			// ---------------------------------------------------------------------
			// LocalizableMessage
			void IMessageLog2.LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
			{
				string text=this.crs.GetString(resourceIdentifier, resourceIdentifier, culture);
				string messageText= string.Format(CultureInfo.InvariantCulture, text, parameters);

				// Same lookup and queue-or-forward flow as the overload above, with the severity
				// carried through.
				if (msgLog == null)
					anyThreadAddMessage(messageText, resourceIdentifier, null, null, null, severity, parameters);
				else
					this.msgLog.LocalizableMessage(resourceIdentifier, severity, parameters);
				component.AddMessage(messageText, severity, null, null, null);
			}

			// ---------------------------------------------------------------------
			// LocalizableMessage
			void IMessageLog2.LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
			{
				string text=this.crs.GetString(resourceIdentifier, resourceIdentifier, culture);
				string messageText= string.Format(CultureInfo.InvariantCulture, text, parameters);

				// Same flow, additionally carrying tag, jump and help URIs into the queued item or
				// the forwarded call.
				if (msgLog == null)
					anyThreadAddMessage(messageText, resourceIdentifier, tag, jumpUri, helpUri, severity, parameters);
				else
					this.msgLog.LocalizableMessage(resourceIdentifier, tag, jumpUri, helpUri, severity, parameters);
				component.AddMessage(messageText, severity, jumpUri, helpUri, tag);
			}
		
			// Helpers -------------------------------------------------------------
			// ---------------------------------------------------------------------
			// anyThreadAddMessage
			private void anyThreadAddMessage(string messageText, string resourceId, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, Object[] parameters)
			{
				MessageItem item;

				// With ShowTime set, the time is captured here, when the message is produced, not
				// when the queue is drained. "{0:T}" uses the current culture's long time pattern,
				// for example "14:05:09" for an English culture.
				if (showTime){
					item=new MessageItem(messageText, resourceId, String.Format(CultureInfo.CurrentCulture,"{0:T}",DateTime.Now), tag, jumpUri, helpUri, severity, parameters);
				}else{
					item = new MessageItem(messageText, resourceId, tag, jumpUri, helpUri, severity, parameters);
				}
				
				// Only the enqueue itself is locked, so building the MessageItem does not hold up
				// other producers or EmptyQueue.
				lock (this.messageItemBuffer.SyncRoot)
				{
					this.messageItemBuffer.Enqueue(item);
				}
			}
		
			// ---------------------------------------------------------------------
			// EmptyQueue
			internal void EmptyQueue(IMessageView messageView)
			{
				int count;
				MessageItem item;
				lock (this.messageItemBuffer.SyncRoot)
				{
					// The count is sampled under the lock. If the queue is empty at this point the
					// loop never runs and messageView is not touched.
					count = this.messageItemBuffer.Count;
				}
				// After each dequeue the count is re-read, so items enqueued by other threads
				// while draining are also delivered before the method returns.
				while (count > 0)
				{
					lock (this.messageItemBuffer.SyncRoot)
					{
						item = this.messageItemBuffer.Dequeue() as MessageItem;
						count = this.messageItemBuffer.Count;
					}

					// The item is added outside the lock, so producer threads calling
					// anyThreadAddMessage are not blocked while the view processes it.
					messageView.AddItem(item);
				}
			}
		
			// ---------------------------------------------------------------------
			// InnerMessageLog
			internal IMessageLog2 InnerMessageLog
			{
				// Write-only. Setting it switches every later IMessageLog2 call from queuing to
				// forwarding. Items already queued stay queued until EmptyQueue is called.
				set { this.msgLog=value;}
			}
		}//class MessageLog
	
		// Members -------------------------------------------------------
		// ---------------------------------------------------------------
		private IUIFramework2 uiFramework;					// The ui framework
		/// <summary>
		/// Stays null until MainForm_Shown finds a control bar frame whose control implements
		/// IMessageViews. The Show, Show(category) and ClearMessageLog methods use null here to
		/// mean that the window is not available yet.
		/// </summary>
		private IMessageViews outputWindow=null;				// A pointer to the output window
		/// <summary>
		/// Category name to attached page. It is filled only in MainForm_Shown, and only for
		/// categories whose page the output window returned.
		/// </summary>
		private IDictionary<string,OutputWindowPage> messageLogs = new Dictionary<string,OutputWindowPage>();
		/// <summary>
		/// Every MessageLog created at startup, keyed by category. Entries remain here after their
		/// page is attached.
		/// </summary>
		private IDictionary<string, MessageLog> tempMessageLogs = new Dictionary<string, MessageLog>();
		/// <summary>
		/// Same keys as tempMessageLogs. GetMessageLog hands out these tracers, not the bare
		/// MessageLog objects.
		/// </summary>
		private IDictionary<string,MessageLogTracer> messageLogTracers = new Dictionary<string,Syritia.Components.MessageLogTracer>();
		/// <summary>
		/// Set by Show() when it is called before the output window exists, and checked once by
		/// MainForm_Shown.
		/// </summary>
		private bool showOutputWindowRequested=false;
		private ICommonResourceService2 crService;	
		private ISynchronizeInvoke synchronizeInvoke;

		private List<IMessageSubscription> messageSubscriptions = new List<IMessageSubscription>();
		/// <summary>
		/// Only the most recent category passed to Show(category) before the window exists is kept.
		/// Empty means no pending request.
		/// </summary>
		private string showCategoryRequested=string.Empty;
		/// <summary>
		/// Guards messageSubscriptions, which can be changed from CreateSubscription and
		/// RemoveSubscription while AddMessage is reading it.
		/// </summary>
		private object syncRoot = new object();
		
		// Construction/destruction --------------------------------------
		// ---------------------------------------------------------------
		// OutputWindowComponent
		public OutputWindowComponent()
		{
		}

		// ---------------------------------------------------------------
		// Initialize
		public override void Initialize()
		{
			// Service lookup and log creation are deferred to StartupCompleting rather than done
			// here.
			base.ComponentFramework.StartupCompleting+=new EventHandler(ComponentFramework_StartupCompleting);
		}

		// ---------------------------------------------------------------
		// ComponentFramework_StartupCompleting
		private void ComponentFramework_StartupCompleting(object sender, EventArgs e)
		{
			// First get the common resource service since we will need it soon
			crService = (ICommonResourceService2)GetService(typeof(ICommonResourceService2));

			// Without the common resource service, startup stops here with an exception. No logs
			// are created and Loaded is never subscribed.
			if (this.crService==null)
				throw new Syritia.Components.ServiceNotFoundException("ICommonResourceService2","Syritia.Components");

			// The "as" cast leaves this null if the service is not registered. Show() later
			// invokes through it.
			synchronizeInvoke = GetService(typeof(ISynchronizeInvoke)) as ISynchronizeInvoke;

			// Read the output window configuration
			ISyritiaConfigurationService confService=(ISyritiaConfigurationService)GetService(typeof(ISyritiaConfigurationService));
			OutputWindowTabConfiguration[] owTabConf=(OutputWindowTabConfiguration[]) confService.ReadConfiguration("Syritia.OutputWindow.Tabs");
			
			// A null or empty tab array falls back to the single "CommonPage" log, whose tracer
			// source name has no category suffix.
			if (owTabConf!=null && owTabConf.Length>0 )
			{
				// Create one messagelog...
				foreach(OutputWindowTabConfiguration tabConfiguration in owTabConf)
				{
					MessageLog messageLog=new MessageLog(this.crService, confService, this);
					MessageLogTracer messageLogTracer=new MessageLogTracer(messageLog, crService, "Syritia.OutputWindow."+tabConfiguration.SystemName);
					// Dictionary.Add throws on a duplicate key, so two tabs with the same
					// SystemName abort startup.
					this.messageLogTracers.Add(tabConfiguration.SystemName, messageLogTracer);
					this.tempMessageLogs.Add(tabConfiguration.SystemName, messageLog);
				}
			}else{
				// Create only one messagelog tab...
				MessageLog messageLog=new MessageLog(this.crService, confService, this);
				MessageLogTracer messageLogTracer=new MessageLogTracer(messageLog, crService, "Syritia.OutputWindow");
				this.messageLogTracers.Add("CommonPage", messageLogTracer);
				this.tempMessageLogs.Add("CommonPage", messageLog);
			}

			// We need to wait until the form has been created in order to be able
			// to access the output window.
			this.uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
			// The output window control only exists once the UI is loaded, so attaching logs to
			// pages waits for this event.
			this.uiFramework.Loaded+=new EventHandler(MainForm_Shown);
		}

		// ---------------------------------------------------------------
		// MainForm_Shown
		private void MainForm_Shown(object sender, EventArgs e) 
		{
			IMessageLog2 msgLog = null;
			MessageLog iOWMessageLog;
			IMessageView msgView;
			OutputWindowPage outputWindowPage;

			// Get the output window
			foreach (IControlBarFrame2 frame in this.uiFramework.ControlBarFrameDictionary.Values){
				// The frames are scanned in dictionary order, and the first one whose control
				// implements IMessageViews is treated as the output window.
				this.outputWindow = frame.Control as IMessageViews;
				if (this.outputWindow!=null){
					// Assign the output window to all messageLogs...
					foreach (KeyValuePair<string, MessageLog> kvPair in this.tempMessageLogs)
					{
						msgLog = this.outputWindow.GetMessageView(kvPair.Key);
						msgView = msgLog as IMessageView;
						// A category whose page is not returned is skipped. Its MessageLog keeps
						// queuing, and it gets no entry in messageLogs.
						if(msgLog!=null && msgView!=null)
						{
							//cast required due to new message log interface migration
							outputWindowPage = (OutputWindowPage)msgLog;
							this.messageLogs.Add(kvPair.Key, outputWindowPage);
							iOWMessageLog = kvPair.Value;
							// The inner log is set before the drain, so messages arriving from now
							// on go directly to the page while older queued ones are still being
							// added.
							iOWMessageLog.InnerMessageLog = outputWindowPage;
							// BeginUpdate and EndUpdate bracket the bulk insert of queued items.
							outputWindowPage.BeginUpdate();
							iOWMessageLog.EmptyQueue(msgView);
							outputWindowPage.EndUpdate();
						}
					}

					// Show category if requested...
					if(!string.IsNullOrEmpty(this.showCategoryRequested)) 
					{
						((IMessageLogs2)this).Show(this.showCategoryRequested);
						// A pending category request takes priority, because Show(category) calls
						// Show() itself. In that case the showOutputWindowRequested check below is
						// skipped.
						break;
					}

					// Check if someone has requested to show the output window
					// by calling any of the Show methods. If so, show it...
					if (this.showOutputWindowRequested)
						((IMessageLogs2)this).Show();
					break;
				}
			}

			// The handler detaches itself after the first Loaded event, so attaching logs to pages
			// runs at most once even if no output window was found.
			this.uiFramework.Loaded-=new EventHandler(MainForm_Shown);
		}

		// ---------------------------------------------------------------
		// IMessageLogs2.GetMessageLog
		IMessageLog2 IMessageLogs2.GetMessageLog(string category)
		{
			IMessageLog2 log = null;
			// Before StartupCompleting has run there are no tracers, and null is returned without
			// any trace message.
			if (this.messageLogTracers.Count>0)
			{
				// In single-tab mode every category name resolves to the common log, so callers
				// never get null there.
				if (this.messageLogTracers.ContainsKey("CommonPage")) 
					log=this.messageLogTracers["CommonPage"];
				else if (this.messageLogTracers.ContainsKey(category))
					log=this.messageLogTracers[category];

				if (log==null)
					SyritiaOutputWindow.TraceEvent(TraceEventType.Error,0, "The output window category '{0}' is not defined in the XML configuration file.", category);
			}
			return log;
		}

		// ---------------------------------------------------------------
		// IMessageLogs2.ClearMessageLog
		void IMessageLogs2.ClearMessageLog(string category)
		{
			// Before the window is found, or if no page was attached, clearing is a silent no-op,
			// and messages still queued are kept.
			if (this.outputWindow==null || this.messageLogs.Count==0)
				return;

			// With a common page, clearing any category clears that single page.
			if (this.messageLogs.ContainsKey("CommonPage")){
				OutputWindowPage owPage=this.messageLogs["CommonPage"];
				owPage.Clear();
			}else{
				OutputWindowPage owPage;
				this.messageLogs.TryGetValue(category, out owPage);
				if (owPage==null)
					SyritiaOutputWindow.TraceEvent(TraceEventType.Error,0, "The output window category '{0}' is not defined in the XML configuration file.", category);
				else
					owPage.Clear();
			}		
		}
		
		// ---------------------------------------------------------------
		// IMessageLogs2.Show
		void IMessageLogs2.Show() 
		{
			// Check if the output window has been created...
			if (outputWindow==null)
			{
				this.showOutputWindowRequested=true;
			}else{
				// Finds the output window frame again, because only the control, not its frame,
				// was stored.
				foreach (IControlBarFrame2 frame in this.uiFramework.ControlBarFrameDictionary.Values){
					if(frame.Control as IMessageViews!=null)
					{
						// The visibility change is marshalled through synchronizeInvoke. Invoke
						// waits for the delegate to finish, so Show() returns after the frame is
						// visible.
						synchronizeInvoke.Invoke(new MethodInvoker(() => {
							frame.Visible = true;
						}), null);
						break;
					}
				}
			}
		}

		// ---------------------------------------------------------------
		// IMessageLogs2.Show
		void IMessageLogs2.Show(string category)
		{
			// Check if the output window has been created...
			if (outputWindow == null)
			{
				// Recorded for MainForm_Shown to replay. An unknown category is only reported
				// then, not here.
				this.showCategoryRequested = category;
			}
			else
			{
				((IMessageLogs2)this).Show();
				// With a single common page there is nothing to switch to, so showing the window
				// is enough.
				if (!this.messageLogs.ContainsKey("CommonPage"))
				{
					OutputWindowPage tempPage;
					this.messageLogs.TryGetValue(category, out tempPage);
					if (tempPage == null)
						SyritiaOutputWindow.TraceEvent(TraceEventType.Error, 0, "The output window category '{0}' is not defined in the XML configuration file.", category);
					else
					{
						if(outputWindow != null)
							this.outputWindow.BringToFront(category);
					}
				}
			}
		}

		// Interface ISyritiaComponent ---------------------------------------
		// ---------------------------------------------------------------
		// Commands
		public override IEnumerable Commands
		{
			get
			{ 
				// Builds a new set of command objects on each read. The export command takes
				// uiFramework, which is null until StartupCompleting has run.
				return new Command[]
					{
						new OutputWindowCSVExportCommand(uiFramework),
						// Common Edit commands
							new GenericOutputWindowCommand ("Edit.Copy",			"Copy",				"CanCopy"),
							new GenericOutputWindowCommand ("Edit.CopyAll",		"CopyAll",			"CanCopyAll"),
							new GenericOutputWindowCommand ("Edit.ClearAll",		"ClearAll",			"CanClearAll"),
							new ClearAllCategoriesCommand ("Edit.ClearAllCategories"),
						// Common Help commands
							new GenericOutputWindowCommand ("Help.ShowHelp",		"ShowHelp",	        "CanShowHelp"),
						// Menu commands
							new GenericOutputWindowCommand ("Edit.Jump",			"Jump",				"CanJump")
					};
			}
		}

		// ---------------------------------------------------------------
		// AddMessage
		// ---------------------------------------------------------------
		private void AddMessage(
			string text,
			MessageSeverity severity, 
			Uri jumpUri, 
			Uri helpUri, 
			object tag)
		{
			List<IMessageSubscription> subscriptionList;
			lock (this.syncRoot)
			{
				// The list is copied under the lock and the subscribers are called outside it.
				// Because of this, a subscriber can create or remove a subscription during
				// delivery without changing the list being iterated.
				subscriptionList = this.messageSubscriptions.ToList();
			}
			// The loop variable casts each element to MessageSubscription. The only entries are
			// those added by CreateSubscription, which always creates that type.
			foreach (MessageSubscription subscription in subscriptionList)
			{
				subscription.AddMessage(text, severity, jumpUri, helpUri, tag);
			}
		}

		// Interface IMessageLogAccessService ----------------------------------
		// ---------------------------------------------------------------------
		// CreateSubscription
		public IMessageSubscription CreateSubscription()
		{
			// The subscription is given this component, presumably so it can unregister itself
			// later through RemoveSubscription.
			MessageSubscription messageSubscription = new MessageSubscription(this);
			lock (this.syncRoot)
			{
				this.messageSubscriptions.Add(messageSubscription);
			}
			return messageSubscription;
		}

		// ---------------------------------------------------------------------
		// RemoveSubscription
		internal void RemoveSubscription(IMessageSubscription messageSubscription)
		{
			lock (this.syncRoot)
			{
				// Removing a subscription that is not in the list leaves the list unchanged. A
				// delivery already in progress may still reach it because AddMessage works on a
				// copy.
				this.messageSubscriptions.Remove(messageSubscription);
			}
		}

		// ---------------------------------------------------------------
		// GetService
		internal new object GetService(Type type)
		{
			// This hides the inherited GetService with an internal member that only delegates to
			// it, so other types in this assembly can look up services through this component.
			return base.GetService (type);
		}
	}
}
