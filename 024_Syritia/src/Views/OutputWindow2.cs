/*
 * Hosts a stack of message-view pages inside panel2, with a toolbar for severity filtering, UI
 * language choice and switching the visible page. Initialize must be called after the control is
 * sited, because every service comes from GetService: it loads icons, subscribes to framework
 * termination, then ReadConfiguration creates the pages and strips the toolbar items that
 * configuration does not allow. The visible page is whichever child of panel2 sits at child index
 * 0, and outputComboBox selection brings pages to front through indexNameMapping. Toolbar items
 * that get removed are set to null, so the handlers and helpers check for null before using them;
 * filter states and language are saved again when the framework terminates.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Internal.Views;
using static Syritia.Internal.Views.Tracing;
using Syritia.UIFramework;
using System;
using System.Collections.Generic;

namespace Syritia.Views
{
	/// <summary>
	/// OutputWindow implementation.
	/// </summary>
	public partial class OutputWindow2 :
		UserControl,
		IControlBarControl
		, IMessageViews
	{
		/// <summary>
		/// Lets BringToFront marshal BringMessageViewToFront onto the UI thread through
		/// Control.Invoke.
		/// </summary>
		private delegate void BringMessageViewToFrontDelegate(string systemName);
		private BringMessageViewToFrontDelegate bringToFrontDelegate;

		/// <summary>
		/// Maps an outputComboBox item index to the Name of a page in panel2. CreatePage fills it
		/// only for pages with a non-empty display name, and only while the combo box exists.
		/// </summary>
		IDictionary<int, string> indexNameMapping;

		/// <summary>
		/// Resource captions of the three filter buttons. Count updates overwrite the button Text,
		/// so these fields are the only copy of the plain captions; a count of 3 gives "3 "
		/// followed by the stored caption.
		/// </summary>
		private string originalErrorsButtonText;
		private string originalWarningsButtonText;
		private string originalMessagesButtonText;

		#region construction/disposal (public)
		/// <summary>
		/// Creates a new instance of OutputWindow.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Unavoidable coupling.")]
		public OutputWindow2()
		{
			indexNameMapping = new Dictionary<int, string>();

			InitializeComponent();
			bringToFrontDelegate = new BringMessageViewToFrontDelegate(BringMessageViewToFront);

			// Must run after InitializeComponent, because the button texts are only applied from
			// resources there.
			originalErrorsButtonText = errorButton.Text;
			originalWarningsButtonText = warningsButton.Text;
			originalMessagesButtonText = messageButton.Text;
		}

		/// <summary>
		/// Initializes the OutputWindow.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Unavoidable coupling.")]
		public void Initialize ()
		{
			// Works only once the control is sited; a null service would fail at the first GetIcon
			// call.
			ICommonResourceService2 resourceService = (ICommonResourceService2) GetService(typeof(ICommonResourceService2));

			ImageList imageList = new ImageList();
			imageList.ColorDepth = ColorDepth.Depth32Bit;

			// The order of the adds fixes the indices used below (1 error, 4 warning, 6
			// information), and the same list is later handed to every page. If an icon lookup
			// throws ArgumentNullException, the remaining adds and the button images are skipped
			// and only a trace is written.
			try {
				imageList.Images.Add (resourceService.GetIcon("EmptyIcon", CultureInfo.InvariantCulture));
				imageList.Images.Add (resourceService.GetIcon("ErrorIcon", CultureInfo.InvariantCulture));
				imageList.Images.Add (resourceService.GetIcon("FatalErrorIcon", CultureInfo.InvariantCulture));
				imageList.Images.Add (resourceService.GetIcon("InternalErrorIcon", CultureInfo.InvariantCulture));
				imageList.Images.Add (resourceService.GetIcon("Warning1Icon", CultureInfo.InvariantCulture));
				imageList.Images.Add (resourceService.GetIcon("Warning2Icon", CultureInfo.InvariantCulture));
				imageList.Images.Add (resourceService.GetIcon("InformationIcon", CultureInfo.InvariantCulture));
				imageList.Images.Add (resourceService.GetIcon("DebugIcon", CultureInfo.InvariantCulture));

				errorButton.Image = imageList.Images[1];
				warningsButton.Image = imageList.Images[4];
				messageButton.Image = imageList.Images[6];
			} catch (ArgumentNullException) {
				SyritiaOutputWindow.TraceEvent (TraceEventType.Error, 0, "OutputWindow Icon not found.");
			}

			ISyritiaComponentFramework componentFramework = (ISyritiaComponentFramework)GetService(typeof(ISyritiaComponentFramework));
			// Ensures the current filter and language settings are written back when the framework
			// shuts down.
			componentFramework.Terminating += new CancelEventHandler(componentFramework_Terminating);

			// Runs last, because pages are created with the image list filled above.
			ReadConfiguration (resourceService, imageList);
		}

		#endregion construction/disposal (public)


		/// <summary>
		/// Store setting on component terminating.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">CancelEventArgs</param>
		private void componentFramework_Terminating (object sender, CancelEventArgs e)
		{
			// The cancel flag is left untouched, so termination is never blocked here.
			WriteConfiguration ();
		}

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		///<param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			// Detaches the count handler from each page; removing with a new delegate instance
			// works because delegates compare equal by target and method.
			if (disposing) {
				//eventhandler entfernen!
				foreach (Control page in panel2.Controls)
				{
					IMessageView messageView = page as IMessageView;
					if (messageView != null)
					{
						messageView.ItemCountChangedEvent -= new EventHandler<EventArgs>(page_ItemCountChangedEvent);
					}
				}
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Linear search over panel2's children using ordinal, case-sensitive Name comparison.
		/// Returns null when no child matches or when the matching child does not implement
		/// IMessageLog2.
		/// </summary>
		public IMessageLog2 GetMessageView(String systemName)
		{
			IMessageLog2 returnValue = null;
			foreach (Control control in panel2.Controls)
			{
				if (control.Name.Equals(systemName))
				{
					returnValue = control as IMessageLog2;
					break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Builds a new list on each call, in panel2's child order, so the front-most page comes
		/// first.
		/// </summary>
		public IEnumerable<IMessageView> MessageViews
		{
			get {
				IList<IMessageView> returnValue = new List<IMessageView>(0);
				foreach (Control control in panel2.Controls)
				{
					if (control is IMessageView) {
						returnValue.Add(control as IMessageView);
					}
				}
				return returnValue;
			}
		}

		#region IOutputWindow Members

		/// <summary>
		/// Bringt die MessageView mit der angegebenen SystemName in den Vordergrund.
		/// </summary>
		///<param name="systemName">SystemName der anzuzeigenden MessageView</param>
		public void BringToFront(string systemName)
		{
			// From a non-UI thread, Invoke runs the call synchronously on the UI thread and blocks
			// until it finishes.
			if (this.InvokeRequired) {
				this.Invoke(bringToFrontDelegate, systemName);
				return;
			}
			BringMessageViewToFront(systemName);
		}

		/// <summary>
		/// Gibt die oberste und damit aktuell angezeigte MessageView zurück.
		/// </summary>
		public IMessageView GetTopMostMessageView()
		{
			// BringToFront moves a child to index 0, so the page at index 0 is the one shown.
			// Returns null for an empty panel or a non-IMessageView child.
			IMessageView returnValue = null;
			foreach (Control control in panel2.Controls)
			{
				if (panel2.Controls.GetChildIndex(control) == 0)
				{
					returnValue = control as IMessageView;
					break;
				}
			}
			return returnValue;
		}

		#endregion

		#region Event Handlers

		private void outputComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clears TabStop on every page so that only the page brought to front can be reached
			// with the Tab key.
			foreach (Control control in panel2.Controls) {
				control.TabStop = false;
			}

			// SelectedIndex must be a key in indexNameMapping; CreatePage adds each mapping before
			// it selects the new item.
			string systemName = indexNameMapping[outputComboBox.SelectedIndex];
			foreach (Control control in panel2.Controls) {
				if (control.Name.Equals(systemName)) {
					control.TabStop = true;
					control.BringToFront();

					#region events
					// The buttons are null when ReadConfiguration removed the filter section; then
					// no counts are shown.
					if (errorButton != null && warningsButton != null && messageButton != null) {
						IMessageView view = control as IMessageView;
						if (view != null) {
							errorButton.Text = view.ErrorCount.ToString(CultureInfo.InvariantCulture) + " " + originalErrorsButtonText;
							warningsButton.Text = view.WarningCount.ToString(CultureInfo.InvariantCulture) + " " + originalWarningsButtonText;
							messageButton.Text = view.MessageCount.ToString(CultureInfo.InvariantCulture) + " " + originalMessagesButtonText;
						}
					}
					#endregion

					break;
				}
			}


		}

		private void languageComboBox_SelectedIndexChanged (object sender, EventArgs e)
		{
			// Items are LanguageItem objects; their culture name is resolved to a cached
			// CultureInfo and pushed to every IMessageView page.
			CultureInfo finalCultureInfo = CultureInfo.GetCultureInfo((languageComboBox.Items[languageComboBox.SelectedIndex] as LanguageItem).Name);

			foreach(Control control in panel2.Controls) {
				IMessageView view = control as IMessageView;
				if (view != null) {
					view.CurrentCulture = finalCultureInfo;
				}
			}
		}

		private void errorButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Passing null re-applies all three button states to every page, not just the state of
			// the toggled button.
			FilterMessages(null);
		}

		private void warningsButton_CheckedChanged(object sender, System.EventArgs e)
		{
			FilterMessages(null);
		}

		private void messageButton_CheckedChanged(object sender, EventArgs e)
		{
			FilterMessages(null);
		}

		/// <summary>
		/// Pages raise this whenever their counts change. Captions are updated only when the sender
		/// is the front page, so background pages never overwrite the counts shown.
		/// </summary>
		void page_ItemCountChangedEvent(object sender, EventArgs e)
		{
			if (errorButton != null && warningsButton != null && messageButton != null)
			{
				IMessageView messageView = sender as IMessageView;
				if (messageView != null)
				{
					IMessageView messageViewTop = GetTopMostMessageView();
					if ((messageViewTop != null) && (messageViewTop == messageView))
					{
						errorButton.Text = messageView.ErrorCount.ToString(CultureInfo.InvariantCulture) + " " + originalErrorsButtonText;
						warningsButton.Text = messageView.WarningCount.ToString(CultureInfo.InvariantCulture) + " " + originalWarningsButtonText;
						messageButton.Text = messageView.MessageCount.ToString(CultureInfo.InvariantCulture) + " " + originalMessagesButtonText;
					}
				}
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Only selects the matching combo item; the resulting SelectedIndexChanged event does the
		/// actual bring-to-front. Nothing happens when the combo box was removed or the name has no
		/// mapping.
		/// </summary>
		private void BringMessageViewToFront(string systemName)
		{
			if (outputComboBox != null)
			{
				foreach (KeyValuePair<int, string> entry in indexNameMapping)
				{
					if (entry.Value.Equals(systemName))
					{
						outputComboBox.SelectedIndex = entry.Key;
						break;
					}
				}
			}
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Combo box item: ToString supplies the NativeName shown and sorted in the list, and Name
		/// supplies the culture name stored in configuration.
		/// </summary>
		private class LanguageItem
		{
			public LanguageItem(string name)
			{
				cultureInfo = new CultureInfo(name);
			}

			public override string ToString()
			{
				return cultureInfo.NativeName;
			}

			public string Name
			{
				get { return cultureInfo.Name; }
			}

			CultureInfo cultureInfo;
		}

		private void ReadConfiguration (ICommonResourceService2 crs, ImageList images)
		{
			ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService) GetService(typeof(ISyritiaConfigurationService));

			UILanguageConfiguration[] languageConfigurations = (UILanguageConfiguration[]) configurationService.ReadConfiguration ("Syritia.UIFramework.UILanguages");

			// Inverted flags: true means "remove this toolbar section". They turn false only when
			// the window configuration allows the feature.
			bool filter = true;
			bool language = true;

			// Settings saved earlier by WriteConfiguration; the as-cast yields null if the stored
			// object is of another type.
			OutputWindowSettingsConfiguration sizerSettings = configurationService.ReadConfiguration ("Syritia.OutputWindowSettings") as OutputWindowSettingsConfiguration;
			OutputWindowConfiguration windowSettings = (OutputWindowConfiguration) configurationService.ReadConfiguration ("Syritia.OutputWindow");
			if (windowSettings != null) {
				if (windowSettings.AllowFilter) {
					filter = false;
					if (sizerSettings != null) {
						errorButton.Checked = sizerSettings.ErrorFilter;
						warningsButton.Checked = sizerSettings.WarningFilter;
						messageButton.Checked = sizerSettings.MessageFilter;
					}
				}
				// Language switching needs permission and at least one configured language.
				if (windowSettings.AllowLanguageSwitch && ((languageConfigurations != null) && (languageConfigurations.Length != 0))) {
					language = false;
				}
			}

			bool createSingleOutputPage = false;

			// Without configured tabs a single "CommonPage" is created with an empty display name,
			// so it never enters outputComboBox or the mapping. With tabs, each display name is
			// localized through crs.GetString.
			OutputWindowTabConfiguration[] tabs = (OutputWindowTabConfiguration[]) configurationService.ReadConfiguration("Syritia.OutputWindow.Tabs");
			if ((tabs == null) || (tabs.Length == 0)) {
				createSingleOutputPage = true;
				string contextMenuSystemName = string.Empty;
				if (windowSettings != null) {
					contextMenuSystemName = windowSettings.DefaultContextMenuSystemName;
				}
				// !filter tells CreatePage whether to apply the current button states to the new
				// page at once.
				CreatePage(images, string.Empty, "CommonPage", contextMenuSystemName, !filter);
			}
			else {
				foreach (OutputWindowTabConfiguration tab in tabs) {
					CreatePage(images, crs.GetString(tab.Name, CultureInfo.CurrentUICulture), tab.SystemName, tab.ContextMenuSystemName, !filter);
				}
			}


			// With every section unused, the whole toolbar is dropped; handlers are detached first
			// and all item fields are nulled so later null checks skip them.
			if (filter && language && createSingleOutputPage)
			{
				errorButton.CheckedChanged -= new System.EventHandler(this.errorButton_CheckedChanged);
				warningsButton.CheckedChanged -= new System.EventHandler(this.warningsButton_CheckedChanged);
				messageButton.CheckedChanged -= new System.EventHandler(this.messageButton_CheckedChanged);
				languageComboBox.SelectedIndexChanged -= new System.EventHandler(this.languageComboBox_SelectedIndexChanged);
				outputComboBox.SelectedIndexChanged -= new System.EventHandler(this.outputComboBox_SelectedIndexChanged);
				this.Controls.Remove(toolStrip);
				errorButton = null;
				toolStripSeparator1 = null;
				warningsButton = null;
				toolStripSeparator2 = null;
				messageButton = null;
				languageComboBox = null;
				languageLabel = null;
				toolStripSeparator3 = null;
				outputComboBox = null;
				showOutputLabel = null;
				toolStripSeparator3 = null;
			}
			else {
				// Otherwise only the unused sections are removed, one at a time.
				toolStrip.TabStop = true;
				if (filter) {
					errorButton.CheckedChanged -= new System.EventHandler(this.errorButton_CheckedChanged);
					toolStrip.Items.Remove(errorButton);
					errorButton = null;

					toolStrip.Items.Remove(toolStripSeparator1);
					toolStripSeparator1 = null;

					warningsButton.CheckedChanged -= new System.EventHandler(this.warningsButton_CheckedChanged);
					toolStrip.Items.Remove(warningsButton);
					warningsButton = null;

					toolStrip.Items.Remove(toolStripSeparator2);
					toolStripSeparator2 = null;

					messageButton.CheckedChanged -= new System.EventHandler(this.messageButton_CheckedChanged);
					toolStrip.Items.Remove(messageButton);
					messageButton = null;
				}

				if (language) {
					languageComboBox.SelectedIndexChanged -= new System.EventHandler(this.languageComboBox_SelectedIndexChanged);
					toolStrip.Items.Remove(languageComboBox);
					languageComboBox = null;

					toolStrip.Items.Remove(languageLabel);
					languageLabel = null;

					toolStrip.Items.Remove(toolStripSeparator3);
					toolStripSeparator3 = null;
				}
				else {
					// An entry that fails validation is traced but still added. A null language
					// name raises ArgumentNullException and is skipped silently; an unknown
					// culture name raises an ArgumentException subtype, which is traced and
					// skipped.
					foreach (UILanguageConfiguration languageConfiguration in languageConfigurations) {
						try {
							languageConfiguration.Validate();
							if (!languageConfiguration.IsValid) {
								SyritiaOutputWindow.TraceEvent(TraceEventType.Error, 0, "Invalid UILanguageConfiguration detected: {0}", languageConfiguration.ErrorMessage);
							}
							languageComboBox.Items.Add(new LanguageItem(languageConfiguration.LanguageName));
						} catch (ArgumentNullException) {
							//unwahrscheinlich um diese durchgereicht zu bekommen!
						} catch (ArgumentException e) {
							SyritiaOutputWindow.TraceEvent(TraceEventType.Error, 0, "Reading UILanguageConfiguration: {0}", e.Message);
						}
					}

					// The default comes from the current UI culture or from the stored language.
					// FindStringExact returns -1 when no item matches, leaving nothing selected; a
					// found index raises SelectedIndexChanged and applies that culture to the
					// pages already created.
					string defaultLanguage = CultureInfo.CurrentUICulture.NativeName;
					if ((sizerSettings != null) && (!string.IsNullOrEmpty(sizerSettings.Language))) {
						defaultLanguage = CultureInfo.GetCultureInfo(sizerSettings.Language).NativeName;
					}

					languageComboBox.SelectedIndex = languageComboBox.FindStringExact(defaultLanguage);
				}

				// A single page needs no chooser. toolStripSeparator3 is removed here only if the
				// language section did not already remove it.
				if (createSingleOutputPage) {
					outputComboBox.SelectedIndexChanged -= new System.EventHandler(this.outputComboBox_SelectedIndexChanged);
					toolStrip.Items.Remove(outputComboBox);
					outputComboBox = null;

					toolStrip.Items.Remove(showOutputLabel);
					showOutputLabel = null;

					if (toolStripSeparator3 != null) {
						toolStrip.Items.Remove(toolStripSeparator3);
						toolStripSeparator3 = null;
					}
				}
			}
		}
		#endregion

		#region Internal Methods

		private void WriteConfiguration ()
		{
			// True only while all three buttons remain. If neither the filter nor the language
			// section exists, nothing is written.
			bool filter = (errorButton != null) && (warningsButton != null) && (messageButton != null);

			if (filter || (languageComboBox != null)) {
				ISyritiaConfigurationService configurationService = (ISyritiaConfigurationService) GetService(typeof(ISyritiaConfigurationService));

				OutputWindowSettingsConfiguration configuration = new OutputWindowSettingsConfiguration();

				if (filter) {
					configuration.ErrorFilter = errorButton.Checked;
					configuration.WarningFilter = warningsButton.Checked;
					configuration.MessageFilter = messageButton.Checked;
				}

				if (languageComboBox != null) {
					int selected = languageComboBox.SelectedIndex;
					// With no selected language (-1), Language is left unset in the saved
					// settings.
					if (selected >= 0) {
						configuration.Language = ((LanguageItem)languageComboBox.Items[selected]).Name;
					}
				}

				configurationService.WriteConfiguration("Syritia.OutputWindowSettings", configuration);
			}
		}

		/// <summary>
		/// A null view applies the filter to every page; CreatePage passes the new page alone. With
		/// all three buttons unchecked the list holds only None instead of being empty; otherwise
		/// it lists Information, Warning and Error as checked.
		/// </summary>
		private void FilterMessages(IMessageView view)
		{
			if (errorButton != null && warningsButton != null && messageButton != null)
			{
				IList<MessageSeverity> severities = new List<MessageSeverity>();

				if (!errorButton.Checked && !warningsButton.Checked && !messageButton.Checked)
				{
					severities.Add(MessageSeverity.None);
				}
				else
				{
					if (messageButton.Checked)
					{
						severities.Add(MessageSeverity.Information);
					}
					if (warningsButton.Checked)
					{
						severities.Add(MessageSeverity.Warning);
					}
					if (errorButton.Checked)
					{
						severities.Add(MessageSeverity.Error);
					}
				}

				if (view != null)
				{
					view.SetFilter(severities);
				}
				else
				{
					foreach (Control control in panel2.Controls)
					{
						IMessageView messageView = control as IMessageView;
						if (messageView != null)
						{
							messageView.SetFilter(severities);
						}
					}
				}
			}
		}

		private void CreatePage(ImageList images, string displayName, string systemName, string contextMenuSystemName, bool filter)
		{
			// The page shares this control's Site and image list. Its Name is set to systemName so
			// lookups by name and indexNameMapping can find it.
			OutputWindowPage page = new OutputWindowPage(this.Site, images, contextMenuSystemName);

			page.Name = systemName;
			page.messageViews = this;

			//TAB einfügen!
			panel2.Controls.Add(page);

			// Every page is subscribed; Dispose removes these subscriptions again.
			page.ItemCountChangedEvent += new EventHandler<EventArgs>(page_ItemCountChangedEvent);

			if ((outputComboBox != null) && !string.IsNullOrEmpty(displayName))
			{
				// The mapping is added before SelectedIndex is set, because selecting raises
				// outputComboBox_SelectedIndexChanged, which reads the mapping. Each new tab is
				// therefore brought to front in turn, so the last configured tab ends up shown.
				int index = outputComboBox.Items.Add(displayName);

				indexNameMapping.Add(index, systemName);
				outputComboBox.SelectedIndex = index;
			}

			if (filter) {
				IMessageView messageView = page;
				if (messageView != null) {
					FilterMessages(messageView);
				}
			}
		}

		/// <summary>
		/// Checks the button of the group that contains the severity; any other value unchecks all
		/// three. Changing Checked raises CheckedChanged, which refilters every page. Does nothing
		/// once the filter buttons were removed.
		/// </summary>
		private void SetOutputWindowFilter(MessageSeverity severity)
		{
			if (errorButton != null && warningsButton != null && messageButton != null)
			{
				switch (severity)
				{
					case MessageSeverity.FatalError:
						errorButton.Checked = true;
						break;
					case MessageSeverity.InternalError:
						errorButton.Checked = true;
						break;
					case MessageSeverity.Error:
						errorButton.Checked = true;
						break;
					case MessageSeverity.HighWarning:
						warningsButton.Checked = true;
						break;
					case MessageSeverity.Warning:
						warningsButton.Checked = true;
						break;
					case MessageSeverity.Debug:
						messageButton.Checked = true;
						break;
					case MessageSeverity.Information:
						messageButton.Checked = true;
						break;
					default:
						errorButton.Checked = false;
						warningsButton.Checked = false;
						messageButton.Checked = false;
						break;
				}
			}
		}
		#endregion
	}
}
