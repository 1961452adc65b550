/*
 * Runs the options dialog: the tree of categories and pages is built from the
 * "Syritia.UIFramework.OptionsPages" configuration section, and each page control is created by
 * type name the first time its node is selected. Created pages get an OptionsPageSite that
 * forwards service requests to the framework's site, are cached by class name, and are shown one
 * at a time in a panel. Closing through OK validates every created page, applies them all if none
 * fails, and records the selected tree path so a later dialog can reopen at the same page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Syritia.Components;
using static Syritia.Internal.StandardUI.Tracing;
using Syritia.Properties;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
  /// <summary>
  /// This is the options dialog for SYRITIA.
  /// </summary>  
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class OptionsForm : System.Windows.Forms.Form
  {
    #region Nested type: NodeImage

    /// <summary>
    /// Values are indices into optionsTreeImageList and match the order in which the constructor
    /// adds the four icons.
    /// </summary>
    private enum NodeImage
    {
      ClosedCategory = 0,
      OpenCategory = 1,
      Page = 2,
      SelectedPage = 3
    }

    #endregion

    #region Nested type: OptionsPageSite

    /// <summary>
    /// Gives each page a site whose GetService delegates to framework.Site; it has no component, is
    /// never in design mode, and its name is fixed at the page's class name.
    /// </summary>
    private class OptionsPageSite : ISite
    {
      #region constructors

      public OptionsPageSite(string name, Container optionsPageContainer, Framework framework)
      {
        this.name = name;
        this.optionsPageContainer = optionsPageContainer;
        this.framework = framework;
      }

      #endregion

      #region Fields

      private readonly string name;
      private readonly Container optionsPageContainer;
      private readonly Framework framework;

      #endregion

      #region Implementation of IServiceProvider

      public object GetService(Type serviceType)
      {
        if (serviceType == null)
        {
          throw new ArgumentNullException("serviceType");
        }

        // Each service request is traced together with the class name of the page that asked.
        SyritiaStandardUI.TraceInformation("GetService({0}) requested from {1}", serviceType.FullName, this.name);

        return this.framework.Site.GetService(serviceType);
      }

      #endregion

      #region Implementation of ISite

      public IComponent Component
      {
        get { return null; }
      }

      public IContainer Container
      {
        get { return optionsPageContainer; }
      }

      public bool DesignMode
      {
        get { return false; }
      }

      public string Name
      {
        get { return this.name; }
        set { throw new NotSupportedException("The name of a options page cannot be changed."); }
      }

      #endregion
    }

    #endregion

    #region Nested type: PageTreeNode

    /// <summary>
    /// Marks leaf page nodes; category nodes are plain TreeNode instances, and the code tells the
    /// two apart by type throughout.
    /// </summary>
    private class PageTreeNode : TreeNode
    {
      #region Implementation

      private readonly string className;

      #endregion

      #region Properties

      public string ClassName
      {
        get { return this.className; }
      }

      #endregion

      #region Construction and Destruction

      public PageTreeNode(string text, string className)
        : base(text, ((int)NodeImage.Page), (int)(NodeImage.Page))
      {
        this.className = className;
      }

      #endregion
    }

    #endregion

    #region Fields

    private System.Windows.Forms.TreeView optionsTree;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button helpButton;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel optionsPagePanel;
    private System.Windows.Forms.ImageList optionsTreeImageList;
    private System.ComponentModel.IContainer components;

    private Framework framework;
    /// <summary>
    /// Maps a page class name to its created Control; only pages that have been selected at least
    /// once are present.
    /// </summary>
    private Hashtable optionsPageMap;
    private Control currentOptionsPageControl;
    private Container optionsPageContainer;

    /// <summary>
    /// Path in TreeNode.FullPath form with backslash separators, e.g. "General\\Display", which
    /// findNode splits in the same way.
    /// </summary>
    private string selectedOptionsPage;
    /// <summary>
    /// Set only by the OK click; OnClosing clears it again when validation fails.
    /// </summary>
    private bool applyData;
    /// <summary>
    /// Reverse lookup from a page control to its node, used to select the page that fails
    /// validation.
    /// </summary>
    private Dictionary<Control, PageTreeNode> optionsPageToTreeNodeDictionary;

    #endregion

    #region Properties

    public string SelectedOptionsPage
    {
      get { return this.selectedOptionsPage; }
    }

    #endregion

    #region Construction and Destruction

    public OptionsForm(Framework framework, string selectedOptionsPage)
    {
      if (framework == null)
      {
        throw new ArgumentNullException("framework");
      }

      this.framework = framework;
      this.selectedOptionsPage = selectedOptionsPage;

      optionsPageMap = new Hashtable();
      optionsPageContainer = new Container();
      optionsPageToTreeNodeDictionary = new Dictionary<Control, PageTreeNode>();

      InitializeComponent();

      var commonResourceService = (ICommonResourceService2)framework.Site.GetService(typeof(ICommonResourceService2));

      // Icons are added in NodeImage order, so the enum values index them directly.
      if (commonResourceService != null)
      {
        optionsTreeImageList.Images.Add(commonResourceService.GetIcon("OptionsCategoryIcon"));
        optionsTreeImageList.Images.Add(commonResourceService.GetIcon("OptionsCurrentCategoryIcon"));
        optionsTreeImageList.Images.Add(commonResourceService.GetIcon("EmptyIcon"));
        optionsTreeImageList.Images.Add(commonResourceService.GetIcon("OptionsCurrentPageIcon"));
      }

      InitOptionsTree(commonResourceService);

      TreeNode selectedNode = null;
      // A requested path is looked up; otherwise the first category is opened and its first page
      // child chosen.
      if (!string.IsNullOrEmpty(selectedOptionsPage))
      {
        selectedNode = findNode(selectedOptionsPage, optionsTree.Nodes);
      }
      else
      {
        // select the first page by default
        if (optionsTree.Nodes.Count > 0)
        {
          TreeNode firstCategory = optionsTree.Nodes[0];
          firstCategory.Expand();
          firstCategory.ImageIndex = (int)NodeImage.OpenCategory;
          firstCategory.SelectedImageIndex = (int)NodeImage.OpenCategory;
          foreach (TreeNode child in firstCategory.Nodes)
          {
            if (child is PageTreeNode)
            {
              selectedNode = child;
              break;
            }
          }
        }
      }

      if (selectedNode != null)
      {
        // When findNode returns a category node, the cast gives null and nothing is shown here;
        // setting SelectedNode then raises BeforeSelect, which opens that category and shows its
        // first page.
        showOptionsPage(selectedNode as PageTreeNode);
        optionsTree.SelectedNode = selectedNode;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
        {
          this.components.Dispose();
        }

        if (this.optionsPageContainer != null)
        {
          // The container holds every created page control, so disposing it disposes those pages
          // too.
          this.optionsPageContainer.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Overriden FormMethods

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
      this.optionsTree = new System.Windows.Forms.TreeView();
      this.optionsTreeImageList = new System.Windows.Forms.ImageList(this.components);
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.helpButton = new System.Windows.Forms.Button();
      this.optionsPagePanel = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // optionsTree
      // 
      resources.ApplyResources(this.optionsTree, "optionsTree");
      this.optionsTree.ImageList = this.optionsTreeImageList;
      this.optionsTree.ItemHeight = 16;
      this.optionsTree.Name = "optionsTree";
      this.optionsTree.ShowLines = false;
      this.optionsTree.ShowPlusMinus = false;
      this.optionsTree.ShowRootLines = false;
      this.optionsTree.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.optionsTree_AfterCollapse);
      this.optionsTree.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.optionsTree_AfterExpand);
      this.optionsTree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.optionsTree_BeforeSelect);
      this.optionsTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.optionsTree_MouseUp);
      // 
      // optionsTreeImageList
      // 
      this.optionsTreeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      resources.ApplyResources(this.optionsTreeImageList, "optionsTreeImageList");
      this.optionsTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // helpButton
      // 
      resources.ApplyResources(this.helpButton, "helpButton");
      this.helpButton.Name = "helpButton";
      this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
      // 
      // optionsPagePanel
      // 
      resources.ApplyResources(this.optionsPagePanel, "optionsPagePanel");
      this.optionsPagePanel.Name = "optionsPagePanel";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.label1.Name = "label1";
      // 
      // OptionsForm
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.label1);
      this.Controls.Add(this.optionsPagePanel);
      this.Controls.Add(this.helpButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.optionsTree);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OptionsForm";
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);

    }

    #endregion

    private void InitOptionsTree(ICommonResourceService2 commonResourceService)
    {
      // Tree order follows the configuration order; e.g. entries (A,P1), (B,P2), (A,P3) give
      // category A with P1 and P3, then B with P2.
      OptionsPageConfiguration[] configurations = (OptionsPageConfiguration[])framework.ConfigurationService.ReadConfiguration("Syritia.UIFramework.OptionsPages");

      if (configurations != null)
      {
        foreach (OptionsPageConfiguration configuration in configurations)
        {
          string category = commonResourceService.GetString(configuration.CategoryName, CultureInfo.CurrentUICulture);
          string displayName = commonResourceService.GetString(configuration.DisplayName, CultureInfo.CurrentUICulture);

          TreeNode categoryNode = null;
          foreach (TreeNode optionsNode in optionsTree.Nodes)
          {
            // Categories are matched by their localized text among top-level nodes, so two
            // configuration names that translate to the same text share a node.
            if ((optionsNode is PageTreeNode) == false && optionsNode.Text == category)
            {
              categoryNode = optionsNode;
              break;
            }
          }

          if (categoryNode == null)
          {
            categoryNode = new TreeNode(category, (int)NodeImage.ClosedCategory, (int)NodeImage.ClosedCategory);
            optionsTree.Nodes.Add(categoryNode);
          }

          var pageNode = new PageTreeNode(displayName, configuration.ClassName);
          categoryNode.Nodes.Add(pageNode);
        }
      }
      else
      {
        // Without the section the tree stays empty and OK and Help are disabled, leaving only
        // Cancel.
        SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, "Missing 'Syritia.UIFramework.OptionsPages' section in configuration! Options dialog will be empty!");
        helpButton.Enabled = false;
        okButton.Enabled = false;
      }
    }

    /// <summary>
    /// Shows the options page for a page node.
    /// </summary>
    /// <param name="node">The options page tree node to show.</param>
    private void showOptionsPage(PageTreeNode node)
    {
      if (node == null)
      {
        return;
      }

      // Reselecting the current node does nothing, which stops the repeat call from BeforeSelect
      // from redoing the work.
      if (node == optionsTree.SelectedNode)
      {
        return;
      }

      // A page is created once per class name; an empty class name skips creation, so the node
      // gets its icon but no page is shown.
      if ((optionsPageMap.ContainsKey(node.ClassName) == false) && string.IsNullOrEmpty(node.ClassName) == false)
      {
        try
        {
          // Type.GetType gives null for a name it cannot resolve, which takes the trace branch
          // below.
          Type optionsPageType = Type.GetType(node.ClassName);
          if (optionsPageType != null)
          {
            var optionsPageControl = (Control)Activator.CreateInstance(optionsPageType);
            // Container.Add gives the control the container's own site; assigning the
            // OptionsPageSite afterwards replaces it while the container still tracks the control
            // for disposal.
            optionsPageContainer.Add(optionsPageControl);

            var optionsPageSite = new OptionsPageSite(node.ClassName, optionsPageContainer, framework);
            optionsPageControl.Site = optionsPageSite;

            optionsPageMap[node.ClassName] = optionsPageControl;
            optionsPagePanel.Controls.Add(optionsPageControl);
            optionsPageToTreeNodeDictionary[optionsPageControl] = node;

            var optionsPage = optionsPageControl as ISyritiaOptionsPage;
            if (optionsPage != null)
            {
              // Initialize runs after the site is set, so the page can already ask for services.
              optionsPage.Initialize();
            }
          }
          else
          {
            SyritiaStandardUI.TraceEvent(TraceEventType.Error, 0, string.Format("Error during creation of property page \"{0}\": Type not found", node.ClassName));
          }
        }
        catch (ArgumentNullException argumentNullException)
        {
          // Each listed exception is reported with the same formatted message; if it is thrown
          // before the map entry is written, the class name stays unmapped and a later selection
          // tries creation again.
          framework.ComponentFramework.ReportUnexpectedException(argumentNullException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (ArgumentException argumentException)
        {
          framework.ComponentFramework.ReportUnexpectedException(argumentException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (NotSupportedException notSupportedException)
        {
          framework.ComponentFramework.ReportUnexpectedException(notSupportedException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (TargetInvocationException targetInvocationException)
        {
          framework.ComponentFramework.ReportUnexpectedException(targetInvocationException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (MethodAccessException methodAccessException)
        {
          framework.ComponentFramework.ReportUnexpectedException(methodAccessException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (MemberAccessException memberAccessException)
        {
          framework.ComponentFramework.ReportUnexpectedException(memberAccessException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (InvalidComObjectException invalidComObjectException)
        {
          framework.ComponentFramework.ReportUnexpectedException(invalidComObjectException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (COMException comException)
        {
          framework.ComponentFramework.ReportUnexpectedException(comException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
        catch (TypeLoadException typeLoadException)
        {
          framework.ComponentFramework.ReportUnexpectedException(typeLoadException, string.Format(Resources.ErrorCreatingPropertyPage, node.ClassName));
        }
      }

      // update tree view icons
      foreach (TreeNode siblingNode in node.Parent.Nodes)
      {
        if (siblingNode is PageTreeNode)
        {
          siblingNode.ImageIndex = (int)(NodeImage.Page);
          siblingNode.SelectedImageIndex = (int)(NodeImage.Page);
        }
      }
      node.ImageIndex = (int)(NodeImage.SelectedPage);
      node.SelectedImageIndex = (int)(NodeImage.SelectedPage);

      // Hashtable yields null for a missing key, so a page that failed to load leaves the previous
      // page visible.
      Control optionsPageControl2 = (Control)optionsPageMap[node.ClassName];
      if (optionsPageControl2 != null)
      {
        switchOptionsPage(optionsPageControl2);
      }
    }

    /// <summary>
    /// Shows the options page <paramref name="optionsPageControl"/>, if it is not already shown.
    /// </summary>
    /// <param name="optionsPageControl"></param>
    private void switchOptionsPage(Control optionsPageControl)
    {
      if (optionsPageControl != currentOptionsPageControl)
      {
        // The new page is shown before the old one is hidden, and Help follows the new page's
        // CanHelp answer, or is disabled for a control that is not an ISyritiaOptionsPage.
        optionsPageControl.Show();
        if (currentOptionsPageControl != null)
        {
          currentOptionsPageControl.Hide();
        }
        currentOptionsPageControl = optionsPageControl;

        var optionsPage = currentOptionsPageControl as ISyritiaOptionsPage;
        if (optionsPage != null)
        {
          helpButton.Enabled = optionsPage.CanHelp();
        }
        else
        {
          helpButton.Enabled = false;
        }
      }
    }

    /// <summary>
    /// Finds the tree node that has <paramref name="path"/> displayed.
    /// </summary>
    /// <param name="path">The name of the node.</param>
    /// <param name="nodes">The collection of nodes to search.</param>
    /// <returns></returns>
    private TreeNode findNode(string path, TreeNodeCollection nodes)
    {
      string text;

      // E.g. "General\\Display" searches for "General" at this level, then recurses for "Display"
      // in its children; any segment without a match gives null.
      int i = path.IndexOf('\\');
      if (i >= 0)
      {
        text = path.Substring(0, i);
        path = path.Substring(i + 1);
      }
      else
      {
        text = path;
        path = string.Empty;
      }

      foreach (TreeNode node in nodes)
      {
        // Only the first node with matching text at each level is followed.
        if (node.Text == text)
        {
          if (string.IsNullOrEmpty(path))
          {
            return node;
          }
          if (node.Nodes != null)
          {
            return findNode(path, node.Nodes);
          }
          return null;
        }
      }
      return null;
    }

    /// <summary>
    /// Raises the Closing event. Deriving classes should override this if you have to handle data changes, for example.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnClosing(CancelEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      // applyData is set only by the OK button, so Cancel and closing the window skip validation
      // and apply. Mono closes the dialog on the OK button's DialogResult before its Click
      // handler runs, so that result counts too.
      if (applyData || this.DialogResult == DialogResult.OK)
      {
        // validate all pages
        foreach (Control control in optionsPagePanel.Controls)
        {
          var optionsPage = control as ISyritiaOptionsPage;
          // Only pages created during this session are in the panel, so pages never opened are
          // neither validated nor applied.
          if ((optionsPage != null) && (optionsPage.Validate() == false))
          {
            // select and show error page
            optionsTree.CollapseAll();
            // Selecting the failing node raises BeforeSelect, which shows that page before
            // ShowError runs.
            optionsTree.SelectedNode = optionsPageToTreeNodeDictionary[control];
            optionsPage.ShowError();
            // Clearing the flag means a later close through the window or Cancel does not retry
            // the apply.
            this.applyData = false;
            e.Cancel = true;
            break;
          }
        }

        // validation was successful: apply all options pages
        if (e.Cancel == false)
        {
          foreach (object obj in optionsPagePanel.Controls)
          {
            var optionsPage = (obj as Control) as ISyritiaOptionsPage;
            if (optionsPage != null)
            {
              optionsPage.Apply();
            }
          }

          if (optionsTree.SelectedNode != null)
          {
            // Remembered so the caller can reopen the dialog at this page through
            // SelectedOptionsPage.
            this.selectedOptionsPage = optionsTree.SelectedNode.FullPath;
          }
        }
      }

      base.OnClosing(e);
    }

    private void optionsTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      TreeNode node = e.Node;

      if (node is PageTreeNode)
      {
        showOptionsPage((PageTreeNode)node);
      }
      else
      {
        // For a category, the other categories at the same level are collapsed, this one is
        // expanded, and its first page is shown; the selection itself is never cancelled.
        TreeNodeCollection nodes;
        if (node.Parent != null)
        {
          nodes = node.Parent.Nodes;
        }
        else
        {
          nodes = optionsTree.Nodes;
        }
        foreach (TreeNode siblingNode in nodes)
        {
          if ((siblingNode is PageTreeNode) == false)
          {
            siblingNode.Collapse();
            siblingNode.ImageIndex = (int)NodeImage.ClosedCategory;
            siblingNode.SelectedImageIndex = (int)NodeImage.ClosedCategory;
          }
        }

        node.Expand();
        node.ImageIndex = (int)NodeImage.OpenCategory;
        node.SelectedImageIndex = (int)NodeImage.OpenCategory;
        foreach (TreeNode child in node.Nodes)
        {
          if (child is PageTreeNode)
          {
            showOptionsPage(child as PageTreeNode);
            break;
          }
        }
      }
    }

    private void optionsTree_MouseUp(object sender, MouseEventArgs e)
    {
      // With plus/minus glyphs hidden, a click anywhere on a node toggles its expansion.
      TreeNode node = optionsTree.GetNodeAt(e.X, e.Y);
      if (node != null)
      {
        node.Toggle();
      }
    }

    private void optionsTree_AfterExpand(object sender, TreeViewEventArgs e)
    {
      // The expand and collapse handlers keep category icons in step with expansion, whether it
      // was triggered by a click or by code.
      e.Node.ImageIndex = (int)NodeImage.OpenCategory;
      e.Node.SelectedImageIndex = (int)NodeImage.OpenCategory;
    }

    private void optionsTree_AfterCollapse(object sender, TreeViewEventArgs e)
    {
      e.Node.ImageIndex = (int)NodeImage.ClosedCategory;
      e.Node.SelectedImageIndex = (int)NodeImage.ClosedCategory;
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      applyData = true;
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
      // Cancel records the current path without applying anything, so the next opening still
      // starts at this page.
      if (optionsTree.SelectedNode != null)
      {
        selectedOptionsPage = optionsTree.SelectedNode.FullPath;
      }
    }

    private void helpButton_Click(object sender, EventArgs e)
    {
      if (currentOptionsPageControl != null)
      {
        // Help is forwarded to the visible page; the button is enabled only when that page
        // reported CanHelp.
        var optionsPage = currentOptionsPageControl as ISyritiaOptionsPage;
        if (optionsPage != null)
        {
          optionsPage.Help();
        }
      }
    }

  }
}
