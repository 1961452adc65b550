using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syritia.Components;

namespace Syritia.UserManagementUI
{
  /// <summary>
  /// Use this component class to enable/disable controls according to the authorization service.
  /// </summary>
  [ProvideProperty("RequiredAccessRight", typeof(Component))]
  public class AccessControlExtender : System.ComponentModel.Component, IExtenderProvider, ISupportInitialize
  {
        /// <summary>
        /// Component required field.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set once RightsChanged has been subscribed, so the handler is attached at most once.
        /// </summary>
        private bool isListener = false;
        /// <summary>
        /// Keyed by extended component, with AdditionalProperties as values. Entries are created on
        /// first access by any getter or setter except SetApplicationEnabled.
        /// </summary>
        private Hashtable properties;
        private IAuthorizationService authService;
    /// <summary>
    /// Gets the site associated with the <see cref="T:System.ComponentModel.Component" />.
    /// </summary>
        public ISite Site
        {
            get
            {
                // Once a site has been found it is cached. Until EndInit has stored a control to
                // start from, the lookup returns null.
                if (site != null)
                    return this.site;

                return GetSite();
            }
        }
        private ISite site;
        private IComponent comp;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlExtender"/> class.
        /// </summary>
		public AccessControlExtender()
        {
			// Created here so the designer-generated calls to the Get and Set methods always find
			// the table.
			this.properties = new Hashtable();
            // This call is needed for the designer.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlExtender"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
		public AccessControlExtender(IContainer container)
			: this()
        {
            if (container == null)
                throw new ArgumentNullException("container");
             
			// Registering with the container ties this component's disposal to that container.
			container.Add(this);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing)
                Application.Idle -= new EventHandler(Application_Idle);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

		#region IExtenderProvider Membres

		/// <summary>
		/// Determines whether this instance can extend the specified extendee.
		/// </summary>
		/// <param name="extendee">The extendee.</param>
		/// <returns>
		/// 	<c>true</c> if this instance can extend the specified extendee; otherwise, <c>false</c>.
		/// </returns>
		public bool CanExtend(System.Object extendee)
		{
			// Every type accepted here is matched by some branch in GetPropertyValue. A newly
			// accepted type that matches no branch there makes EndInit throw.
			return (extendee is ButtonBase ||
                extendee is TextBoxBase ||
                extendee is ListControl ||
                extendee is UpDownBase ||
                extendee is MenuItem ||
                extendee is ToolBarButton ||
                extendee is ListView ||
                extendee is DataGrid ||
				extendee is Label ||
                extendee is IProtectedComponent);
    }

        /// <summary>
        /// A missing entry is created with both flags true and no right. Even a getter call
        /// therefore adds the component to the keys that EndInit and UpdateControls walk.
        /// </summary>
        private AdditionalProperties EnsurePropertiesExists(object key)
        {
            AdditionalProperties p = (AdditionalProperties)properties[key];
			if (p == null)
			{
				p = new AdditionalProperties();
				properties[key] = p;
			}
			return p;
			}
	  #endregion

      #region Access Properties

      /// <summary>
      /// Gets the required access right for extended controls.
      /// </summary>
      /// <param name="control">The control.</param>
      /// <returns></returns>
      [Category ("Behavior"),
			Description ("The access right that must be granted to the user to access this control."),
			DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		public string GetRequiredAccessRight (Component control)
		{
			return EnsurePropertiesExists (control).AccessRight;
		}
		/// <summary>
		/// Sets the required access right for extended controls.
		/// </summary>
		/// <param name="control">The control.</param>
        /// <param name="value">The access value.</param>
		public void SetRequiredAccessRight (Component control, string value)
		{
			EnsurePropertiesExists (control).AccessRight = value;
		}
		/// <summary>
		/// Gets the access enabled state. Enables/Disables a control according to the AuthorizationService.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <returns></returns>
		[Description ("Enable state of the component according to the Access Control."),
		Browsable (false),
		DefaultValue (true)]
		public bool GetAccessEnabled (Component control)
		{
			return EnsurePropertiesExists (control).AccessEnabled;
		}
		/// <summary>
		/// Sets the access enabled state for extended controls.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <param name="value">if set to <c>true</c> [value].</param>
		public void SetAccessEnabled (Component control, bool value)
		{
			AdditionalProperties prop = EnsurePropertiesExists (control);
			prop.AccessEnabled = value;
			// The control is enabled only when both the access flag and the application flag are
			// true; either one false disables it.
			if (prop.AccessEnabled && prop.ApplicationEnabled)
                EnableControl(control);
            else
                DisableControl(control);
		}

        /// <summary>
        /// Gets the initial "Enabled" for the extended controls.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        [Description("Enable state of the component according to the Application."),
		Browsable (false),
		DefaultValue (true)]
		public bool GetApplicationEnabled (Component control)
		{
			return EnsurePropertiesExists (control).ApplicationEnabled;
		}
        /// <summary>
        /// Sets the initial "Enabled" for the extended controls.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="value">If set to <c>true</c>, the control with the required right will be enabled.</param>
		public void SetApplicationEnabled (Component control, bool value)
        {
            // Unlike the other accessors, this does not create an entry. Without one, the access
            // state counts as true and the value is not stored.
            AdditionalProperties prop = (AdditionalProperties)properties[control];
			bool accessState = true;
			if (prop != null)
			{
                prop.ApplicationEnabled = value;
                accessState = prop.AccessEnabled;
            }
			if (accessState && value)
                EnableControl(control);
            else
                DisableControl(control);
		}
        #endregion
        #region ISupportInitialize Membres
        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public void BeginInit()
		{
            //Do nothing.
		}
        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public void EndInit()
		{
            // At design time no state is captured and no listener is attached, so controls keep
            // their designed state.
            if(DesignMode)
                return;//DesignTime
			bool first = true;
			// The loop only writes to entries that already exist, so the Hashtable is not modified
			// while its keys are enumerated.
			foreach (Component comp in properties.Keys)
			{
				AdditionalProperties prop = properties[comp] as AdditionalProperties;
				// The application's own state is captured before any access-based disabling. A
				// control that starts disabled therefore stays disabled even when the right is
				// later granted.
				prop.ApplicationEnabled = GetPropertyValue(comp);
                // Only disables here. With no site or no authorization service, HasRight returns
                // true and nothing changes.
                if (!DesignMode && !HasRight(prop.AccessRight))
					// Control is disabled.
                    this.SetAccessEnabled(comp, false);
                // GetSite walks up from the Control stored here to find a site.
                if (first && comp is Control)
                    this.comp = comp;
            }
            // The service may not be reachable yet. The Idle handler retries until the
            // subscription succeeds, then detaches itself and reapplies rights to every control.
            this.AddAccessChangeListener();
            Application.Idle += new EventHandler(Application_Idle);
		}

        void Application_Idle(object sender, EventArgs e)
        {
            if (this.AddAccessChangeListener())
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in EndInit.
                Application.Idle -= new EventHandler(Application_Idle);
                // Reconfigure the controls.
                this.UpdateControls();
            }
        }

        private ISite GetSite ()
        {
            if (comp != null)
            {
                // Climbs parents until an IControlBarControl or the top-level control is reached,
                // and reassigns comp, so later lookups start from there.
                if (comp is Control)
                    while ((!(comp is IControlBarControl))&& ((Control)comp).Parent != null)
                        comp = ((Control)comp).Parent;
                site = comp.Site;
                return site;
            }
            return null;
        }
        /// <summary>
        /// Hases the right.
        /// </summary>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        protected bool HasRight(string right)
        {
            // No site, no service or design mode means every right is granted, so controls stay
            // enabled without an authorization service.
            if (DesignMode || Site == null || Site.GetService (typeof (IAuthorizationService)) == null)
                return true;
            IAuthorizationService auth = (IAuthorizationService)Site.GetService (typeof (IAuthorizationService));
            if (auth == null)
                return true;
            return auth.HasRight (right, null);
        }

        /// <summary>
        /// Adds the access change listener.
        /// </summary>
        /// <returns></returns>
        private bool AddAccessChangeListener()
        {
			// Returns true when already subscribed, so the Idle handler can detach itself on its
			// next run.
			if (this.isListener)
				return true;
            if (DesignMode || Site == null || Site.GetService (typeof (IAuthorizationService)) == null)
                return false;
            authService = (IAuthorizationService) Site.GetService (typeof (IAuthorizationService));
            if (authService != null)
            {
                authService.RightsChanged += new EventHandler<EventArgs>(auth_CurrentRightsChanged);
                this.isListener = true;
                return true;
            }
            return false;
        }

        #endregion // ISupportInitialize Membres

        #region Control Access

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        /// <exception cref="T:ArgumentException">
        /// GetPropertyValue invoked for unsupported component type!
        /// </exception>
        protected static bool GetPropertyValue(Component control)
		{
			// Order matters because the first matching branch wins: ListBox and DataGrid are
			// Controls, so they are tested before the Control branch. For a list box "enabled"
			// means selectable; for grids and text boxes it means editable.
			if (control is ListBox)
				return ((ListBox)control).SelectionMode != SelectionMode.None;
			else if (control is DataGrid)
				return !((DataGrid)control).ReadOnly;
			else if (control is IProtectedComponent)
				return ((IProtectedComponent)control).Enabled;
			else if (control is TextBoxBase)
				return !((TextBoxBase)control).ReadOnly;
			else if (control is MenuItem)
				return ((MenuItem)control).Enabled;
			else if (control is Control)
				return ((Control)control).Enabled;
			else if (control is ToolBarButton)
				return ((ToolBarButton)control).Enabled;
			else if (control is UpDownBase)
				return ((UpDownBase)control).Enabled;
			// Reached only by a component type that none of the branches above cover.
			throw new ArgumentException("GetPropertyValue invoked for unsupported component type!");
		}

        /// <summary>
        /// Disables the control.
        /// </summary>
        /// <param name="control">The control.</param>
        protected void DisableControl(System.ComponentModel.Component control)
        {
            // Grids and text boxes are made read-only rather than disabled. A ListBox gets
            // SelectionMode None after its current mode is saved.
            if (control is IProtectedComponent)
                ((IProtectedComponent)control).Enabled = false;
            else if (control is ListBox)
            {
                // Saved on each disable of a selectable list box so EnableControl can restore the last mode.
                if (((ListBox)control).SelectionMode != SelectionMode.None)
                    this.EnsurePropertiesExists (control).OriginalValue = ((ListBox)control).SelectionMode;
                ((ListBox)control).SelectionMode = SelectionMode.None;
            }
            else if (control is DataGrid)
                ((DataGrid)control).ReadOnly = true;
            else if (control is TextBoxBase)
				((TextBoxBase)control).ReadOnly = true;
			else if  (control is MenuItem)
                ((MenuItem)control).Enabled = false;
            else if (control is Control)
                ((Control)control).Enabled = false;
            else if (control is ToolBarButton)
                ((ToolBarButton)control).Enabled = false;
            else if (control is UpDownBase)
                ((UpDownBase)control).Enabled = false;
        }

        /// <summary>
        /// Enables the control.
        /// </summary>
        /// <param name="control">The control.</param>
        protected void EnableControl(System.ComponentModel.Component control)
        {
			AdditionalProperties prop = EnsurePropertiesExists (control);
			if (control is IProtectedComponent)
                ((IProtectedComponent)control).Enabled = true;
            else if (control is ListBox)
            {
                if (prop.OriginalValue != null)
                    ((ListBox)control).SelectionMode = (SelectionMode)prop.OriginalValue;
            }
            else if (control is DataGrid)
                ((DataGrid)control).ReadOnly = false;
            else if (control is TextBoxBase)
                ((TextBoxBase)control).ReadOnly = false;
            else if (control is MenuItem)
                ((MenuItem)control).Enabled = true;
            else if (control is Control)
                ((Control)control).Enabled = true;
            else if (control is ToolBarButton)
                ((ToolBarButton)control).Enabled = true;
            else if (control is UpDownBase)
                ((UpDownBase)control).Enabled = true;
        }
        /// <summary>
        /// Updates the controls.
        /// </summary>
        protected void UpdateControls()
		{
			// UpdateControl only rewrites entries that already exist, so the key collection is not
			// modified during this loop.
			foreach (Component comp in properties.Keys)
			{
				this.UpdateControl (comp);
			}
		}

			/// <summary>
			/// Updates the control.
			/// </summary>
			/// <param name="control">The control.</param>
			/// <param name="hasRight">if set to <c>true</c> [has right].</param>
			protected void UpdateControl (Component control, bool hasRight)
			{
                // The right becomes the access flag, and the application flag still gates the
                // result, so having the right never enables a control the application disabled.
                SetAccessEnabled(control, hasRight);
		}
        /// <summary>
        /// Updates the control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="prop">The prop.</param>
        protected void UpdateControl(Component control, AdditionalProperties prop)
        {
			if (prop == null)
				throw new ArgumentNullException ("prop");
            this.UpdateControl(control, this.HasRight(prop.AccessRight));
        }
        /// <summary>
        /// Updates the control.
        /// </summary>
        /// <param name="control">The control.</param>
        protected void UpdateControl(Component control)
        {
            AdditionalProperties prop = EnsurePropertiesExists(control);
            this.UpdateControl(control, prop);
        }
        /// <summary>
        /// Re-evaluates every registered component, which can enable as well as disable.
        /// </summary>
        private void auth_CurrentRightsChanged(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        #endregion // Control Access
        #region AdditionalProperties
        /// <summary>
        /// Helper class for additional properties.
        /// </summary>
        protected class AdditionalProperties
        {
            /// <summary>
            /// Gets or sets the access right.
            /// </summary>
            /// <value>The access right.</value>
            public string AccessRight { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the Controls are enabled initially.
            /// </summary>
            /// <value><c>true</c> if [application enabled]; otherwise, <c>false</c>.</value>
            public bool ApplicationEnabled
            { 
				get { return applicationEnabled; }
                set { applicationEnabled = value; }
            }
            /// <summary>
            /// Defaults to true, so a new entry means enabled until told otherwise.
            /// </summary>
            private bool applicationEnabled = true;
            /// <summary>
            /// Gets or sets a value indicating whether the Controls are enabled by the <c>AuthorizationService</c>.
            /// </summary>
            /// <value><c>true</c> if the control is enabled; otherwise, <c>false</c>.</value>
            public bool AccessEnabled
            { 
				get { return accessEnabled; }
				set { accessEnabled = value; }
            }
			/// <summary>
			/// Value for the Control when unextended (e.g. SelectionMode).
			/// </summary>
			public object OriginalValue { get; set; }
            private bool accessEnabled = true;
        }
        #endregion
    }
}
