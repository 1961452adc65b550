/*
 * Puts a control into a dockable bar frame on a given form and reports when that bar becomes
 * active. The constructor docks the control. When the shown control is a WPF element, the
 * constructor also hooks that element's preview mouse-down. EndInit then adds the control to the
 * parent form. Activation comes either from that mouse-down or from the main form's docking
 * manager, whose activation event is filtered to this bar's control before OnActivated is raised.
 * After startup, a hosted WPF child is sited on this frame and, if it is an IControlBarControl,
 * initialized.
 */
#region Using Directives

using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows;
using Syncfusion.Windows.Forms.Tools;
using Syritia.UIFramework.Implementation;
using Syritia.UIFramework;
using System.Windows.Input;
using Syritia.StandardUI;

#endregion

namespace Syritia.ConsoleUI
{
	/// <summary>
	/// A docking window that contains a control and can be activated with Activate().
	/// </summary>
	internal class ConsoleControlBar: ControlBarFrame, IControlBarFrame2
	{
	    /// <summary>
	    /// Form that receives the control in EndInit, not in the constructor.
	    /// </summary>
	    private Form parentForm;

	    internal ConsoleControlBar(Form parentForm, ConsoleUIFramework parent, string systemName, Control control, DockStyle dockStyle)
			: base(parent, control, systemName, dockStyle)
		{
            this.parentForm = parentForm;
			control.Dock = dockStyle;

		    // Goes through the explicit interface property, so for a SyritiaControlBarElementHost
		    // this is the hosted WPF child; a plain Windows Forms control is not a
		    // FrameworkElement and gets no handler.
		    var uif = ((IFrameworkWindow2) this).Control as FrameworkElement;
		    if (uif != null)
		    {
		        uif.PreviewMouseDown += wpfControlBarControl_PreviewMouseDown;
		    }

        }

        #region Public Methods

        public override void Activate()
        {
            // Does nothing unless the IUIFramework2 service is a StandardUIFramework; the docking
            // calls themselves go through the static main form.
            var standardFramework = GetService(typeof(IUIFramework2)) as StandardUIFramework;
            if (standardFramework == null)
                return;
            StandardUIFramework.MainForm.DockingMgr.GetDockVisibility(Control);
            StandardUIFramework.MainForm.DockingMgr.ActivateControl(Control);
        }

        public bool Visible
        {
            get { return false; }
            set
            {
            }
        }

        #endregion

        #region Public Methods
        
		/// <summary>
		/// Unwraps a SyritiaControlBarElementHost to its WPF child; any other control is returned
		/// as it is.
		/// </summary>
		object IFrameworkWindow2.Control 
		{
			get
			{
				SyritiaControlBarElementHost ehost = Control as SyritiaControlBarElementHost;
				if( ehost != null )
					return ehost.Child;

				return Control;
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// The control joins the parent form only once initialization ends.
			parentForm.Controls.Add( Control );
		}

		#endregion

		#region Protected Methods

		protected override void InitActivationEventHandler()
		{
			var standardFramework = GetService(typeof(IUIFramework2)) as StandardUIFramework;
			if (standardFramework != null)
			{
				// The docking manager belongs to the main form, so these handlers are called for
				// every docked control, not just this one.
				StandardUIFramework.MainForm.DockingMgr.DockControlActivated += new Syncfusion.Windows.Forms.Tools.DockActivationChangedEventHandler(DockingMgr_DockControlActivated);
				StandardUIFramework.MainForm.DockingMgr.DockControlDeactivated += new DockActivationChangedEventHandler(DockingMgr_DockControlDeactivated);
			}
			base.InitActivationEventHandler();
		}

		protected override void StartupCompletedInterop()
		{
			base.StartupCompletedInterop();

			// if the control hosts a WPF element, that element gets the service container
            ElementHost elementHostControl = Control as ElementHost;
			if( elementHostControl != null )
			{
                // Siting comes before Initialize, so the child can already reach services through
                // this frame when it initializes.
                if (elementHostControl.Child is IComponent)
                    ((IComponent) elementHostControl.Child).Site = this;

				if( elementHostControl.Child is IControlBarControl )
					((IControlBarControl)elementHostControl.Child).Initialize();
			}
		}

		#endregion

		#region Event Handling

		void DockingMgr_DockControlActivated(object sender, Syncfusion.Windows.Forms.Tools.DockActivationChangedEventArgs arg)
		{
			// Activations arriving after the main form has closed are ignored.
			if( StandardUIFramework.MainForm.IsClosed )
				return;

			// Reference check: only this bar's own control raises OnActivated.
			if( arg.Control == Control )
			{
				OnActivated();
			}									
		}

		void DockingMgr_DockControlDeactivated(object sender, Syncfusion.Windows.Forms.Tools.DockActivationChangedEventArgs arg)
		{
		}

		private void wpfControlBarControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// A mouse press inside the hosted WPF element raises activation during the preview
			// phase, before the element itself handles the press.
			OnActivated();
		}

		
		#endregion
	}
}
