/*
 * Hosts the toolbox contents supplied by whichever framework window has focus, and adds an HTML
 * editor factory and a script-callable helper. After the control is sited, Initialize must be
 * called: it subscribes to focus changes and registers the control as the IToolbox service. Focus
 * changes and editor closes are posted with BeginInvoke to SetToolboxProvider. That method shows
 * either one provider control filling the whole view, or a category provider's categories as group
 * bar items with an optional header and footer. It keeps the active provider, the shown controls,
 * the categories and the tracked editor in fields, and raises CurrentToolboxProviderChanged. Group
 * bar selection events are turned into CategoryOpened and CategoryClosed notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Syritia.Documents;
using Syritia.Components;
using Syritia.UIFramework;
using Syncfusion.Windows.Forms.Tools;

namespace Syritia.Views {
	/// <summary>
	/// A frame that displays all installed toolbox providers.
	/// </summary>
	public sealed class Toolbox : UserControl, IControlBarControl, IToolbox {
        /// <summary>
        /// The category provider whose CategoriesChanged event is currently subscribed, kept so the
        /// handler can be detached when the provider switches or the view is cleared.
        /// </summary>
        private IToolboxCategoryProvider categoryProviderOld = null;
        private Control currentHeaderControl = null;
        private Control currentFooterControl = null;
        /// <summary>
        /// Categories last rendered into the group bar, compared with the provider's list to skip
        /// needless rebuilds; null while no category provider is shown.
        /// </summary>
        private IList<CategoryItem> currentCategories = null;
        /// <summary>
        /// The single editor whose Closed event is subscribed; switching editors detaches the
        /// previous one first.
        /// </summary>
        private IEditorFrame2 currentEditor = null;
        /// <summary>
        /// Last non-editor window that supplied a provider; it becomes the source again once no
        /// visible editor remains.
        /// </summary>
        private IFrameworkWindow2 lastControlBarWithProvider = null;
        /// <summary>
        /// Holds an IToolboxProvider2, an IToolboxCategoryProvider or null; a reference change is
        /// what raises CurrentToolboxProviderChanged.
        /// </summary>
        private object provider;
        private Panel header;
        private Panel footer;
        private Panel groupBarContainer;
        private Syncfusion.Windows.Forms.Tools.GroupBar groupBar;

		/// <summary>
		/// Constructs the Toolbox window.
		/// </summary>
		public Toolbox() {
			InitializeComponent();
		}

		/// <summary>
		/// Releases all manged resources.
		/// </summary>
		protected override void  Dispose(bool disposing) {
			base.Dispose (disposing);
		}

		/// <summary>
		/// The container is added before the footer and header, so its Fill docking takes only the
		/// space left after the header (Top) and footer (Bottom) are docked.
		/// </summary>
		private void InitializeComponent() {
			this.groupBar = new Syncfusion.Windows.Forms.Tools.GroupBar();
			this.header = new Panel();
			this.footer = new Panel();
			this.groupBarContainer = new Panel();
			( (System.ComponentModel.ISupportInitialize)this.groupBar ).BeginInit();
			this.groupBarContainer.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBar
			//
			this.groupBar.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.groupBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBar.Location = new System.Drawing.Point( 0, 0 );
			this.groupBar.Name = "groupBar";
			this.groupBar.SelectedItem = -1;
			this.groupBar.Size = new System.Drawing.Size( 264, 309 );
			this.groupBar.TabIndex = 2;
			this.groupBar.TextAlign = Syncfusion.Windows.Forms.Tools.TextAlignment.Center;
			this.groupBar.ThemesEnabled = true;
			this.groupBar.VisualStyle = Syncfusion.Windows.Forms.VisualStyle.Office2010;
			this.groupBar.GroupBarItemSelectionChanging +=new Syncfusion.Windows.Forms.Tools.GroupBarItemSelectionChangingEventHandler(GroupBarItemSelectionChangingHandlingMethod);
			this.groupBar.GroupBarItemSelected +=new EventHandler(GroupBarItemSelectedHandlingMethod);
			//
			// header
			//
			this.header.Dock = System.Windows.Forms.DockStyle.Top;
			this.header.Location = new System.Drawing.Point(0, 0);
			this.header.Name = "header";
			this.header.Size = new System.Drawing.Size(264, 79);
			this.header.TabIndex = 0;
			//
			// footer
			//
			this.footer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.footer.Location = new System.Drawing.Point(0, 388);
			this.footer.Name = "footer";
			this.footer.Size = new System.Drawing.Size(264, 100);
			this.footer.TabIndex = 2;
			//
			// groupBarContainer
			//
			this.groupBarContainer.Controls.Add( this.groupBar );
			this.groupBarContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBarContainer.Location = new System.Drawing.Point( 0, 79 );
			this.groupBarContainer.Name = "groupBarContainer";
			this.groupBarContainer.Size = new System.Drawing.Size( 264, 309 );
			this.groupBarContainer.TabIndex = 1;
			//
			// Toolbox
			//
			this.Controls.Add(this.groupBarContainer);
			this.Controls.Add(this.footer);
			this.Controls.Add(this.header);
			this.Name = "Toolbox";
			this.Size = new System.Drawing.Size(264, 488);
			( (System.ComponentModel.ISupportInitialize)this.groupBar ).EndInit();
			this.groupBarContainer.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		/// <summary>
		/// initializes the toolbox window component but do not call
		/// this method from within designers!
		/// </summary>
		public void Initialize() {
			// Needs a site that provides IUIFramework2 and IServiceContainer, since both results
			// are used without null checks.
			IUIFramework2 uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
			uiFramework.FocusedFrameworkWindowChanged +=new EventHandler(FocusedFrameworkWindowChanged);
			// hide header and edge panels
			this.header.Visible = false;
			this.footer.Visible = false;
			// All panels start hidden until the first focus change picks a provider.
			this.groupBar.Visible = false;
			IServiceContainer syritiaService = (IServiceContainer)GetService(typeof(IServiceContainer));
			// Passing true promotes the registration to parent service containers.
			syritiaService.AddService(typeof(IToolbox), this, true);
		}

		/// <summary>
		/// overriden to display documentation for this control, this help is shown with
		/// f1, if the control has the focus
		/// </summary>
		/// <param name="e">describes the help event arguments</param>
		protected override void OnHelpRequested(HelpEventArgs e) {
			if( e == null ) throw new ArgumentNullException("e");

			IUIFramework2 uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
			if( uiFramework != null ) {
				// e.Handled is set only when the framework service exists, so otherwise the
				// default help handling still runs.
				Uri helpKeyword = new Uri("adehelp://Syritia.Views/Toolbox");
				uiFramework.Jump( helpKeyword,  null);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Raised by the subscribed category provider; providerChanged is false, so the previous
		/// selection is kept if it is still in range.
		/// </summary>
		void CategoriesChanged(object sender, System.EventArgs e) {
			UpdateCategories(sender as IToolboxCategoryProvider, false);
		}

		/// <summary>
		/// Rebuilds every group bar item from the provider, wrapping each category control in a new
		/// panel. For example, if item 2 was selected and the new list has two categories, index 2
		/// is out of range and nothing is selected. A new provider uses InitialCategoryIndex
		/// instead. That index is validated only after the items are added, so a bad index throws
		/// with the new items already in place.
		/// </summary>
		private void UpdateCategories(IToolboxCategoryProvider categoryProvider, bool providerChanged) {
			bool hasDrop = false;
			currentCategories = categoryProvider.Categories;
			// Read before clearing, because clearing and the -1 assignment below would lose it.
			int selectedGroupBarItem = groupBar.SelectedItem;
			groupBar.SuspendLayout();
			groupBar.Controls.Clear();
			groupBar.GroupBarItems.Clear();
			groupBar.SelectedItem = -1;
			groupBarContainer.Visible = true;
			groupBar.Visible = true;
			// Items are collected into an array and added in a single AddRange call.
			GroupBarItem[] groupBarItems = new GroupBarItem[currentCategories.Count];
			for (int i = 0; i < currentCategories.Count; i++) {
				CategoryItem item = currentCategories[i];
				GroupBarItem groupBarItem = new GroupBarItem();
				Panel p = new Panel();
				// The returned control is dereferenced at once, so the provider must return a
				// control for every index.
				Control control = categoryProvider.GetCategoryControl(i);
				if (control.AllowDrop) {
					hasDrop = true;
				}
				p.Controls.Add(control);
				groupBarItem.Client = p;
				groupBarItem.Text = item.Name;
				groupBarItem.Icon = item.Icon;
				groupBarItems[i] = groupBarItem;
			}
			//addrange used to improve perfomance
			this.groupBar.GroupBarItems.AddRange(groupBarItems);
			// The group bar accepts drops if at least one category control does.
			this.groupBar.AllowDrop = hasDrop;
			if (currentCategories.Count > 0 &&
				categoryProvider.InitialCategoryIndex >= currentCategories.Count) {
				throw new ArgumentException("InitialCategoryIndex is outside categories range.");
			}
			int categoryIndex = selectedGroupBarItem;
			if (providerChanged) {
				categoryIndex = categoryProvider.InitialCategoryIndex;
			}
			// A negative index, such as an InitialCategoryIndex of -1, or an empty category list
			// leaves no item selected.
			if (categoryIndex >= 0 && categoryIndex < currentCategories.Count) {
				// disable the animation while selecting the category
				bool animatedSelection = this.groupBar.AnimatedSelection;
				this.groupBar.AnimatedSelection = false;
				this.groupBar.SelectedItem = categoryIndex;
				this.groupBar.AnimatedSelection = animatedSelection;
			}
			groupBar.ResumeLayout();
		}
		
		private delegate void FocusedFrameworkWindowChangedDelegate(IUIFramework2 uiFramework);
		
		/// <summary>
		/// The sender is cast to IUIFramework2 in the posted call. Reading Handle creates the
		/// window handle if it is missing, which BeginInvoke needs in order to post. The provider
		/// is then chosen later on the UI thread.
		/// </summary>
		private void FocusedFrameworkWindowChanged(object sender, EventArgs e) {
			if (IsDisposed) return;
			IntPtr handle = Handle;
			BeginInvoke(new FocusedFrameworkWindowChangedDelegate(
			            	SetToolboxProviderByInvoke), new object[] { (IUIFramework2)sender });
		}
		
		/// <summary>
		/// A focused Toolbox, matched by type name, keeps the current provider, so clicking into
		/// the toolbox does not empty it.
		/// </summary>
		private void SetToolboxProviderByInvoke(IUIFramework2 uiFramework) {
			IFrameworkWindow2 focusedWin = uiFramework.FocusedFrameworkWindow;
			if (focusedWin == null) return;
			
			if (focusedWin.Control != null &&
			    focusedWin.Control.GetType().FullName == "Syritia.Views.Toolbox") {
				// focus the toolbox does not change the provider!
				return;
			}
			
			SetToolboxProvider(focusedWin);
		}

		/// <summary>
		/// Picks one of three cases. A window offering IToolboxProvider2 wins even if it also
		/// offers a category provider. Otherwise a category provider is used. Otherwise a control
		/// bar defers to the current editor, and anything else, including a null window, clears the
		/// view. The recursion stops because the editor is only retried while it differs from the
		/// window passed in.
		/// </summary>
		private void SetToolboxProvider(IFrameworkWindow2 frameworkWindow) {
			IToolboxProvider2 toolboxProvider = frameworkWindow != null ? (IToolboxProvider2)frameworkWindow.GetService(typeof(IToolboxProvider2)) : null;
			IToolboxCategoryProvider toolboxCategoryProvider = frameworkWindow != null ? (IToolboxCategoryProvider)frameworkWindow.GetService(typeof(IToolboxCategoryProvider)) : null;
			if (toolboxProvider != null) {
				this.groupBar.Controls.Clear();
				this.groupBar.GroupBarItems.Clear();
				currentCategories = null;
				this.groupBar.Visible = false;
				groupBarContainer.Visible = false;
				footer.Controls.Clear();
				footer.Visible = false;
				currentFooterControl = null;
				// realize the transition from category provider to sole
				// provider
				Control control = toolboxProvider.ToolboxControl as Control;
				if (control == null) {
					throw new GeneralSyritiaException("The Toolbox provider supports no control!");
				}
				if (control != currentHeaderControl) {
					currentHeaderControl = control;
					// With the group bar and footer hidden, the single provider control fills the
					// whole toolbox.
					this.header.Dock = DockStyle.Fill;
					this.header.Controls.Clear();
					this.header.Visible = currentHeaderControl != null;
					if (currentHeaderControl != null) {
						this.header.Controls.Add(currentHeaderControl);
					}
				}
				// Detaching stops category changes from rebuilding the now hidden group bar.
				if (categoryProviderOld != null) {
					categoryProviderOld.CategoriesChanged -= new EventHandler(CategoriesChanged);
					categoryProviderOld = null;
				}
				if (this.provider != toolboxProvider) {
					this.provider = toolboxProvider;
					ToolboxProviderChangedEventArgs args2 = new ToolboxProviderChangedEventArgs(this.provider);
					OnCurrentToolboxProviderChanged(args2);
				}
				// editor windows although inherit from IControlBarFrame
				// but should not have the toolbox show up when they are in focus
				IEditorFrame2 editorWindow = frameworkWindow as IEditorFrame2;
				// When this editor closes, the toolbox falls back to lastControlBarWithProvider.
				// If the same editor is seen again, the remove-then-add pair below leaves it with
				// one subscription, not two.
				if (editorWindow != null) {
					if (currentEditor != null) {
						currentEditor.Closed -= new EventHandler(editor_Closed);
					}
					editorWindow.Closed += new EventHandler(editor_Closed);
					currentEditor = editorWindow;
				} else {
					this.lastControlBarWithProvider = frameworkWindow;
				}
			} else if (toolboxCategoryProvider != null) {
				// Restored to Top so the group bar fills the space below the header.
				this.header.Dock = DockStyle.Top;
				// realize the transition from category provider to category
				// provider only if not the same => only change happening
				if (toolboxCategoryProvider.HeaderControl != currentHeaderControl) {
					currentHeaderControl = toolboxCategoryProvider.HeaderControl;
					this.header.Controls.Clear();
					this.header.Visible = currentHeaderControl != null;
					if (currentHeaderControl != null) {
						this.header.Controls.Add(currentHeaderControl);
						// The panel takes the control's height at the moment it is attached.
						this.header.Height = currentHeaderControl.Height;
					}
				}
				if (toolboxCategoryProvider.FooterControl != currentFooterControl) {
					currentFooterControl = toolboxCategoryProvider.FooterControl;
					footer.Controls.Clear();
					footer.Visible = currentFooterControl != null;
					if (currentFooterControl != null) {
						footer.Controls.Add(currentFooterControl);
						footer.Height = currentFooterControl.Height;
					}
				}
				if (categoryProviderOld != toolboxCategoryProvider) {
					if (categoryProviderOld != null) {
						categoryProviderOld.CategoriesChanged -= new EventHandler(CategoriesChanged);
					}
					toolboxCategoryProvider.CategoriesChanged += new EventHandler(CategoriesChanged);
					categoryProviderOld = toolboxCategoryProvider;
				}
				// if the provider changed, always reset the categories
				bool providerChanged = false;
				if (this.provider != toolboxCategoryProvider) {
					providerChanged = true;
					this.provider = toolboxCategoryProvider;
					ToolboxProviderChangedEventArgs args2 = new ToolboxProviderChangedEventArgs(toolboxCategoryProvider);
					OnCurrentToolboxProviderChanged(args2);
					// Reset so that the first selection under the new provider does not report
					// closing an index from the old one.
					categoryClosedIndex = -1;
				}
				// Rebuilds when the provider changed, when category names differ by position, or
				// when any category control instance differs.
				if (providerChanged || !AreSameCategories(toolboxCategoryProvider.Categories, currentCategories) || !AreSameCategoryControls(toolboxCategoryProvider)) {
					UpdateCategories(toolboxCategoryProvider, providerChanged);
				}
				// editor window always attach own event handler
				// editor windows although inherit from IControlBarFrame
				// should not have the toolbox show up when they are in focus
				IEditorFrame2 editorWindow = frameworkWindow as IEditorFrame2;
				// Unlike the sole-provider branch, the subscription changes only when a different
				// editor gains focus.
				if (editorWindow != null && editorWindow != currentEditor) {
					// first dettach first event, if not empty
					if (currentEditor != null) {
						currentEditor.Closed -= new EventHandler(editor_Closed);
					}
					editorWindow.Closed += new EventHandler(editor_Closed);
					currentEditor = editorWindow;
				} else if (editorWindow == null) {
					this.lastControlBarWithProvider = frameworkWindow;
				}
			} else {
				// go one step deeper to editor window boss - if one exists!!!
				IControlBarFrame2 boss = frameworkWindow as IControlBarFrame2;
				if (boss != null) {
					IUIFramework2 uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
					if (uiFramework.CurrentEditor != null && uiFramework.CurrentEditor != frameworkWindow) {
						SetToolboxProvider(uiFramework.CurrentEditor);
					}
				} else {
					// unknown control found or no active document window
					this.groupBar.Controls.Clear();
					this.groupBar.GroupBarItems.Clear();
					this.header.Controls.Clear();
					this.footer.Controls.Clear();
					this.header.Visible = false;
					this.footer.Visible = false;
					this.groupBar.Visible = false;
					currentHeaderControl = null;
					currentFooterControl = null;
					currentCategories = null;
					if (this.currentEditor != null) {
						this.currentEditor.Closed -= new EventHandler(editor_Closed);
						this.currentEditor = null;
					}
					if (categoryProviderOld != null) {
						categoryProviderOld.CategoriesChanged -= new EventHandler(CategoriesChanged);
						categoryProviderOld = null;
					}
					// The null-provider event is raised only on the transition away from a
					// provider.
					if (this.provider != null) {
						this.provider = null;
						ToolboxProviderChangedEventArgs args2 = new ToolboxProviderChangedEventArgs(null);
						OnCurrentToolboxProviderChanged(args2);
					}
				}
			}
		}

		private delegate void OnEditorCloseDelegate(IEditorFrame2 editorFrame);

		/// <summary>
		/// Runs after Closed has been posted, so the editor list may still contain the closing
		/// editor. That editor is excluded with Equals, and hidden editors are not counted. For
		/// example, with editor A closing and editor B hidden, the count is 0 and the last control
		/// bar's provider is restored.
		/// </summary>
		private void SetToolboxProviderOnEditorClose(IEditorFrame2 editorFrame) {

			IUIFramework2 uiFramework =
				(IUIFramework2)GetService(typeof(IUIFramework2));

			bool emptyEditors = !uiFramework.Editors.GetEnumerator().MoveNext();
			if (emptyEditors) {
				SetToolboxProvider(this.lastControlBarWithProvider);
				return;
			}
			int openEditorsCount = 0;
			foreach (IEditorFrame2 editorFrame2 in uiFramework.Editors) {
				if (!editorFrame2.Equals(editorFrame) && editorFrame2.Visible) {
					++openEditorsCount;
				}
			}
			if (openEditorsCount == 0) {
				SetToolboxProvider(this.lastControlBarWithProvider);
			}

		}

		/// <summary>
		/// Posted so the editor list is examined after the close has finished being processed.
		/// </summary>
		private void editor_Closed(object sender, EventArgs e) {
			BeginInvoke(new OnEditorCloseDelegate(SetToolboxProviderOnEditorClose),
			            new object[] { sender as IEditorFrame2 });
		}

		/// <summary>
		/// Both null gives true and exactly one null gives false. Otherwise names are compared by
		/// position, and the loop condition stops at the first mismatch: [A,B] against [A,C] is
		/// false at index 1. Icons are not compared.
		/// </summary>
		private static bool AreSameCategories(IList<CategoryItem> items1, IList<CategoryItem> items2) {
			if (items1 == null || items2 == null) return items1 == items2;
			bool same = items1.Count == items2.Count;
			for (int i = 0; same && i < items1.Count; same = items1[i].Name == items2[i].Name, ++i) {}
			return same;
		}
		/// <summary>
		/// Compares each provider control, by reference, with the first child of the matching
		/// item's wrapper panel, where UpdateCategories placed it.
		/// </summary>
		private bool AreSameCategoryControls(IToolboxCategoryProvider toolboxCategoryProvider) {
			int count = toolboxCategoryProvider.Categories.Count;
			if (count != this.groupBar.GroupBarItems.Count) {
				return false;
			}
			for (int i = 0; i < count; ++i) {
				if (toolboxCategoryProvider.GetCategoryControl(i) != this.groupBar.GroupBarItems[i].Client.Controls[0]) {
					return false;
				}
			}
			return true;
		}

		#region events
		/// <summary>
		/// Occurs whenever the toolbox provider changed.
		/// </summary>
		public event EventHandler<ToolboxProviderChangedEventArgs> CurrentToolboxProviderChanged;

		/// <summary>
		/// raises the <see cref="CurrentToolboxProviderChanged"/> event
		/// </summary>
		/// <param name="e">describes the event arguments</param>
		private void OnCurrentToolboxProviderChanged(ToolboxProviderChangedEventArgs e) {
			EventHandler<ToolboxProviderChangedEventArgs> eh = this.CurrentToolboxProviderChanged;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Occurs whenever a new category is opened.
		/// </summary>
		public event EventHandler<CategoryEventArgs> CategoryOpened;

		/// <summary>
		/// raises the <see cref="CategoryOpened"/> event
		/// </summary>
		/// <param name="e">describes the event arguments</param>
		private void OnCategoryOpened(CategoryEventArgs e) {
			EventHandler<CategoryEventArgs> eh = this.CategoryOpened;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Occurs whenever a category is closed.
		/// </summary>
		public event EventHandler<CategoryEventArgs> CategoryClosed;

		/// <summary>
		/// raises the <see cref="CategoryClosed"/> event
		/// </summary>
		/// <param name="e">describes the event arguments</param>
		private void OnCategoryClosed(CategoryEventArgs e) {
			EventHandler<CategoryEventArgs> eh = this.CategoryClosed;
			if (eh != null) eh(this, e);
		}
		#endregion

		/// <summary>
		/// Previous selection captured by SelectionChanging; -1 when no earlier category exists.
		/// </summary>
		int categoryClosedIndex = -1;

		void GroupBarItemSelectionChangingHandlingMethod(object sender, Syncfusion.Windows.Forms.Tools.GroupBarItemSelectionChangingEventArgs e)
		{
			categoryClosedIndex = e.OldSelected; 
			
		}

		/// <summary>
		/// CategoryOpened is raised before CategoryClosed, and CategoryClosed only when an earlier
		/// selection was recorded.
		/// </summary>
		void GroupBarItemSelectedHandlingMethod(object sender, EventArgs e)
		{
			CategoryEventArgs args = new CategoryEventArgs(groupBar.SelectedItem);
			OnCategoryOpened(args);
			if(categoryClosedIndex != -1)
			{
				args = new CategoryEventArgs(categoryClosedIndex);
				OnCategoryClosed(args);
			}
		}
		#region public properties
		/// <summary>
		/// Provides the current toolbox provider window
		/// </summary>
		public object CurrentToolboxProvider {
			get {
				return this.provider;
			}
		}

		/// <summary>
		/// Provides the current category index
		/// </summary>
		public int CurrentCategoryIndex {
			// Returns -1 while a single-control provider or no provider is active.
			get {
				if (this.provider is IToolboxCategoryProvider) {
					return this.groupBar.SelectedItem;
				} else {
					return -1;
				}
			}
			// When no category provider is active the value is ignored; otherwise it must be a
			// valid item index.
			set {
				if (this.provider is IToolboxCategoryProvider) {
					if (value < 0 || value >= this.groupBar.GroupBarItems.Count) {
						throw new ArgumentOutOfRangeException("value", value, "The index has to be in the range of the category collection!");
					}
					this.groupBar.SelectedItem = value;
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Creates WebBrowser editor windows for documents whose data is just their Uri. The framework
	/// service is looked up only when startup completes, so CreateEditor depends on that event
	/// having fired.
	/// </summary>
	public class WebBrowserEditorFactory : SyritiaComponent, IEditorFactory2, IDocumentProvider2 {
		private IUIFramework2 uiFramework = null;
		
		public override void Initialize() {
			this.ComponentFramework.StartupCompleting += 
				new EventHandler(ComponentFramework_StartupCompleting);
		}
		
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}
		
		void ComponentFramework_StartupCompleting(object sender, EventArgs e) {
			this.uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
		}
		
		public IEditorFrame2 CreateEditor(string documentType, IDocument2 document) {
			WebBrowser webBrowser = new WebBrowser(this.Site);
			// The editor is opened under ".html" whatever documentType was requested.
			return this.uiFramework.OpenEditorWindow(".html", webBrowser);
		}
		
		public IEditorFrame2 CreateEditor(string documentType) {
			throw new NotImplementedException();
		}
		
		public void UpdateDocument(IEditorFrame2 editorFrame) {
			throw new NotImplementedException();
		}
		
		/// <summary>
		/// Documents with the adeproject scheme are read through the URI resolver, and the whole
		/// stream becomes the editor content; a null stream leaves the content unset. Other schemes
		/// are handed to Navigate.
		/// </summary>
		public void EndInit(IEditorFrame2 editorFrame) {
			if (editorFrame == null) {
				throw new ArgumentNullException("editorFrame");
			}
			WebBrowser webBrowser = editorFrame.Control as WebBrowser;
			
			if (editorFrame.Document.Uri.Scheme == "adeproject") {
				IUriResolverService uriResolver =
					GetService(typeof(IUriResolverService)) as IUriResolverService;
				using (System.IO.Stream sourceStream = uriResolver.GetReadStream(editorFrame.Document.Uri)) {
					if (sourceStream != null) {
						webBrowser.SetEditorContent(new System.IO.StreamReader(sourceStream).ReadToEnd());
					}
				}
			} else {
				webBrowser.Navigate(editorFrame.Document.Uri);
			}
		}
		
		/// <summary>
		/// The Uri itself serves as the document data, and write access is always reported as
		/// denied.
		/// </summary>
		public object OpenDocument(Uri uri, string documentType, bool writeAccess, out bool writeAccessAllowed) {
			writeAccessAllowed = false;
			return uri;
		}
		
		public object OpenDocument(System.IO.Stream stream, string documentType) {
			throw new NotImplementedException();
		}
		
		public void SaveDocument(Uri uri, string documentType, object data) {
			throw new NotImplementedException();
		}
		
		public void SaveDocument(System.IO.Stream stream, string documentType, object data) {
			throw new NotImplementedException();
		}
		
		public void UpdateDocument(Uri uri, string documentType, object data) {
			throw new NotImplementedException();
		}
		
		public void UpdateDocument(System.IO.Stream stream, string documentType, object data) {
			throw new NotImplementedException();
		}
		
		public bool RequestWriteAccess(IDocument2 document) {
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// ComVisible(true) makes the public members reachable through COM, so page script can use this
	/// object.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class WebBrowserObjectForScripting {
		private IUIFramework2 uiFramework;
		private ISyritiaCommandManager commandManager;
		
		/// <summary>
		/// Both services are resolved once here; each may be null if the provider lacks it.
		/// </summary>
		public WebBrowserObjectForScripting(IServiceProvider serviceProvider) {
			if (serviceProvider == null) {
				throw new ArgumentNullException("serviceProvider");
			}
			this.uiFramework = serviceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2;
			this.commandManager = serviceProvider.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
		}
		
		public string StatusText {
			get {
				return this.uiFramework.StatusText;
			}
			set {
				this.uiFramework.StatusText = value;
			}
		}
		
		/// <summary>
		/// Runs the named command in the focused window's context, so a window must have focus when
		/// script calls this.
		/// </summary>
		public void ExecuteCommand(string commandName) {
			this.commandManager.Execute(
				commandName,
				this.uiFramework.FocusedFrameworkWindow.WindowContext,
				this.uiFramework.FocusedFrameworkWindow);
		}
	}
}
