/*
 * Shows a dialog with one tab per info page listed in the framework configuration. The tabs are
 * ordered by InfoPageConfigurationComparer and titled through the common resource service when one
 * is available. Each tab is created empty, with the page's type name stored in Tag. The page
 * control is created by reflection only when its tab is first shown, and Tag is then cleared so
 * the page is never built twice. Each page gets an InfoPageSite that passes service requests on to
 * the framework's site, which is how pages reach services such as the limits data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using static Syritia.Internal.StandardUI.Tracing;
using Syritia.UIFramework.Implementation;
using Syritia.Components;

namespace Syritia.StandardUI
{
    /// <summary>
    /// Shows the configured info pages in a tab control.
    /// </summary>
    [Obfuscation(ApplyToMembers=false, Exclude=true)]
    public class InfoForm : Form
    {
        /// <summary>
        /// Site given to each info page control. It exposes the form's container and answers
        /// service requests by passing them to the framework's site.
        /// </summary>
        private sealed class InfoPageSite : ISite
        {
            private string name;
            private IContainer infoPageContainer;
            private Framework framework;
        
            public InfoPageSite(IContainer infoPageContainer, Framework framework)
            {
                this.infoPageContainer = infoPageContainer;
                this.framework = framework;
            }

            /// <summary>Always returns null.</summary>
            public IComponent Component { get { return null; } }

            public IContainer Container { get { return infoPageContainer; } }
            
            /// <summary>Always returns false.</summary>
            public bool DesignMode { get { return false; } }
            
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public object GetService(Type serviceType)
            {
                if (serviceType == null)
                {
                    throw new ArgumentNullException("serviceType");
                }

                // A null serviceType is rejected above. Every other request goes to
                // framework.Site, so a page sees the same services as the framework itself.
                return framework.Site.GetService(serviceType);
            }
        }

        private StandardUIFramework framework;
        /// <summary>
        /// Next tabindex for the next info page.
        /// </summary>
        private int nextTabIndex;

        private System.ComponentModel.IContainer components;
        private TabControl infoTabControl;
        private Button okButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoForm"/> class.
        /// </summary>
        public InfoForm(StandardUIFramework framework)
        {
            // The framework must be stored before AddInfoPages runs, because AddInfoPages reads
            // its configuration service and its site.
            this.framework = framework;

            InitializeComponent();

            // Tabs are created here without content; the page controls are built later, on first
            // selection.
            AddInfoPages();

            // Attached only after the tabs exist. Any later selection of a tab whose Tag still
            // holds a type name builds that tab's page.
            infoTabControl.Selecting += new TabControlCancelEventHandler(infoTabControl_Selecting);

            // The first tab is already selected when the form opens, so Selecting never fires for
            // it and its page is built here instead. With no configured pages, the form shows an
            // empty tab control.
            if (infoTabControl.TabCount > 0)
            {
                InitializeTabPage(infoTabControl.TabPages[0]);
            }

            StartPosition = FormStartPosition.CenterParent;
        }

        private void AddInfoPages()
        {
            ICommonResourceService2 commonResourceService = framework.Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;

            // A null result from this configuration key leaves the form without any tabs.
            InfoPageConfiguration[] infoPageConfigurations = (InfoPageConfiguration[])framework.ConfigurationService.ReadConfiguration(
                "Syritia.StandardUI.InfoPages");
            if (infoPageConfigurations != null)
            {
                // Sorting happens before the tabs are created, so both the visible tab order and
                // the TabIndex values follow the comparer.
                Array.Sort<InfoPageConfiguration>(infoPageConfigurations, new InfoPageConfigurationComparer());
                foreach (InfoPageConfiguration infoPageConfiguration in infoPageConfigurations)
                {
                    CreateInfoPage(infoPageConfiguration, commonResourceService);
                }
            }
        }

        private void CreateInfoPage(InfoPageConfiguration infoPageConfiguration, ICommonResourceService2 commonResourceService)
        {
            TabPage tabPage = new TabPage();
            // With a resource service, the configured display name is used as a resource key for
            // the current UI culture. Without one, the name is shown as it is.
            if (commonResourceService != null)
            {
                tabPage.Text = commonResourceService.GetString(infoPageConfiguration.DisplayName, CultureInfo.CurrentUICulture);
            }
            else
            {
                tabPage.Text = infoPageConfiguration.DisplayName;
            }
            // The post-increment gives the tabs TabIndex 0, 1, 2 and so on, in sorted order.
            tabPage.TabIndex = nextTabIndex++;
            // The class name is kept in Tag until the tab is first shown; InitializeTabPage reads
            // it and then clears it.
            tabPage.Tag = infoPageConfiguration.ClassName;
            infoTabControl.Controls.Add(tabPage);
        }

        private void InitializeTabPage(TabPage tabPage)
        {
            // Changing the type of the Tag property from string to null forces the framework only to load 
            // the info page once. Because when selecting an already loaded tab page the control isn't 
            // automatically create again but is required.
            string className = (string)tabPage.Tag;
            tabPage.Tag = null;

            // Type.GetType returns null for a name it cannot resolve. In that case only a trace
            // error is written, and the tab stays empty.
            Type infoPageType = Type.GetType(className);
            if (infoPageType != null)
            {
                // The type needs a public parameterless constructor and must derive from Control,
                // or this line throws.
                Control control = (Control)Activator.CreateInstance(infoPageType);
                control.Dock = DockStyle.Fill;
            
                InfoPageSite site = new InfoPageSite(Container, framework);
                // The site is assigned before the control is added to the tab page, so it is
                // already in place when the control loads and asks for services.
                control.Site = site;
            
                tabPage.Controls.Add(control);
            }
            else
            {
                SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, string.Format(@"Error during creation of info page ""{0}"": Type not found ""{1}""", tabPage.Text, className));
            }
        }

        private void infoTabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // A null Tag marks a tab that has already been handled, so revisiting a tab never
            // creates a second control.
            if (e.TabPage.Tag != null)
            {
                InitializeTabPage(e.TabPage);
            }
        }

        /// <summary>
        /// The OK button is both AcceptButton and CancelButton, so Enter and Escape close the
        /// dialog as well.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up the resources used from this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child controls, including the tab pages and their hosted pages, are disposed through
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InfoForm));
            this.infoTabControl = new TabControl();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // infoTabControl
            // 
            resources.ApplyResources(this.infoTabControl, "infoTabControl");
            this.infoTabControl.Name = "infoTabControl";
            this.infoTabControl.SelectedIndex = 0;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.Cancel;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // InfoForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.infoTabControl);
            this.Name = "InfoForm";
            this.ResumeLayout(false);
        }
    }
}

namespace Syritia.StandardUI
{
    /// <summary>
    /// Compares two InfoPageConfiguration instances.
    /// </summary>
    /// <remarks>
    /// x == null or y == null => throw ArgumentNullException
    /// 
    /// x.MergeOrder less or equal zero and y.MergeOrder less or equal zero => compare according to display name first and class name second
    /// x.MergeOrder less or equal zero and y.MergeOrder bigger  zero       => y bigger
    /// x.MergeOrder bigger  zero       and y.MergeOrder less or equal zero => x bigger
    /// x.MergeOrder bigger  zero       and y.MergeOrder bigger  zero       => x.MergeOrder – y.MergeOrder -> if result is zero then compare according to display name first and class name second
    /// 
    /// "bigger" = higher display position = "smaller" in "terms of less than"
    /// </remarks>
    internal class InfoPageConfigurationComparer : IComparer<InfoPageConfiguration>
    {
        /// <summary>
        /// The comparison is culture-sensitive and case-sensitive. It uses the culture that is
        /// current when the comparer is created.
        /// </summary>
        private readonly StringComparer stringComparer = 
            StringComparer.Create(CultureInfo.CurrentCulture, false);

        /// <summary>
        /// Pages with a positive MergeOrder come first, in ascending order, followed by all pages
        /// with zero or negative MergeOrder. Example: MergeOrder values 5, 2 and 0 sort as 2, 5, 0.
        /// </summary>
        public int Compare(InfoPageConfiguration x, InfoPageConfiguration y)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }
            if (y == null)
            {
                throw new ArgumentNullException("y");
            }

            if (x.MergeOrder <= 0)
            {
                if (y.MergeOrder <= 0)
                {
                    return CompareByDisplayNameAndClassName(x, y);
                }

                return 1;
            }
            else
            {
                if (y.MergeOrder <= 0)
                {
                    return -1;
                }

                // Equal positive MergeOrder values are ordered by name, so two pages that both
                // have MergeOrder 1 appear alphabetically.
                if (x.MergeOrder == y.MergeOrder)
                {
                    return CompareByDisplayNameAndClassName(x, y); ;
                }

                // Both values are positive and different, so the sign of the difference decides
                // the order. For example, 2 - 5 = -3 puts MergeOrder 2 first.
                return x.MergeOrder - y.MergeOrder;
            }
        }

        /// <summary>
        /// Pages with a null or empty display name go after named ones. Identical display names, or
        /// two empty ones, are decided by class name.
        /// </summary>
        private int CompareByDisplayNameAndClassName(InfoPageConfiguration x, InfoPageConfiguration y)
        {
            if (string.IsNullOrEmpty(x.DisplayName))
            {
                if (string.IsNullOrEmpty(y.DisplayName))
                {
                    return CompareByClassName(x, y);
                }

                return 1;
            }
            else
            {
                if (string.IsNullOrEmpty(y.DisplayName))
                {
                    return -1;
                }

                // Ordinal equality is checked first, so only display names that differ reach the
                // culture comparer.
                if (x.DisplayName == y.DisplayName)
                {
                    return CompareByClassName(x, y);
                }

                return stringComparer.Compare(x.DisplayName, y.DisplayName);
            }
        }

        /// <summary>
        /// Same scheme for class names: null or empty names go last, and two empty names compare as
        /// equal. Array.Sort is not stable, so such pages may appear in either order.
        /// </summary>
        private int CompareByClassName(InfoPageConfiguration x, InfoPageConfiguration y)
        {
            if (string.IsNullOrEmpty(x.ClassName))
            {
                if (string.IsNullOrEmpty(y.ClassName))
                {
                    return 0;
                }

                return 1;
            }
            else
            {
                if (string.IsNullOrEmpty(y.ClassName))
                {
                    return -1;
                }

                return stringComparer.Compare(x.ClassName, y.ClassName);
            }
        }
    }
}
