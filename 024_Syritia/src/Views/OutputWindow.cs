/*
 * A user control that shows message logs, either as tabs built from configuration or as one page
 * filling the control when no tabs are configured. Setup waits until a non-null Site is assigned;
 * Init then loads severity icons, registers the control as the IMessageLogs2 service and reads the
 * tab configuration. Tab pages are stored in pageMap under their system names, and GetMessageLog,
 * ClearMessageLog and Show look up a category there, unless commonPage exists, in which case it
 * serves any category. Changes from other threads are marshalled to the UI thread through Invoke,
 * and GetAllCategories and GetMessages read back pageMap and the items of a page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Internal.Views;
using Syritia.UIFramework;

namespace Syritia.Views
{
	/// <summary>
	/// Implements a OutputWindow control with register tabs that can be configured by the user.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SyritiaComponentConfiguration("Syritia.OutputWindow.Tabs", typeof(OutputWindowTabConfiguration))]
	public class OutputWindow : System.Windows.Forms.UserControl, IMessageLogs2, IOutputWindowTest
	{
		#region Fields
		/// <summary>
		/// Stays null until Init runs, and the Site setter treats that null as the sign that Init
		/// has not run yet. Icons are added in the order empty, error, fatal, internal error, two
		/// warning levels, information, debug, so an icon's index is its position in that order.
		/// </summary>
		private System.Windows.Forms.ImageList severityImageList;
		/// <summary>
		/// Set to null after being removed and disposed when the configuration defines no tabs;
		/// from then on only commonPage is shown.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl;
        /// <summary>
        /// Non-null only in single-page mode, where the log methods return or clear this page
        /// whatever category they are given.
        /// </summary>
        private OutputWindowPage commonPage;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// The mapping from the name field to the controls.
        /// </summary>
        private Hashtable pageMap = new Hashtable(10);
        #endregion

		#region Constructor and destructor
		public OutputWindow()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new System.Windows.Forms.TabControl();
			this.SuspendLayout();

            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(448, 144);
			this.tabControl.TabIndex = 0;

			this.Controls.Add(this.tabControl);

			this.Name = "OutputWindow";
			this.Size = new System.Drawing.Size(448, 144);
			this.ResumeLayout(false);
		}

		#endregion

		#region Private members
        private void Init()
        {
            // May be null; then no icons are loaded and the configured tab names are shown without
            // localization.
            ICommonResourceService2 resourceService = (ICommonResourceService2)GetService(typeof(ICommonResourceService2));

            //get images from resources
            this.severityImageList = new ImageList();
            if (resourceService != null)
            {
                // If ArgumentNullException is thrown partway, the icons already added stay and the
                // rest are skipped, so the list is shorter.
                try
                {
                    this.severityImageList.Images.Add(resourceService.GetIcon("EmptyIcon", CultureInfo.CurrentUICulture));
                    this.severityImageList.Images.Add(resourceService.GetIcon("ErrorIcon", CultureInfo.CurrentUICulture));
                    this.severityImageList.Images.Add(resourceService.GetIcon("FatalErrorIcon", CultureInfo.CurrentUICulture));
                    this.severityImageList.Images.Add(resourceService.GetIcon("InternalErrorIcon", CultureInfo.CurrentUICulture));
                    this.severityImageList.Images.Add(resourceService.GetIcon("Warning1Icon", CultureInfo.CurrentUICulture));
                    this.severityImageList.Images.Add(resourceService.GetIcon("Warning2Icon", CultureInfo.CurrentUICulture));
                    this.severityImageList.Images.Add(resourceService.GetIcon("InformationIcon", CultureInfo.CurrentUICulture));
                    this.severityImageList.Images.Add(resourceService.GetIcon("DebugIcon", CultureInfo.CurrentUICulture));
                }
                catch (ArgumentNullException)
                {
                    Syritia.Internal.Views.Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "OutputWindow Icon not found.");
                }
            }

            this.tabControl.Appearance = TabAppearance.FlatButtons;

            // register this in service container
            IServiceContainer services = (IServiceContainer)GetService(typeof(IServiceContainer));
            try
            {
                // Registers with promotion to parent containers. If this throws, for example
                // because a second instance already registered, the error is traced and Init
                // carries on building pages.
                services.AddService(typeof(IMessageLogs2), this, true);
            }
            catch (Exception)
            {
                Syritia.Internal.Views.Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "The component \"Syritia.Views.OutputWindow\" seems to be configured more than once!");
            }

            #region Create from Configfile

            // create pages from the configuration file
            ISyritiaConfigurationService configService = (ISyritiaConfigurationService)GetService(typeof(ISyritiaConfigurationService));
            OutputWindowTabConfiguration[] config =
				(OutputWindowTabConfiguration[])configService.ReadConfiguration("Syritia.OutputWindow.Tabs");

            // A null or empty tab list switches to single-page mode.
            if ((config == null) || (config.Length == 0))
            {
                this.SuspendLayout();

                this.Controls.Remove(tabControl);
				tabControl.Dispose();
				tabControl = null;

                // The single page gets an empty context menu system name.
                this.commonPage = new OutputWindowPage(this.Site, this.severityImageList, string.Empty);
				this.commonPage.Dock = DockStyle.Fill;

				this.Controls.Add(commonPage);
				this.PerformLayout();
				this.ResumeLayout(true);
			}
			else
			{
                foreach (OutputWindowTabConfiguration tabConfig in config)
				{
					// Tab captions are localized using tabConfig.Name as the resource key, while
					// the SystemName becomes the pageMap key used by categories.
					CreatePage(
						resourceService != null ? resourceService.GetString(tabConfig.Name, System.Globalization.CultureInfo.CurrentUICulture) : tabConfig.Name, 
						tabConfig.SystemName, 
						tabConfig.ContextMenuSystemName);
				}

            }

            #endregion
        }

        /// <summary>
        /// Create a output window page.
        /// </summary>
        /// <param name="name">The display name.</param>
        /// <param name="systemName">The system name can be used to send one message to
        /// a specified page.</param>
        /// <param name="contextMenuSystemName">The system name of the context menu for right click</param>
        private void CreatePage(string name, string systemName, string contextMenuSystemName)
        {
            TabPage tabPage = new TabPage(name);
            // Every page shares the one severity image list, so icon indexes mean the same thing
            // on all tabs.
            OutputWindowPage outputWindowPage = new OutputWindowPage(this.Site, this.severityImageList, contextMenuSystemName);
            tabPage.Controls.Add(outputWindowPage);
            this.tabControl.Controls.Add(tabPage);
            this.pageMap[systemName] = outputWindowPage;
        }
        #endregion

        #region IMessageLogs2 Members

        IMessageLog2 IMessageLogs2.GetMessageLog(string category)
        {
            return GetMessageLog(category);
        }

        void IMessageLogs2.ClearMessageLog(string category)
        {
            ClearMessageLog(category);
        }

        /// <summary>
        /// Finds each control bar frame that hosts this control and activates it through Invoke, so
        /// activation runs on the UI thread and the call blocks until it is done.
        /// </summary>
        void IMessageLogs2.Show()
        {
            foreach (IControlBarFrame2 controlBarFrame in ((IUIFramework2)GetService(typeof(IUIFramework2))).ControlBarFrameDictionary.Values)
            {
                if (controlBarFrame.Control == this)
                {
                    this.Invoke(new MethodInvoker(controlBarFrame.Activate));
                }
            }
        }


        /// <summary>
        /// Activates the hosting frame first; in single-page mode that is all this method does.
        /// </summary>
        void IMessageLogs2.Show(string category)
        {
            ((IMessageLogs2)this).Show();

            if (commonPage == null)
            {
                OutputWindowPage outputPage = pageMap[category] as OutputWindowPage;

                if (outputPage == null)
                {
                    Syritia.Internal.Views.Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "The output window category '{0}' is not defined in the XML configuration file.", category);
                }
                else
                {
                    // Selecting a tab from another thread goes through setControlProperty, so the
                    // setter runs on the tab control's thread.
                    if (tabControl.InvokeRequired)
                    {
                        setControlProperty(tabControl, "SelectedTab", outputPage.Parent as TabPage);
                    }
                    else
                    {
                        tabControl.SelectedTab = outputPage.Parent as TabPage;
                    }
                }
            }
        }
        #endregion

        #region Protected members 
        /// <summary>
        /// Get the message log object for a given category.
        /// </summary>
        /// <param name="category">The category name.</param>
        /// <returns>An object that implements the IMessageLog2 interface.</returns>
        protected IMessageLog2 GetMessageLog(string category)
        {
            // In single-page mode every category, known or not, gets the common page.
            if (commonPage != null)
            {
                return commonPage;
            }

            // The Hashtable indexer returns null for a missing key, so an unknown category is
            // traced and the caller receives null.
            IMessageLog2 messageLog = pageMap[category] as IMessageLog2;
            if (messageLog == null)
            {
                Syritia.Internal.Views.Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "The output window category '{0}' is not defined in the XML configuration file.", category);
            }

            return messageLog;
        }

        /// <summary>
        /// Clears the output window for a given category.
        /// </summary>
        /// <param name="category"></param>
        protected void ClearMessageLog(string category)
        {
            // Clears the single page and ignores the category.
            if (commonPage != null)
            {
                commonPage.Clear();
                return;
            }

            OutputWindowPage page = pageMap[category] as OutputWindowPage;
            if (page == null)
            {
                Syritia.Internal.Views.Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "The output window category '{0}' is not defined in the XML configuration file.", category);
            }
            else
            {
                page.Clear();
            }
        }
        #endregion

        #region Defines delegate for SetValue.
        #pragma warning disable 1591
        /// <summary>
        /// Matches the signature of PropertyInfo.SetValue(object, object, object[]), so that method
        /// can be bound and passed to Control.Invoke.
        /// </summary>
        private delegate void SetValueDelegate(object obj,
                        object value, object[] index);

        /// <summary>
        /// Looks up the property by name on the control's runtime type and sets it on the control's
        /// thread; the null index marks a non-indexed property. For example, (tabControl,
        /// "SelectedTab", page) performs tabControl.SelectedTab = page through Invoke.
        /// </summary>
        private static void setControlProperty(Control ctrl, string propertyName, object value)
        {
            SetValueDelegate method = new SetValueDelegate(
                ctrl.GetType().GetProperty(propertyName).SetValue);
            ctrl.Invoke(method, new object[]{ctrl, value, null});
        }
        #pragma warning restore 1591
        #endregion

        #region Overrides
        public override ISite Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				base.Site = value;
				// Init runs on the first assignment of a non-null Site, because GetService resolves
				// the resource, configuration and UI services through the site, and they are not
				// available before it is set.
				if (value != null && this.severityImageList == null)
				{
					this.Init();
				}
			}
		}
		#endregion

		#region IOutputWindowTest Members

		/// <summary>
		/// In single-page mode pageMap is empty, so the result is an empty array. The order follows
		/// Hashtable enumeration, not the configuration order.
		/// </summary>
		public string[] GetAllCategories()
		{
			string[] categories = new string[this.pageMap.Count];

			int i = 0;
			foreach (string key in this.pageMap.Keys)
			{
				categories[i] = key;
				i++;
			}

			return categories;
		}

		/// <summary>
		/// Reads pageMap only, so it returns null for an unknown category and for every category in
		/// single-page mode.
		/// </summary>
		public string[] GetMessages(string category)
		{
			OutputWindowPage page = this.pageMap[category] as OutputWindowPage;
			if (page != null)
			{
				string[] messages = new string[page.Items.Count];

				for(int i = 0; i < page.Items.Count; i++)
				{
					MessageItem item = page.Items[i] as MessageItem;
					// Takes the text of the second sub-item when the item has more than one,
					// otherwise the item's own text.
					if (item.SubItems.Count > 1)
					{
						messages[i] = item.SubItems[1].Text;
					}
					else
					{
						messages[i] = item.Text;
					}
				}
				return messages;
			}
			
			return null;
		}
		#endregion
    }
}
