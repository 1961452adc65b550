using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using Syritia.Documents;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;
using Syritia.Components;
using Syritia.StandardUI;

namespace Syritia.ConsoleUI
{
	/// <summary>
	/// Editor frame for the hidden host. Activation, visibility changes and icon names are ignored,
	/// and closing runs the same checks as a form close.
	/// </summary>
	internal class ConsoleEditor : EditorFrame, IEditorFrame2
	{
		/// <summary>
		/// Initializes a new instance of the ConsoleEditor class.
		/// </summary>
		internal ConsoleEditor(string systemName, Control editorControl, Framework parent)
			: base(systemName, editorControl, parent)
		{
		}
			
		#region EditorFrame
				
		/// <summary>
		/// Setting visibility does nothing, so the value stays whatever the base frame reports.
		/// </summary>
		public override bool Visible
		{
			get { return base.Visible; }
			set
			{}
		}

		public override void Activate()
		{}
		
		public override void Close()
		{
			((IEditorFrame2)this).Close();
		}

		/// <summary>
		/// Falls back to the hosted WPF child when the base frame has no service, so callers can
		/// ask for the element's own type.
		/// </summary>
		public override object GetService(Type serviceType)
		{
			// A null type is rejected here before the base lookup or the IsInstanceOfType call can
			// see it.
			if (serviceType == null) throw new ArgumentNullException("serviceType");
			
			object service = base.GetService(serviceType);
			if (service == null)
			{
				// serviceType was not found in ConsoleEditor, now try it in the ElementHost
				ElementHost elementHost = Control as ElementHost;
				if (elementHost != null && serviceType.IsInstanceOfType(elementHost.Child)) return elementHost.Child;
			}
			
			return service;
		}
		#endregion

		/// <summary>
		/// Only a visible editor becomes the current editor and focused window, so a hidden frame
		/// never takes over either context.
		/// </summary>
		internal void SetActiveWindowContext ()
		{
			if (Visible)
			{
				CurrentEditorContext.Value = this;
				FocusedFrameworkWindowContext.Value = this;
			}
		}

		#region IEditorFrame2 Members

		void IEditorFrame2.EndInit()
		{
			this.EndInit();
		}

		string IEditorFrame2.DocumentType
		{
			get { return DocumentType; }
		}

		void IEditorFrame2.Activate()
		{
			Activate();
		}

		/// <summary>
		/// Returns false only when a closing handler cancels, and in that case base.Close is never
		/// reached.
		/// </summary>
		bool IEditorFrame2.Close()
		{
			// if we're not visible, then the modal dialog is open and we need to simulate
			// a form closing event.
			if (!Visible)
			{
				// simulate main form closing
				CancelEventArgs cea = new CancelEventArgs();
				// The main form is passed as the sender because the closing is simulated as if the
				// main form were closing.
				editorForm_Closing(StandardUIFramework.MainForm, cea);

				if (cea.Cancel)
					// abort closing of main form
					return false;
				// normal form closing
				editorForm_Closed(StandardUIFramework.MainForm, EventArgs.Empty);
			}

			// close the main form
			base.Close();

			return true;
		}

		/// <summary>
		/// Runs the Closing handlers directly, then always calls editorForm_Closed before
		/// base.Close. Returns false if any handler cancels.
		/// </summary>
		bool IEditorFrame2.CloseWithoutCheck()
		{
			CancelEventArgs e = new CancelEventArgs();
			OnClosing(e);
			// Abort closing process if an event handler sets the
			// CancelEventArgs.Cancel to true.
			if (e.Cancel)
				return false;

			editorForm_Closed(StandardUIFramework.MainForm, EventArgs.Empty);

			// Close the form, if event handler has not set
			// CancelEventArgs.Cancel to true.
			base.Close();

			return true;
		}

		ISyritiaStatusBarPanelCollection2 IEditorFrame2.StatusBarPanels
		{
			get { return (ISyritiaStatusBarPanelCollection2)StatusBarPanels; }
		}

		IDocument2 IEditorFrame2.Document
		{
			get { return (IDocument2)Document; }
			set { Document = (IDocument)value; }
		}

		string IEditorFrame2.Caption
		{
			get { return Caption; }
			set { Caption = value; }
		}

		string IEditorFrame2.IconName
		{
			// An icon name always reads as empty and setting it is ignored.
			get { return String.Empty; }
			set {}
		}

		bool IEditorFrame2.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		void IEditorFrame2.SetEditorContainer(IEditorFrame2 container)
		{
		}

		event CancelEventHandler IEditorFrame2.Closing
		{
			add { Closing += value; }
			remove { Closing -= value; }
		}

		event EventHandler IEditorFrame2.Closed
		{
			add { Closed += value; }
			remove { Closed -= value; }
		}

		#endregion
		#region IFrameworkWindow2 Members

		/// <summary>
		/// A WPF element hosted in an ElementHost is returned as the element itself, not the host.
		/// </summary>
		object IFrameworkWindow2.Control
		{
			get
			{
				ElementHost host = Control as ElementHost;
				if (host == null) return Control;
				else return host.Child;
			}
		}

		string IFrameworkWindow2.WindowContext
		{
			get { return WindowContext; }
		}

		#endregion
	}
}
