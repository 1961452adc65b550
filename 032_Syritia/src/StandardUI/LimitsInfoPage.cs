/*
 * Lists the limit name/value pairs supplied by an ILimitsService in a two-column details view,
 * filled once when the control loads. The service is taken from the control's Site, so the page
 * must be sited before it loads, as the info form arranges before adding a page to a tab.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Syritia.Components;

namespace Syritia.StandardUI
{
    public class LimitsInfoPage : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ListView limitsListView;
        private ColumnHeader limitNameColumnHeader;
        private ColumnHeader limitValueColumnHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="LimitsInfoPage"/> class.
        /// </summary>
        public LimitsInfoPage()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Filling the list in OnLoad rather than in the constructor means the Site has already
            // been assigned.
            FillLimitsList();
        }

        private void FillLimitsList()
        {
            // Fill in the limits data
            ILimitsService limitsService = (ILimitsService)this.Site.GetService(typeof(ILimitsService));
            // Without the service the list stays empty. The list view's ascending Sorting orders
            // the rows by limit name.
            if (limitsService != null)
            {
                foreach (KeyValuePair<string, string> pair in limitsService.Limits)
                {
                    ListViewItem newItem = new ListViewItem(pair.Key);
                    newItem.SubItems.Add(pair.Value);
                    limitsListView.Items.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Clean up the resources used from this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitsInfoPage));
            this.limitsListView = new ListView();
            this.limitNameColumnHeader = new ColumnHeader();
            this.limitValueColumnHeader = new ColumnHeader();
            this.SuspendLayout();
            // 
            // limitsListView
            // 
            this.limitsListView.Columns.AddRange(new ColumnHeader[] {
                this.limitNameColumnHeader,
                this.limitValueColumnHeader});
            resources.ApplyResources(this.limitsListView, "limitsListView");
            this.limitsListView.GridLines = true;
            this.limitsListView.Name = "limitsListView";
            this.limitsListView.Sorting = SortOrder.Ascending;
            this.limitsListView.UseCompatibleStateImageBehavior = false;
            this.limitsListView.View = View.Details;
            // 
            // limitNameColumnHeader
            // 
            resources.ApplyResources(this.limitNameColumnHeader, "limitNameColumnHeader");
            // 
            // limitValueColumnHeader
            // 
            resources.ApplyResources(this.limitValueColumnHeader, "limitValueColumnHeader");
            // 
            // LimitsInfoPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.limitsListView);
            this.Name = "LimitsInfoPage";
            this.ResumeLayout(false);
        }
    }
}
