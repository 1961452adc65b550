namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;

    using Syritia.Fdt.Container;
    using Syritia.Internal.Fdt.Container.Manager;

    #region

    /// <summary>
    /// Host for the ActiveX user interface of a DTM
    /// </summary>
    public class SyritiaFdtActiveXHost : AxHost, ISyritiaFdtActiveXHost
    {
        /// <summary>
        /// NonSerialized is ignored on static fields; this trace source logs only errors and worse.
        /// </summary>
        [NonSerialized]
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.ObjectModel", SourceLevels.Error);

        [NonSerialized]
        private ResourceManager resourceManager;

        [NonSerialized]
        private MethodExecutionManager methodExecutionManager;

        private object ocx;

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the Jigfdt.FdtContainerImpl.SyritiaFdtActiveXHost
        /// class to wrap the ActiveX control specified by the classID parameter.
        /// </summary>
        /// <param name="classID">
        /// The CLSID of the ActiveX control to wrap and create with the
        /// Jigfdt.FdtContainerImpl.SyritiaFdtActiveXHost class constructor.
        /// </param>
        /// <param name="resourceManager">Resource manager</param>
        /// <param name="methodExecutionManager">Method execution manager</param>
        public SyritiaFdtActiveXHost(string classID, ResourceManager resourceManager, MethodExecutionManager methodExecutionManager): base(classID)
        {
            #region Check parameter

            // A missing resource manager is only logged; the host still works with a null one,
            // unlike a missing execution manager.
            if (resourceManager == null)
            {
                TraceWrapper.WriteMessageToLog(SyritiaFdtActiveXHost.traceSource, null, "ArgumentNullException.ResourceManager", TraceEventType.Critical);
            }

            #endregion
            this.resourceManager = resourceManager;

            #region Check parameter

            // The execution manager is required because ActiveXControl routes calls through it
            // from other threads.
            if (methodExecutionManager == null)
            {
                throw new ArgumentNullException("methodExecutionManager");
            }

            #endregion
            this.methodExecutionManager = methodExecutionManager;

            TraceWrapper.WriteMessageToLogDebug(SyritiaFdtActiveXHost.traceSource, this.resourceManager, "SyritiaFdtActiveXHost.SyritiaFdtActiveXHost", TraceEventType.Verbose);
        }
        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets the ActiveX control contained in the Jigfdt.FdtContainerImpl.AxHost.
        /// </summary>
        public object ActiveXControl
        {
            get
            {
                object returnValue;
                // Off the owning thread, the getter is queued through the execution manager so the
                // control is only touched on the thread that created it.
                if (methodExecutionManager.InvokeRequired)
                {
                    // An empty array selects the overload that takes method parameters and ignores
                    // them.
                    object[] callParameter = new object[0];
                    returnValue = methodExecutionManager.AddMethodQuery(new MethodExecutionCall(this.InternalActiveXControlGet), callParameter);
                }
                else
                {
                    returnValue = this.InternalActiveXControlGet();
                }

                return returnValue;
            }
        }
        #endregion

        #endregion

        #region Methods

        #region public

        /// <summary>
        /// When overridden in a derived class, schedules a Jigfdt.FdtContainerImpl.AxHost
        /// property change notification.
        /// </summary>
        protected override void AttachInterfaces()
        {
            TraceWrapper.WriteMessageToLogDebug(SyritiaFdtActiveXHost.traceSource, this.resourceManager, "SyritiaFdtActiveXHost.AttachInterfaces", TraceEventType.Verbose);
            base.AttachInterfaces();

            // The control is kept after the base class attaches, so later reads do not query the
            // OCX again.
            this.ocx = this.GetOcx();
            if (this.ocx == null)
            {
                TraceWrapper.WriteMessageToLog(SyritiaFdtActiveXHost.traceSource, this.resourceManager, "ArgumentNullException.Ocx", TraceEventType.Error);
                // Throws so a host whose ActiveX object failed to create cannot be used as if it
                // had one.
                throw new ArgumentNullException("ocx");
            }
        }

        #endregion public

        #region internal

        #region ActiveXControlGet

        /// <summary>
        /// Gets the ActiveX control contained in the Jigfdt.FdtContainerImpl.SyritiaFdtActiveXHost.
        /// </summary>
        /// <returns>Return a object for a fdt ocx</returns>
        internal object InternalActiveXControlGet()
        {
            TraceWrapper.WriteMessageToLogDebug(SyritiaFdtActiveXHost.traceSource, this.resourceManager, "Property.ActiveXControl.Get", TraceEventType.Verbose);
            // Access before AttachInterfaces has run attaches on demand, so the getter never
            // returns null without throwing.
            if (this.ocx == null)
            {
                this.AttachInterfaces();
            }

            return this.ocx;
        }

        /// <summary>
        /// Gets the ActiveX control contained in the Jigfdt.FdtContainerImpl.SyritiaFdtActiveXHost.
        /// </summary>
        /// <param name="methodParameters">Not used here,so set null</param>
        /// <returns>Return the activeX Control</returns>
        internal object InternalActiveXControlGet(object[] methodParameters)
        {
            // Matches the MethodExecutionCall signature so the call can be queued; the parameters
            // are ignored.
            return this.InternalActiveXControlGet();
        }
        #endregion
        #endregion

        #region Support

        #region private/protected

        [Obfuscation(Exclude = true)]
        internal void InternalInitialize()
        {
            // Without a parent the control is created by adding it to a hidden
            // temporary top-level form and removing it again
            if (this.Parent == null)
            {
                // Opacity 0, size 1 by 1 and no taskbar entry keep the temporary form invisible to
                // the user.
                Form form = new Form
                                {
                                    Opacity = 0,
                                    ShowInTaskbar = false,
                                    MinimizeBox = false,
                                    MaximizeBox = false,
                                    Width = 1,
                                    Height = 1
                                };

                #region Create the control on a temporary form

                // The form must be shown before the control is added so a window handle exists and
                // the ActiveX control gets created.
                form.Show();
                form.Controls.Add(this);
                // The control is removed before the form closes so closing the form does not
                // dispose it.
                form.Controls.Remove(this);
                form.Close();

                #endregion
            }
            else
            {
                // With a parent, the non-public AxHost.GetOcxCreate is called by reflection; a
                // null MethodInfo would throw NullReferenceException at the next line.
                MethodInfo methodInfo = typeof(AxHost).GetMethod("GetOcxCreate", BindingFlags.Instance | BindingFlags.NonPublic);
                methodInfo.Invoke(this, null);
            }
        }
        #endregion
        #endregion

        #endregion
    }
    #endregion
}
