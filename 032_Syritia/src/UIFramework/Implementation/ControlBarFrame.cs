/*
 * Base for control bar frames that host a control and serve as its site and service provider. The
 * constructor checks its arguments, creates a service container chained to the framework's site
 * and looks up the current-control-bar and focused-window contexts. StartupCompleted runs after
 * the control is placed in its container: it makes this frame the control's site, initializes
 * IControlBarControl implementations and hooks Enter and Leave on the control's parent. Those
 * events set or clear both contexts. GetService answers a few types itself, then asks the
 * container and finally the hosted control.
 */
using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syritia.UIFramework;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace Syritia.UIFramework.Implementation {
    ///<summary>
    /// Abstract base class for control bar frames containing common operatinal behaviour for control bar frames.
    ///</summary>
    public abstract class ControlBarFrame : ISite, IServiceProvider, IDisposable {
        /// <summary>
        /// Holds services added through AddService; lookups it cannot satisfy fall through to the
        /// framework's site, its parent provider.
        /// </summary>
        ServiceContainer serviceContainer;
        Framework parent;
        /// <summary>
        /// The hosted control's parent, taken in StartupCompleted; its Enter and Leave events drive
        /// activation.
        /// </summary>
        Control controlBarControl;
        Control control;
        DockStyle requestedDockStyle;
        string systemName;
        /// <summary>
        /// Both contexts are set to this frame by OnActivated and cleared by OnDeactivated.
        /// </summary>
        IContext currentControlBarContext;
        IContext focusedFrameworkWindowContext;

        public virtual void EndInit() {
        }

        public string SystemName {
            get { return this.systemName; }
        }

        protected Framework Parent {
            get { return this.parent; }
        }

        public virtual void Activate() {}

        public Control Control {
            get { return this.control; }
        }

        protected DockStyle RequestedDockStyle {
            get { return this.requestedDockStyle; }
        }
     
        /// <summary>
        /// systemName is not checked; it becomes SystemName, the site Name and WindowContext.
        /// </summary>
        protected ControlBarFrame(Framework parent, Control control, string systemName, DockStyle requestedDockStyle) {
            if (parent == null) {
                throw new ArgumentNullException("parent"); 
            } 
            if (control == null) {
                throw new ArgumentNullException("control"); 
            }

            this.parent   = parent;
            this.requestedDockStyle = requestedDockStyle;
            this.systemName = systemName;
            this.control = control;

            serviceContainer = new ServiceContainer(parent.Site);
            currentControlBarContext = parent.GetContext("Syritia.UIFramework.CurrentControlBar");
            focusedFrameworkWindowContext = parent.GetContext("Syritia.UIFramework.FocusedFrameworkWindow");
        }

        internal void StartupCompleted() {
            // The subclass hook runs first, before the site is assigned.
            StartupCompletedInterop();

            // Assigned before Initialize so the control can already resolve services through this
            // frame while initializing.
            control.Site = this;
            IControlBarControl controlBarControl = control as IControlBarControl;
            if (controlBarControl != null) {
                controlBarControl.Initialize();
            }
            // Parent is read only now, once the control has been placed; the default
            // InitActivationEventHandler subscribes to its events, so a parent is expected here.
            this.controlBarControl = control.Parent;
            this.InitActivationEventHandler();
        }

        protected virtual void StartupCompletedInterop() {}

        protected virtual void InitActivationEventHandler() {
            this.controlBarControl.Enter += new EventHandler(controlBarControl_Enter);
            this.controlBarControl.Leave += new EventHandler(controlBarControl_Leave);
        }

        protected void OnActivated() {
            // Focus in a control bar marks this frame as both the current control bar and the
            // focused framework window.
            currentControlBarContext.Value = this;
            focusedFrameworkWindowContext.Value = this;
        }

        protected void OnDeactivated() {
            // Both contexts are cleared to null on leave, whatever they held.
            currentControlBarContext.Value = null;
            focusedFrameworkWindowContext.Value = null;
        }

        #region ISite Members

        public IComponent Component {
            get { return this.control; }
        }

        public IContainer Container {
            get { return null; }
        }

        public bool DesignMode {
            get { return false; }
        }

        public string Name {
            get { return this.systemName; }
            // The name is fixed at construction; any attempt to set it throws.
            set { throw new NotImplementedException("Cannot change the name of a control bar"); }
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType) {
            if (serviceType == null) {
                throw new ArgumentNullException("serviceType");
            }
            // These three designer-related types always return null without consulting the
            // container or the framework.
            if (serviceType == typeof(AmbientProperties) || 
                serviceType == typeof(IDesignerEventService) ||
                serviceType == typeof(IDesignerHost)) {
                return null;
            }
            if (serviceType == typeof(IUIFramework2)) {
                // Resolved straight to the owning framework, ahead of any registered service.
                return this.parent;
            }
            object service = serviceContainer.GetService(serviceType);
            if (service == null) {
                // Fallback to the control: asking for typeof(Control) returns the hosted control
                // when nothing of that type is registered.
                if (serviceType.IsInstanceOfType(this.Control)) {
                    return this.Control;
                }
            }
            return service;
        }

        #endregion

        #region IContextProvider Members

        public string WindowContext {
            get { return this.systemName; }
        }

        /// <summary>
        /// The promote flag is passed through; ServiceContainer hands promoted changes to its
        /// parent provider when that is itself a service container.
        /// </summary>
        public void RemoveService(Type serviceType, bool promote) {
            serviceContainer.RemoveService(serviceType, promote);
        }

        public void RemoveService(Type serviceType) {
            serviceContainer.RemoveService(serviceType);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) {
            serviceContainer.AddService(serviceType, callback, promote);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback) {
            serviceContainer.AddService(serviceType,callback);
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote) {
            serviceContainer.AddService(serviceType, serviceInstance,promote);
        }

        public void AddService(Type serviceType, object serviceInstance) {
            serviceContainer.AddService(serviceType, serviceInstance);
        }

        #endregion

        #region Dispose

        /// Implementation after Fowler. 
        public void Dispose() {
            Dispose(true);                          
            GC.SuppressFinalize(this); // Take this object off the finalization queue and prevent finalization code for this object
                                       // from executing a second time.
        }   
	 
        /// Implementation after Fowler. 
        private void Dispose(bool isDisposing) {
            // Only the service container is disposed here.
            if (isDisposing) {
                serviceContainer.Dispose();
            }
        }   		

        #endregion

        #region DockingClient event handler

        private void controlBarControl_Enter(object sender, EventArgs e) {
            // Entering the control bar's container activates this frame.
            this.OnActivated();
        }
        
        private void controlBarControl_Leave(object sender, EventArgs e) {
            // Leaving the control bar's container deactivates this frame.
            this.OnDeactivated();
        }
        
        #endregion
	}
}
