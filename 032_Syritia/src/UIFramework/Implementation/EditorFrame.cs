/*
 * Wraps an editor's main control and the Form holding it as one framework window, and follows the
 * form's activation, closing and disposal into the owning Framework's shared contexts and editor
 * list. Form events pass through virtual On… methods: entering marks this frame as the current
 * editor and focused window, and closing asks the Framework first and then the Closing handlers. A
 * completed close raises Closed, unhooks the handlers and removes the frame from the Framework's
 * Editors, and disposing the form then releases the document and the control. Each frame is an
 * ISite whose own ServiceContainer falls back to the Framework's site. EditorFrameCollection holds
 * the frames and closes them in bulk once the Framework agrees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using Syritia.Documents;

namespace Syritia.UIFramework.Implementation
{
	/// <summary>
	/// Base class for editor windows. A subclass either calls the full constructor, which hooks the
	/// form's events, or uses the parameterless one followed by InitForAXUIFramwork. In the second
	/// path no form is known, so Caption, Icon, Activate and Close only store values or do nothing.
	/// </summary>
	public abstract class EditorFrame : ISite, IDisposable
	{
		// creates the services for the Framework
		ServiceContainer serviceContainer;

		/// <summary>
		/// The editor's main control. It also serves as the site's Component and as the fallback
		/// answer in GetService. It is set to null once the form is disposed.
		/// </summary>
		Control editorControl;
		/// <summary>
		/// The Form found as the control's direct parent. It stays null when no form is known and
		/// is set to null after disposal, which is why the form-related members check it first.
		/// </summary>
		Form editorForm;
		Framework parent;

		/// <summary>
		/// Shared framework contexts fetched by name from the parent. Setting their Value tells the
		/// rest of the framework which editor or window is current.
		/// </summary>
		IContext currentEditorContext;
		IContext focusedFrameworkWindowContext;
		IContext currentControlBarContext;

		string documentType;
		string caption = "";

		SyritiaStatusBarPanelCollection statusBarPanels;

		Icon icon;
        bool visible = true;
		IDocument document;

		/// <summary>
		/// Dirty flag shown as a trailing asterisk by UpdateCaption. It is kept in step with the
		/// editor control through IsModifiedChanged.
		/// </summary>
		bool isModified;
		/// <summary>
		/// True only while editorForm_Closing runs, so that a Close call made from inside a Closing
		/// handler is ignored.
		/// </summary>
		bool closing;

		
		/// <summary>
		/// Creates a EditorFrame
		/// </summary>
		protected EditorFrame()
		{
		}

		/// <summary>
		/// Creates a EditorFrame
		/// </summary>
		/// <param name="documentType">The document type handled by the editor</param>
		/// <param name="editorControl">The major control of the editor-window</param>
		/// <param name="parent">owning framework</param>
		protected EditorFrame(string documentType, Control editorControl, Framework parent)
		{
			if (editorControl == null)
				throw new ArgumentNullException("editorControl");
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.documentType = documentType;
			this.editorControl = editorControl;
			this.parent = parent;

			// The editor control must already sit directly on its Form, because the handlers below
			// are attached to the result of this cast.
			this.editorForm = editorControl.Parent as Form;

			this.editorForm.Enter += new EventHandler(editorForm_Enter);
			// Mono raises no Enter for an MDI child form; its activation stands for it there.
			this.editorForm.Activated += new EventHandler(editorForm_Enter);
			this.editorForm.Leave += new EventHandler(editorForm_Leave);
			this.editorForm.Closing += new CancelEventHandler(editorForm_Closing);
			this.editorForm.Closed += new EventHandler(editorForm_Closed);
			this.editorForm.Disposed += new EventHandler(editorForm_Disposed);

			// The control-bar context is null-checked where it is used, while the other two
			// contexts are used as returned.
			this.currentEditorContext = parent.GetContext("Syritia.UIFramework.CurrentEditor");
			this.focusedFrameworkWindowContext = parent.GetContext("Syritia.UIFramework.FocusedFrameworkWindow");
			this.currentControlBarContext = parent.GetContext("Syritia.UIFramework.CurrentControlBar");

			// retrieve the services from the owner
            this.serviceContainer = new ServiceContainer(parent.Site);
		}

		/// <summary>
		/// Alternative setup for a frame built with the parameterless constructor. It attaches no
		/// form handlers and fetches no contexts, and it creates the status bar panels at once
		/// instead of on first use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void InitForAXUIFramwork(string documentType, Control editorControl, Framework parent)
		{
			if (parent == null)
				throw new ArgumentNullException("parent");

			this.documentType = documentType;
			this.editorControl = editorControl; 
			this.parent = parent;

			this.statusBarPanels = CreateStatusBarPanelCollection();

			// retrieve the services from the owner
            this.serviceContainer = new ServiceContainer(parent.Site);
		}

		#region Public Members
		public string DocumentType
		{
			get 
			{
				return documentType;
			}
		}

		/// <summary>
		/// Must run after the editor's services are registered. It finishes the control's
		/// initialisation and then subscribes to IsModifiedChanged on whichever IEditorControl
		/// GetService returns, which may be the control itself.
		/// </summary>
		public virtual void EndInit()
		{
			ISupportInitialize init = this.editorControl as ISupportInitialize;
			if (init != null)
				init.EndInit();

			IEditorControl editorControl = this.GetService(typeof(IEditorControl)) as IEditorControl;
			if (editorControl != null)
				editorControl.IsModifiedChanged += new EventHandler(editorControl_IsModifiedChanged);
		}

		/// <summary>
		/// The control receives focus only after the form has been activated, so keyboard input
		/// lands in the editor rather than elsewhere on the form.
		/// </summary>
		public virtual void Activate()
		{
			if (this.editorForm != null)
			{
				this.editorForm.Activate();
				if (this.editorControl != null)
					this.editorControl.Focus();
			}
		}

		public virtual void Close()
		{
			// A close asked for while the form's Closing runs is left to the close under way: Mono
			// disposes such a form at once, without the main window's handling of a closed child
			// (its caption in the title, the next child).
			if (this.editorForm != null && !this.closing)
			{
				// Mono ignores the Close of a disabled form (its ShowDialog disables every other
				// form): such a form is disposed, once the caller has run its Closing and Closed. It is
				// restored first: Mono's main window drops a maximized child's caption from its title
				// on the child's close or restore only.
				if (this.editorForm.Enabled)
					this.editorForm.Close();
				else
				{
					// For example, a maximized disabled child is set to Normal first and only then
					// disposed.
					this.editorForm.WindowState = FormWindowState.Normal;
					this.editorForm.Dispose();
				}
			}
		}

		/// <summary>
		/// Created lazily through the overridable CreateStatusBarPanelCollection, so a subclass can
		/// supply its own collection.
		/// </summary>
		public virtual SyritiaStatusBarPanelCollection StatusBarPanels
		{
			get
			{
				if (this.statusBarPanels == null)
					this.statusBarPanels = this.CreateStatusBarPanelCollection();
					
				return this.statusBarPanels;
			}
		}

		#region public Document 
		public IDocument Document
		{
			get
			{
				return this.document;
			}

			set
			{
				this.document = value;
			}
		}
		#endregion

		#region public Caption
		/// <summary>
		/// Setting the caption rewrites the form text at once. For example, with the caption
		/// "Report" and IsModified true, the form shows "Report*".
		/// </summary>
		public virtual string Caption
		{
			get
			{
				return this.caption;
			}
			set
			{
				this.caption = value;
				UpdateCaption();
			}
		}

		#endregion
		
		#region public Icon
		/// <summary>
		/// The icon is stored even without a form. In that case it is not applied to any form
		/// later.
		/// </summary>
		public virtual Icon Icon
		{
			get
			{
				return this.icon;
			}
			set
			{
                this.icon = value;
				if (this.editorForm != null)
					this.editorForm.Icon = this.icon;
			}
		}
		#endregion

        #region public Visible
        /// <summary>
        /// This is only a flag; it does not show or hide the form. CloseAllVisible uses it to
        /// choose which frames to close.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }
        #endregion
		#endregion

		#region protected editorForm_Enter
		protected virtual void editorForm_Enter(object sender, EventArgs e)
		{
			OnEditorEnter();
		}
        #endregion
		
		#region protected OnEnter
		/// <summary>
		/// Entering makes this frame both the current editor and the focused window, and clears any
		/// current control bar, since focus has moved from a bar to an editor.
		/// </summary>
		protected virtual void OnEditorEnter()
		{
			currentEditorContext.Value = this;
			focusedFrameworkWindowContext.Value = this;
			if (currentControlBarContext != null)
				currentControlBarContext.Value = null;
		}
        #endregion

		#region protected editorForm_Leave
		protected virtual void editorForm_Leave(object sender, EventArgs e)
		{
			OnEditorLeave();
		}
        #endregion

		#region protected OnLeave
		/// <summary>
		/// The current-editor context is cleared only when the Framework has no editors left.
		/// Otherwise it keeps pointing at the editor just left, while the focused-window context is
		/// always cleared.
		/// </summary>
		protected virtual void OnEditorLeave()
		{
			CheckCurrentEditorContext();
			focusedFrameworkWindowContext.Value = null;
		}
        #endregion

		#region protected editorForm_Closing
		protected virtual void editorForm_Closing(object sender, CancelEventArgs e)
		{
			this.closing = true;
			OnEditorClosing(e);
			this.closing = false;
		}
        #endregion

		#region protected OnClosing
		/// <summary>
		/// The Framework gets the first say. Only if it agrees are the Closing handlers raised, and
		/// any of them may still set e.Cancel to keep the form open.
		/// </summary>
		protected virtual void OnEditorClosing(CancelEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			if (this.parent.CheckForClosingEditor(this))
			{
				this.OnClosing(e);				
			}
			else
				e.Cancel = true;
		}
        #endregion

		#region protected editorForm_Closed
		protected virtual void editorForm_Closed(object sender, EventArgs e)
		{
			OnEditorClosed();
		}
        #endregion

		#region protected OnClosed
		/// <summary>
		/// Closed is raised while the handlers and contexts are still in place. After that the
		/// frame detaches itself, clears each context that still points at it, and removes itself
		/// from the Framework's Editors.
		/// </summary>
		protected virtual void OnEditorClosed()
		{
			this.OnClosed(EventArgs.Empty);


			// The unsubscribe uses the same lookup as EndInit. It reaches the original handler
			// only if GetService still returns the same editor control.
			IEditorControl editorControl = this.GetService(typeof(IEditorControl)) as IEditorControl;
			if (editorControl != null)
				editorControl.IsModifiedChanged -= new EventHandler(editorControl_IsModifiedChanged);

			if (this.editorForm != null)
			{
				this.editorForm.Enter -= new EventHandler(editorForm_Enter);
				this.editorForm.Activated -= new EventHandler(editorForm_Enter);
				this.editorForm.Leave -= new EventHandler(editorForm_Leave);
				this.editorForm.Closing -= new CancelEventHandler(editorForm_Closing);
				// The Disposed handler is left attached so that editorForm_Disposed still runs
				// when the form is disposed after closing.
				this.editorForm.Closed -= new EventHandler(editorForm_Closed);
                                
                                
				if (this.currentEditorContext.Value == this)
					this.currentEditorContext.Value = null;
				if (this.focusedFrameworkWindowContext.Value == this)
					this.focusedFrameworkWindowContext.Value = null; 

                this.parent.Editors.Remove(this);
			}

		}
        #endregion

        #region private editorFrame_Disposed
		/// <summary>
		/// Runs when the form is disposed, whether after a normal close or through Close's
		/// disabled-form branch. It releases a document that supports IDocument2 and disposes the
		/// editor control. With both fields then null, later Activate, Close and caption updates do
		/// nothing.
		/// </summary>
		private void editorForm_Disposed(object sender, EventArgs e)
		{
			IDocument2 doc = this.document as IDocument2;
			if (doc != null)
				doc.Release();
			this.document = null;
			if(editorControl!=null)
			{
				editorControl.Dispose();
				editorControl = null;
			}
			editorForm = null;
		}
		#endregion

		#region private void editorControl_IsModifiedChanged
		/// <summary>
		/// Copies the control's dirty state into IsModified and redraws the caption, so the
		/// asterisk follows edits and saves.
		/// </summary>
		private void editorControl_IsModifiedChanged(object sender, EventArgs e)
		{
			IEditorControl ec = this.GetService(typeof(IEditorControl)) as IEditorControl;

			if (ec != null)
			{
				this.IsModified = ec.IsModified;

				UpdateCaption();
			}
		}
		#endregion

		#region public event IFrameworkWindow.Closing
		public event CancelEventHandler Closing;

		protected virtual void OnClosing(CancelEventArgs e)
		{
			if (this.Closing != null)
				this.Closing(this, e);
		}
		#endregion

		#region public event IFrameworkWindow.Closed
		public event EventHandler Closed;

		protected virtual void OnClosed(EventArgs e)
		{
			if (this.Closed != null)
				this.Closed(this, e);
		}
		#endregion
		#region implementation of interface IWindowFrame
		public Control Control
		{
			get
			{
				return this.editorControl;
			}
		}
		#endregion

		#region Public properties
		public string WindowContext
		{
			get
			{
				return this.documentType;
			}
		}
		#endregion

		#region Implementation of ISite
		public IComponent Component
		{
			get
			{
				return this.editorControl;
			}
		}

		public IContainer Container
		{
			get
			{
				return null;
			}
		}

		public bool DesignMode
		{
			get
			{
				return false;
			}
		}

		public string Name
		{
			get
			{
				return "";
			}
			set
			{
				throw new NotImplementedException("Cannot change the name of an editor.");
			}
		}
		#endregion

		#region Implementation of IServiceProvider
		/// <summary>
		/// Resolution order: asking for IServiceProvider returns the container itself. Next come
		/// services registered here or reachable through the Framework's site. If neither gives a
		/// result, the control is returned when it is an instance of the requested type. For
		/// example, an IEditorControl request with nothing registered returns the control if it
		/// implements that interface.
		/// </summary>
		public virtual object GetService(Type serviceType)
		{
			if (serviceType == null)
				throw new ArgumentNullException("serviceType");

			if (serviceType == typeof(IServiceProvider))
				return this.serviceContainer;

			object service = this.serviceContainer.GetService(serviceType);

			if (service == null && serviceType.IsInstanceOfType(this.Control))
					return Control;

			return service;
		}
		#endregion

		#region public void RemoveService(Type serviceType, bool promote)
		/// <summary>
		/// The Add and Remove overloads forward to this frame's container. With promote true,
		/// ServiceContainer passes the call on to the parent's IServiceContainer when the parent
		/// provides one.
		/// </summary>
		public void RemoveService(Type serviceType, bool promote)
		{
			this.serviceContainer.RemoveService(serviceType, promote);
		}
		#endregion

		#region public void RemoveService(Type serviceType)
		public void RemoveService(Type serviceType)
		{
			this.serviceContainer.RemoveService(serviceType);
		}
		#endregion

		#region public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
		{
			this.serviceContainer.AddService(serviceType, callback, promote);
		}
		#endregion

		#region public void AddService(Type serviceType, ServiceCreatorCallback callback)
		public void AddService(Type serviceType, ServiceCreatorCallback callback)
		{
			this.serviceContainer.AddService(serviceType, callback);
		}
		#endregion

		#region public void AddService(Type serviceType, object serviceInstance, bool promote)
		public void AddService(Type serviceType, object serviceInstance, bool promote)
		{
			this.serviceContainer.AddService(serviceType, serviceInstance, promote);
		}
		#endregion

		#region public void AddService(Type serviceType, object serviceInstance)
		public void AddService(Type serviceType, object serviceInstance)
		{
			this.serviceContainer.AddService(serviceType, serviceInstance);
		}
		#endregion
		#region public virtual void CheckCurrentEditorContext()
		/// <summary>
		/// Clears the current-editor context only when the Framework's editor list is empty.
		/// </summary>
		public virtual void CheckCurrentEditorContext()
		{
			if (this.parent.Editors.Count == 0)
				this.currentEditorContext.Value = null;
		}
		#endregion

		protected virtual SyritiaStatusBarPanelCollection CreateStatusBarPanelCollection()
		{
			return new SyritiaStatusBarPanelCollection();
		}


		#region protected bool IsModified
		/// <summary>
		/// Gets/Sets the flag, that indicates whether the editor's content is 
		/// dirty, meaning modified after the last save operation. The 
		/// asterisk (*) next to the title indicates this by calling IsModified.
		/// </summary>
		/// <remarks>
		/// Setting the value to false is desirable during initialisation.
		/// </remarks>
		protected bool IsModified
		{
			get{
				return this.isModified;
			}
			set{
				this.isModified = value;
			}
		}
        #endregion

		#region protected UpdateCaption
		/// <summary>
		/// Uses the stored caption and does nothing while no form exists. The asterisk is appended
		/// rather than stored, so the Caption property never contains it.
		/// </summary>
		protected void UpdateCaption()
		{
			if (this.editorForm != null)
			{
				if (this.IsModified)
				{
					this.editorForm.Text = this.caption+"*";
				}
				else
				{
					this.editorForm.Text = this.caption;
				}
			}
		}
		#endregion

		#region protected CurrentEditorContext				
		protected IContext CurrentEditorContext
		{
			get
			{
				return this.currentEditorContext;
			}
		}
        #endregion

		#region protected FocusedFrameworkWindowContext
		protected IContext FocusedFrameworkWindowContext
		{
			get
			{
				return this.focusedFrameworkWindowContext;
			}
		}
        #endregion

		#region protected CurrentControlBarContext
		protected IContext CurrentControlBarContext
		{
			get
			{
				return this.currentControlBarContext;
			}
		}
        #endregion





		
		#region  IDisposable implementation

		public void Dispose()
		{
			Dispose(true);

			// Take yourself off the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// For a discussion of the Dispose-Pattern see http://msdn.microsoft.com/library/en-us/dncscol/html/csharp05152002.asp?frame=true#cs05152002_topic4
		/// </summary>
		private void Dispose(bool isDisposing) 
		{

			// If disposing equals true, dispose all managed 
			// and unmanaged resources.
			if(isDisposing)
			{
				// Dispose managed resources.
				this.serviceContainer.Dispose();
			}
		}
		#endregion 

	}

	#region public class EditorFrameCollection
	/// <summary>
	/// A plain list of frames that allows duplicates. Bulk closing checks with the Framework first.
	/// </summary>
	public class EditorFrameCollection : ICollection<EditorFrame>
	{
		private Framework parent;

		private List<EditorFrame> InnerList = new List<EditorFrame>();

		public EditorFrameCollection(Framework parent)
		{
			this.parent = parent;
		}

		#region Publich Methods
		#region public void Add(Editor editor)
		public void Add(EditorFrame item)
		{
			this.InnerList.Add(item);
		}
		#endregion public void Add(Editor editor)

		#region public void Remove(Editor editor)
		public void Remove(EditorFrame editor)
		{
			this.InnerList.Remove(editor);
		}
		#endregion public void Remove(Editor editor)

		#region public IList Select(string documentType)
		/// <summary>
		/// Returns a new list on each call, so callers can close or remove frames while walking the
		/// result. An unknown type gives an empty list.
		/// </summary>
		public IList Select(string documentType)
		{
			ArrayList list = new ArrayList(10);

			foreach (EditorFrame frame in this.InnerList)
			{
				if (frame.DocumentType == documentType)
				{
					list.Add(frame);
				}
			}

			return list;
		}
		#endregion public IList Select(string documentType)

        #region public IEditorFrame2 Select(Control control)
        /// <summary>
        /// Returns the first frame whose Control is the same instance as the one given, or null if
        /// none matches.
        /// </summary>
        public IEditorFrame2 Select(Control control)
		{
            foreach (IEditorFrame2 frame in this.InnerList)
			{
				if(frame.Control == control)
				{
					return frame;
				}
			}

            return null;
		}
        #endregion public IEditorFrame2 Select(Control control)

		#region public void CloseAll()
		/// <summary>
		/// Nothing is closed unless the Framework agrees. The loop runs from the end so that a
		/// frame removing itself during Close does not shift the frames still to be visited.
		/// Because &amp;= does not short-circuit, every frame is tried: close results true, false,
		/// true give false, but all three closes are attempted.
		/// </summary>
		public bool CloseAll()
		{
			bool result = parent.CheckForClosingAllEditors();

			if (result)
			{
				for (int i = this.InnerList.Count-1; i>=0; i--)
				{
					IEditorFrame2 frame = this.InnerList[i] as IEditorFrame2;

					result &= frame.Close();
				}

			}

			return result;
		}
        #endregion public void CloseAll()

		#region public bool CloseAllVisible()
		/// <summary>
		/// Visible frames are copied to a separate list first, because closing changes InnerList. A
		/// frame still in the list after its Close counts as not closed, for example when a Closing
		/// handler cancelled it, and that makes the result false. A refusal by the Framework closes
		/// nothing and returns false. With no visible frames and the Framework agreeing, the result
		/// is true.
		/// </summary>
		public bool CloseAllVisible()
		{
			bool returnValue = true;
			IList<EditorFrame> editors = new List<EditorFrame>();

			foreach (EditorFrame frame in this.InnerList)
			{
				if(frame.Visible)
				   editors.Add(frame);
			}

			if(parent.CheckForClosingAllVisibleEditors())
			{
				foreach (EditorFrame editor in editors)
				{
					editor.Close();
					if(this.InnerList.Contains(editor))
						returnValue=false;
				}
			}
			else
				returnValue = false;

			return returnValue;
		}
        #endregion public bool CloseAllVisible()

		#endregion
		#region ICollection implementation
		#region public void CopyTo(EditorFrame[] array, int arrayIndex)
		public void CopyTo(EditorFrame[] array, int arrayIndex)
		{
			this.InnerList.CopyTo(array, arrayIndex);
		}
		#endregion public void CopyTo(EditorFrame[] array, int arrayIndex)

		#region public void Clear()
		public void Clear()
		{
			this.InnerList.Clear();
		}
		#endregion public void Clear()

		#region public bool Contains(EditorFrame item)
		public bool Contains(EditorFrame item)
		{
			return this.InnerList.Contains(item);
		}
		#endregion public bool Contains(EditorFrame item)

		#region public int Count
		public int Count
		{
			get
			{
				return this.InnerList.Count;
			}
		}
		#endregion public int Count

		#region public bool IsReadOnly
		public  bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
	    #endregion public bool IsReadOnly

		/// <summary>
		/// Explicit interface version that reports whether an item was found, unlike the public
		/// Remove, which discards that result.
		/// </summary>
		bool ICollection<EditorFrame>.Remove(EditorFrame item)
		{
			return this.InnerList.Remove(item);
		}

		#endregion
		#region IEnumerable implementation
		#region public IEnumerator<EditorFrame> GetEnumerator()
		/// <summary>
		/// Enumerates the live list, so a frame closing and removing itself during a foreach over
		/// this collection would make the enumerator throw. CloseAll avoids this by indexing
		/// instead.
		/// </summary>
		public IEnumerator<EditorFrame> GetEnumerator()
		{
			return this.InnerList.GetEnumerator();
		}
		#endregion public IEnumerator<EditorFrame> GetEnumerator()

		#region public IEnumerator GetEnumerator()
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.InnerList.GetEnumerator();
		}
		#endregion public IEnumerator GetEnumerator()
		#endregion
	}
	#endregion public class EditorCollection
}
