/*
 * Shows the properties of one or more selected objects in a PropertyGrid, with an optional
 * category tree beside it, and swaps in custom property controls registered per object type or per
 * category. A selection arrives through SelectedObject or SelectedObjects, or from the
 * "Syritia.UIFramework.SelectedObject" context that Initialize subscribes to. Each object is
 * wrapped in a GlobalizedObjectWrapper. DisplayProperties then either picks a type control through
 * FindTypeControl or hands the wrappers to the grid, and finally rebuilds the tree with
 * UpdateCategoryTree. Selecting a tree node either shows the control registered for that category
 * or sets Category on every wrapper to filter the grid. The wrapper array, the showsGrid flag, the
 * root node and the three registration tables are shared by all of these paths, and Initialize
 * must run on a sited control because it dereferences the services it fetches without checking
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Project;
using Syritia.UIFramework;
using Syritia.Views.Design;

namespace Syritia.Views
{
	/// Property view control, that displays the properties of the selected object.
	/// supports a category tree and can display properties of multiple objects.
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[SyritiaComponentConfigurationAttribute( "Syritia.UIFramework.PropertyViews", typeof(PropertyViewConfiguration) )]
	public class  PropertyView : System.Windows.Forms.UserControl, IControlBarControl
	{
		#region Fields

		/// <summary>
		/// When false, BeforeSelect cancels selection of the root node and UpdateCategoryTree
		/// selects the first category node instead.
		/// </summary>
		private bool allCatSelectable = true;
		private System.Windows.Forms.Splitter splitter;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TreeView treeViewCategories;
		private System.Windows.Forms.ImageList imageListCategories;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		/// <summary>
		/// Keys are either a bare category name or "displayType.category", as AddCategoryControl
		/// builds them; values are control type names that are resolved through GetPropertyControl.
		/// </summary>
		private Hashtable categoryToControl = new Hashtable(); // Maps from a category name to a type name
		/// <summary>
		/// Keys are compared against the wrapped object's GetType().FullName in FindTypeControl;
		/// values are control type names.
		/// </summary>
		private Hashtable typeToControl = new Hashtable(); // Maps from a type name to a type name
		/// <summary>
		/// Values are the created control instances, so each control type is instantiated once and
		/// then reused; ClearSelectedObject also compares panel controls against these instances.
		/// </summary>
		private Hashtable typenamesToControls = new Hashtable();  // Well-known property control types used to customize the property UI
		private System.Windows.Forms.Panel propertyPanel;

		private System.Resources.ResourceManager resTable;
		private bool showCategoryTree;
		/// <summary>
		/// One wrapper per selected object, in selection order; null means nothing is selected, and
		/// an empty array is possible when SelectedObjects is set to an empty array.
		/// </summary>
		private GlobalizedObjectWrapper[] wrapper;
		/// <summary>
		/// Top node of the category tree; its children carry the untranslated category name in Tag.
		/// </summary>
		private System.Windows.Forms.TreeNode root;
		/// <summary>
		/// True while propertyGrid is the control inside propertyPanel; every SwitchPropertyControl
		/// call is paired with an update of this flag so the two stay in step.
		/// </summary>
		private bool showsGrid = true;
		private bool hideTreeForTypeCtrl = true;
		/// <summary>
		/// Subscribed in Initialize and unsubscribed in Dispose.
		/// </summary>
		private IContext selectedObjectContext;
		/// <summary>
		/// Stays null until Initialize runs, so wrappers built before that receive null; it is also
		/// used to translate category names.
		/// </summary>
		private ICommonResourceService2 commonResourceService;

		#endregion

		#region Properties

		/// Gets or sets the resource table for the native string resources.
		[System.ComponentModel.Browsable(false)]
		public ResourceManager ResourceTable
		{
			get
			{
				return resTable;
			}

			set
			{
				resTable = value;
			}
		}

		/// Gets or sets the specified property page control to displays the
		/// properties of the specified object.
		[System.ComponentModel.Browsable(false)]
		public object SelectedObject
		{
			get
			{
				// Only the first wrapped object is returned; the rest of a multiple selection is
				// available through SelectedObjects.
				if (wrapper == null || wrapper.Length == 0)
				{
					return null;
				}
				return wrapper[0].WrappedObject;
			}
			set
			{
				object selected = value;
				// A holder implementing ISelectedObject is unwrapped: its SelectedObject is
				// preferred and FocusedObject is the fallback when that is null.
				ISelectedObject newSelected = value as ISelectedObject;
				if (newSelected != null)
				{
					selected = newSelected.SelectedObject;
					if (selected == null)
					{
						selected = newSelected.FocusedObject;
					}
				}
				// A null result clears the panel and the tree and drops the change subscription,
				// then returns before any wrapper is built.
				if (selected == null)
				{
					ClearSelectedObject();
					wrapper = null;
					if (valuePropertyChanged != null)
					{
						valuePropertyChanged.PropertyChanged -= valuePropertyChanged_PropertyChanged;
					}
					return;
				}

				// While hidden, only the wrappers are built and the grid and tree are left
				// untouched; Initialize displays them later if a selection exists by then.
				if ( Visible )
				{
					DisplayProperties( new object[] { selected } );
				}
				else
				{
					wrapper = new GlobalizedObjectWrapper[1];
					wrapper[ 0 ] = new GlobalizedObjectWrapper( selected, commonResourceService );
				}

				if (valuePropertyChanged != null)
				{
					valuePropertyChanged.PropertyChanged -= valuePropertyChanged_PropertyChanged;
				}
				// The subscription is made on the assigned value itself, not on the unwrapped
				// object, so an ISelectedObject holder that raises PropertyChanged refreshes the
				// grid.
				valuePropertyChanged = value as System.ComponentModel.INotifyPropertyChanged;
				if (valuePropertyChanged != null)
				{
					valuePropertyChanged.PropertyChanged += valuePropertyChanged_PropertyChanged;
				}
			}
		}

		private System.ComponentModel.INotifyPropertyChanged valuePropertyChanged;

		/// <summary>
		/// The event may come from another thread, so the handler re-enters itself through Invoke
		/// on the UI thread before refreshing the grid, which re-reads all shown values.
		/// </summary>
		private void valuePropertyChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new System.ComponentModel.PropertyChangedEventHandler(valuePropertyChanged_PropertyChanged), new object[] { sender, e });
				return;
			}
			this.propertyGrid.Refresh();
		}

		/// Gets or sets the specified property page control to displays the
		/// properties of the specified objects.
		[System.ComponentModel.Browsable( false )]
		public object[] SelectedObjects
		{
			get
			{
				// Never returns null; an empty array stands for "nothing selected".
				if (wrapper == null)
				{
					return new object[ 0 ];
				}

				object[] result = new object[ wrapper.Length ];
				for ( int i = 0 ; i < wrapper.Length ; i++ )
				{
					result[ i ] = wrapper[ i ].WrappedObject;
				}
				return result;
			}
			set
			{
				// Any subscription made by the single-object setter is removed, and a multiple
				// selection is not subscribed for change notifications.
				if (valuePropertyChanged != null)
				{
					valuePropertyChanged.PropertyChanged -= valuePropertyChanged_PropertyChanged;
				}
				if ( value == null )
				{
					ClearSelectedObject();
					wrapper = null;
					return;
				}
				else if ( Visible )
				{
					DisplayProperties( value );
				}
				else
				{
					// Same deferral as in SelectedObject: only wrappers are built while the
					// control is hidden.
					wrapper = new GlobalizedObjectWrapper[ value.Length ];
					for( int i = 0 ; i < value.Length ; i++ )
					{
						wrapper[ i ] = new GlobalizedObjectWrapper( value[ i ], commonResourceService );
					}
				}


			}
		}

		/// Gets or sets the imagelist for the category treeview.
		[System.ComponentModel.Category( "Appearance" )]
		[System.ComponentModel.Description( "The imagelist for the category treeview. " )]
		[System.ComponentModel.DefaultValue( null )]
		public System.Windows.Forms.ImageList CategoryImageList
		{
			get
			{
				return treeViewCategories.ImageList;
			}
			set
			{
				// Null restores the built-in image list rather than leaving the tree without
				// images.
				if ( value != null )
				{
					treeViewCategories.ImageList = value;
				}
				else
				{
					treeViewCategories.ImageList = this.imageListCategories;
				}
				this.Refresh();
			}
		}

		/// If set to true, the root element of the category tree is selectable.
		/// If there are categories present, the first category is selected.
		[System.ComponentModel.Category( "Behavior" )]
		[System.ComponentModel.Description( "Determines, if the root node in the category tree is selectable. Ignored, if ShowCategoryTree is set to false." )]
		[System.ComponentModel.DefaultValue( true )]
		public bool AllCategoriesSelectable
		{
			get
			{
				return allCatSelectable;
			}
			set
			{
				allCatSelectable = value;
			}
		}

		[System.ComponentModel.Category( "Appearance" )]
		[System.ComponentModel.Description( "Flag, if category tree is shown on the left side of the property panel." )]
		[System.ComponentModel.DefaultValue( false )]
		public bool ShowCategoryTree
		{
			get
			{
				return showCategoryTree;
			}
			set
			{
				// The tree is rebuilt at once so its visibility and nodes follow the new flag.
				showCategoryTree = value;
				UpdateCategoryTree();
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance" )]
		[System.ComponentModel.Description( "Background color of the control." )]
		public override System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}

			set
			{
				// Forwarded to the grid and the tree so the child controls match the view.
				base.BackColor = value;
				this.propertyGrid.BackColor = value;
				this.treeViewCategories.BackColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance" )]
		[System.ComponentModel.Description( "Font of the control." )]
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				// Forwarded to the grid and the tree in the same way as BackColor.
				base.Font = value;
				this.propertyGrid.Font = value;
				this.treeViewCategories.Font = value;
			}
		}

		/// If set to true, the tree isn't displayed, if a special property control is defined.
		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance" )]
		[System.ComponentModel.Description( "Hides the category tree for selected objects, for which a special type of property control is specified." )]
		public bool HideTreeForTypeControls
		{
			get
			{
				return hideTreeForTypeCtrl;
			}
			set
			{
				// The tree is rebuilt because its visibility depends on this flag whenever a
				// custom control is showing.
				this.hideTreeForTypeCtrl = value;
				this.UpdateCategoryTree();
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Background color for the command area of the property control." )]
		public System.Drawing.Color CommandsBackColor
		{
			get
			{
				return this.propertyGrid.CommandsBackColor;
			}

			set
			{
				this.propertyGrid.CommandsBackColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Foreground color for the command area of the property control." )]
		public System.Drawing.Color CommandsForeColor
		{
			get
			{
				return this.propertyGrid.CommandsForeColor;
			}

			set
			{
				this.propertyGrid.CommandsForeColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Shows the command area of the property grid, if the object provides any commands." )]
		public bool CommandsVisibleIfAvailable
		{
			get
			{
				return this.propertyGrid.CommandsVisibleIfAvailable;
			}

			set
			{
				this.propertyGrid.CommandsVisibleIfAvailable = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Background color for the help area of the property control." )]
		public System.Drawing.Color HelpBackColor
		{
			get
			{
				return this.propertyGrid.HelpBackColor;
			}

			set
			{
				this.propertyGrid.HelpBackColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Foreground color for the help area of the property control." )]
		public System.Drawing.Color HelpForeColor
		{
			get
			{
				return this.propertyGrid.HelpForeColor;
			}

			set
			{
				this.propertyGrid.HelpForeColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Shows the help area of the property grid." )]
		public bool HelpVisible
		{
			get
			{
				return this.propertyGrid.HelpVisible;
			}

			set
			{
				this.propertyGrid.HelpVisible = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Shows large buttons (32x32) in the toolbar area of the property grid." )]
		public bool LargeButtons
		{
			get
			{
				return this.propertyGrid.LargeButtons;
			}

			set
			{
				this.propertyGrid.LargeButtons = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Grid line color in the property grid." )]
		public System.Drawing.Color LineColor
		{
			get
			{
				return this.propertyGrid.LineColor;
			}

			set
			{
				this.propertyGrid.LineColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "The sorting type for the properties displayed in the grid." )]
		public System.Windows.Forms.PropertySort PropertySort
		{
			get
			{
				return this.propertyGrid.PropertySort;
			}

			set
			{
				this.propertyGrid.PropertySort = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Background color for the property area of the property control." )]
		public System.Drawing.Color ViewBackColor
		{
			get
			{
				return this.propertyGrid.ViewBackColor;
			}

			set
			{
				this.propertyGrid.ViewBackColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Properties" )]
		[System.ComponentModel.Description( "Foreground color for the property area of the property control." )]
		public System.Drawing.Color ViewForeColor
		{
			get
			{
				return this.propertyGrid.ViewForeColor;
			}

			set
			{
				this.propertyGrid.ViewForeColor = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Categories" )]
		[System.ComponentModel.Description( "Shows the lines in the category tree." )]
		public bool ShowLines
		{
			get
			{
				return this.treeViewCategories.ShowLines;
			}

			set
			{
				this.treeViewCategories.ShowLines = value;
			}
		}

		[System.ComponentModel.Browsable( true )]
		[System.ComponentModel.Category( "Appearance Categories" )]
		[System.ComponentModel.Description( "Shows the node extenders in the category tree." )]
		public bool ShowPlusMinus
		{
			get
			{
				return this.treeViewCategories.ShowPlusMinus;
			}

			set
			{
				this.treeViewCategories.ShowPlusMinus = value;
			}
		}

		#endregion

		/// Creates a new instance, that can be initialized later with Initialize.
		public PropertyView()
		{
			this.InitializeComponent();
		}

		/// Initialize with default properties.
		public void Initialize()
		{
			// The grid and the tree share this control's Site so they can resolve the same
			// services.
			this.propertyGrid.Site = Site;
			this.treeViewCategories.Site = Site;
			IUIFramework2 framework = this.GetService( typeof( IUIFramework2 ) ) as IUIFramework2;
			this.commonResourceService = GetService( typeof( ICommonResourceService2 ) ) as ICommonResourceService2;
			// framework is dereferenced here without a null check, so IUIFramework2 must be
			// available from the site.
			this.selectedObjectContext =
				framework.GetContext( "Syritia.UIFramework.SelectedObject" );

			this.selectedObjectContext.ValueChanged +=
				new ContextValueChangedEventHandler( this.selectedObjectContext_ValueChanged );

			// The current context value is taken as the selection unless one was assigned earlier.
			// Later changes arrive through selectedObjectContext_ValueChanged.
			if ( this.wrapper == null )
			{
				this.SelectedObject = this.selectedObjectContext.Value;
			}

			// The cast throws if the service has the wrong type and the next call fails if it is
			// missing, so the configuration service is required too.
			ISyritiaConfigurationService configService =
				(ISyritiaConfigurationService) GetService( typeof( ISyritiaConfigurationService ) );

			PropertyViewControlConfiguration[] settingsControl =
				(PropertyViewControlConfiguration[]) configService.ReadConfiguration(
					"Syritia.UIFramework.PropertyViewControls" );

			PropertyViewConfiguration settingsView =
				(PropertyViewConfiguration) configService.ReadConfiguration( "Syritia.UIFramework.PropertyView" );

			// The configuration is applied before any display, so the registered controls and tree
			// flags are in place for the call below.
			ApplyConfiguration( settingsView, settingsControl );

			if ( this.wrapper != null )
			{
				// SelectedObjects unwraps the existing wrappers, so DisplayProperties builds fresh
				// ones with the resource service that is now set.
				this.DisplayProperties( this.SelectedObjects );
			}
		}

		#region Overrides

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( this.selectedObjectContext != null )
				{
					// Removing a new delegate works because delegates compare equal by target and
					// method; without this the context would keep calling into a disposed view.
					this.selectedObjectContext.ValueChanged -=
						new ContextValueChangedEventHandler( this.selectedObjectContext_ValueChanged );
				}
				if ( this.components != null )
				{
					this.components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#endregion

		/// Initializes the components.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager( typeof( PropertyView ) );
			this.treeViewCategories = new System.Windows.Forms.TreeView();
			this.imageListCategories = new System.Windows.Forms.ImageList( this.components );
			this.splitter = new System.Windows.Forms.Splitter();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.propertyPanel = new System.Windows.Forms.Panel();
			this.propertyPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// treeViewCategories
			//
			this.treeViewCategories.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeViewCategories.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeViewCategories.HideSelection = false;
			this.treeViewCategories.ImageIndex = 2;
			this.treeViewCategories.ImageList = this.imageListCategories;
			this.treeViewCategories.Location = new System.Drawing.Point( 0, 0 );
			this.treeViewCategories.Name = "treeViewCategories";
			this.treeViewCategories.SelectedImageIndex = 3;
			this.treeViewCategories.Size = new System.Drawing.Size( 184, 412 );
			this.treeViewCategories.Sorted = true;
			this.treeViewCategories.TabIndex = 0;
			this.treeViewCategories.AfterCollapse +=
				new System.Windows.Forms.TreeViewEventHandler( this.treeViewCategories_AfterCollapse );
			this.treeViewCategories.AfterSelect +=
				new System.Windows.Forms.TreeViewEventHandler( this.treeViewCategories_AfterSelect );
			this.treeViewCategories.BeforeSelect +=
				new System.Windows.Forms.TreeViewCancelEventHandler( this.treeViewCategories_BeforeSelect );
			this.treeViewCategories.AfterExpand +=
				new System.Windows.Forms.TreeViewEventHandler( this.treeViewCategories_AfterExpand );
			//
			// imageListCategories
			//
			this.imageListCategories.ImageStream =
				((System.Windows.Forms.ImageListStreamer) (resources.GetObject( "imageListCategories.ImageStream" )));
			this.imageListCategories.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListCategories.Images.SetKeyName( 0, "" );
			this.imageListCategories.Images.SetKeyName( 1, "" );
			this.imageListCategories.Images.SetKeyName( 2, "" );
			this.imageListCategories.Images.SetKeyName( 3, "" );
			//
			// splitter
			//
			this.splitter.Location = new System.Drawing.Point( 184, 0 );
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size( 3, 412 );
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			//
			// propertyGrid
			//
			this.propertyGrid.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.Location = new System.Drawing.Point( 0, 0 );
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size( 395, 412 );
			this.propertyGrid.TabIndex = 2;
			//
			// propertyPanel
			//
			this.propertyPanel.Controls.Add( this.propertyGrid );
			this.propertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyPanel.Location = new System.Drawing.Point( 187, 0 );
			this.propertyPanel.Name = "propertyPanel";
			this.propertyPanel.Size = new System.Drawing.Size( 395, 412 );
			this.propertyPanel.TabIndex = 3;
			//
			// PropertyView
			//
			this.Controls.Add( this.propertyPanel );
			this.Controls.Add( this.splitter );
			this.Controls.Add( this.treeViewCategories );
			this.Name = "PropertyView";
			this.Size = new System.Drawing.Size( 582, 412 );
			this.SizeChanged += new System.EventHandler( this.PropertyView_SizeChanged );
			this.propertyPanel.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#region Configuration

		/// <summary>
		/// The settings are written to fields rather than through the property setters, so the tree
		/// is rebuilt only once, at the end.
		/// </summary>
		private void ApplyConfiguration( PropertyViewConfiguration settings, PropertyViewControlConfiguration[] controls )
		{
			if ( settings != null )
			{
				this.hideTreeForTypeCtrl = settings.HideTreeForTypeControls;
				this.showCategoryTree = settings.ShowCategoryTree;
			}

			if ( controls != null )
			{
				for ( int i = 0 ; i < controls.Length ; i++ )
				{
					PropertyViewControlConfiguration control = controls[ i ];
					// Entries with both DisplayType and CategoryName become category controls and
					// entries with only DisplayType become type controls; entries without
					// DisplayType are skipped even if CategoryName is set.
					if ( !String.IsNullOrEmpty( control.DisplayType ) && !String.IsNullOrEmpty( control.CategoryName ) )
					{
						AddCategoryControl( control.DisplayType, control.CategoryName, control.ControlType );
					}
					else
					{
						if ( !String.IsNullOrEmpty( control.DisplayType ) )
						{
							AddTypeControl( control.DisplayType, control.ControlType );
						}
					}
				}
			}
			this.UpdateCategoryTree();
		}

		/// Register a type with the specified user control name to the PropertyGridCtrl
		/// support of custom property controls.
		/// <param name="displayType">the full qualified object name which has to be shown
		/// in the property window</param>
		/// <param name="controlType">a type that derives from <see cref="ISyritiaPropertyControl" /> to be shown for the type</param>
		public void AddTypeControl( string displayType, string controlType )
		{
			if ( controlType == null )
			{
				throw new ArgumentNullException("controlType", "controltype must not be null!");
			}

			// An existing registration is removed before validation, so a failed registration
			// leaves no mapping for displayType.
			if ( typeToControl.ContainsKey( displayType ) )
				typeToControl.Remove( displayType );

			// GetPropertyControl creates and caches the control now, so an unresolvable type name
			// throws here rather than when the object is shown.
			if ( GetPropertyControl( controlType ) != null )
				typeToControl.Add( displayType, controlType );
			else
				throw new GeneralSyritiaException( "Invalid configuration of property page." );
		}

		/// Register a type with the specified user control for the object and category
		/// to the PropertyGridCtrl to support custom property control.
		/// <remarks>
		/// passing null as a value for the typeName is allowed.
		/// </remarks>
		/// <param name="displayType">the fully qualified name of the class, the property control is dedicated for</param>
		/// <param name="categoryName">the category for which the userProp control has to be shown</param>
		/// <param name="controlType">the type which derives from <see cref="ISyritiaPropertyControl" /> to to be shown in the category</param>
		public void AddCategoryControl( string displayType, string categoryName, string controlType )
		{
			if ( categoryName == null || controlType == null )
			{
				throw new ArgumentNullException( categoryName == null ? "categoryName" : "controltype",
					categoryName == null ? "categoryName must not be null!" : "controltype must not be null!" );
			}

			// Example: displayType "Ns.Editor" with category "Layout" gives the key
			// "Ns.Editor.Layout"; with a null or empty displayType the key is just "Layout" and
			// applies to any type.
			string typeCategory = categoryName;
			if ( displayType != null && !String.IsNullOrEmpty( displayType ) )
			{
				typeCategory = displayType + "." + typeCategory;
			}

			if ( categoryToControl.ContainsKey( typeCategory ) )
				categoryToControl.Remove( typeCategory );

			if ( GetPropertyControl( controlType ) != null )
				categoryToControl.Add( typeCategory, controlType );
			else
				throw new GeneralSyritiaException( "Invalid configuration of property page." );
		}
		#endregion

		/// Clear the value of the SelectedObject property.
		private void ClearSelectedObject()
		{
			this.SuspendLayout();
			try
			{
				// Every custom control in the panel is told the selection is gone.
				foreach ( object control in this.propertyPanel.Controls )
				{
					ISyritiaPropertyControl syritiaControl = control as ISyritiaPropertyControl;
					if ( syritiaControl != null )
					{
						syritiaControl.SelectedObject = null;

						// When a custom control is showing and it belongs to a category
						// registration, the grid is put back into the panel; a control registered
						// only through AddTypeControl is not matched by this lookup.
						if ( this.showsGrid == false )
						{
							foreach ( string controlType in this.categoryToControl.Values )
							{
								if ( this.typenamesToControls[ controlType ] == syritiaControl)
								{
									this.SwitchPropertyControl(propertyGrid);
									this.showsGrid = true;
									break;
								}
							}
						}
					}
				}

				// Nulling root makes the next InitializeRootNode create and add a new root node.
				this.treeViewCategories.Nodes.Clear();
				this.root = null;
				this.propertyGrid.SelectedObject = null;
			}
			finally
			{
				this.ResumeLayout( true );
			}
		}

		/// Displays the properties for the selected object.
		private void DisplayProperties( object[] o )
		{
			// Wrappers are rebuilt on every call and replace the previous selection entirely.
			this.wrapper = new GlobalizedObjectWrapper[ o.Length ];
			for( int i = 0 ; i < o.Length ; i++ )
			{
				this.wrapper[ i ] = new GlobalizedObjectWrapper( o[ i ], this.commonResourceService );
			}

			// A type control is returned only when every selected object maps to the same control
			// type.
			Control propertyControl = FindTypeControl();
			bool success = false;
			if ( propertyControl != null )
			{
				// InitializeSpecialPropertyControl always returns true, so success stays false
				// only when no type control was found.
				success = InitializeSpecialPropertyControl( propertyControl );
				if ( success == true )
				{
					SwitchPropertyControl( propertyControl );
					this.showsGrid = false;
				}
			}
			if ( success == false )
			{
				// The grid is given the wrappers rather than the raw objects, so category names
				// can be translated and properties filtered.
				// A plain object array: Mono's grid stores the wrapped objects into the array it is given.
				this.propertyGrid.SelectedObjects = Array.ConvertAll( wrapper, w => (object)w );
				if ( this.showsGrid == false )
				{
					this.SwitchPropertyControl( this.propertyGrid );
					this.showsGrid = true;
				}
			}

			// The tree is rebuilt last, because its visibility depends on the showsGrid value set
			// above.
			UpdateCategoryTree();
		}

		private void UpdateCategoryTree()
		{
			// The root is reset even when the tree ends up hidden, so no stale category nodes
			// remain.
			this.InitializeRootNode();

			// The tree is shown when the grid is visible and ShowCategoryTree is on, or when a
			// custom control is visible and HideTreeForTypeControls is off; the grid's own toolbar
			// is shown only while the tree is hidden.
			if ( this.showsGrid && this.showCategoryTree ||
				!this.showsGrid && !this.hideTreeForTypeCtrl )
			{
				this.treeViewCategories.Visible = true;
				this.splitter.Visible = true;
				this.propertyGrid.ToolbarVisible = false;
			}
			else
			{
				// Selecting the root raises AfterSelect whenever this changes the selection, and
				// that handler clears every wrapper's category filter, so a hidden tree cannot
				// leave the grid filtered.
				this.treeViewCategories.SelectedNode = root;
				this.treeViewCategories.Visible = false;
				this.splitter.Visible = false;
				this.propertyGrid.ToolbarVisible = true;
				return;
			}

			if ( this.wrapper == null )
			{
				return;
			}

			// The categories are intersected over all selected objects. Example: A has Layout and
			// Data, B has Data and Misc, giving [Layout, Data] and then [Data]. An empty list is
			// treated as the first pass, so an object with no categories lets the next object's
			// categories be taken whole.
			List<string> categories = new List<string>();
			for( int i = 0 ; i < this.wrapper.Length ; i++ )
			{
				categories = PropertyView.FindCategories(
					TypeDescriptor.GetProperties(
					this.wrapper[ i ].WrappedObject,
					new Attribute[] { new System.ComponentModel.BrowsableAttribute( true ) }, false ),
					categories );
			}

			foreach ( String s in categories )
			{
				// The node shows the translated text, while Tag keeps the raw name that
				// FindCategoryControl and the wrapper Category filter expect.
				TreeNode cat = new TreeNode( this.GetCategoryTranslation( s ) );
				cat.Tag = s;
				this.root.Nodes.Add( cat );
			}

			// Expand the tree
			this.root.Expand();

			// When the root is not selectable, the first child in the tree's sorted order is
			// selected instead; with no categories the root is selected anyway.
			if ( categories.Count > 0 && !this.allCatSelectable )
			{
				foreach ( TreeNode node in this.root.Nodes )
				{
					this.treeViewCategories.SelectedNode = node;
					break;
				}
			}
			else
			{
				this.treeViewCategories.SelectedNode = this.root;
			}
		}

		private void InitializeRootNode()
		{
			// The root node object is reused across rebuilds, but its text is re-read each time so
			// it follows the current UI culture.
			ICommonResourceService2 commonResourceService =
				(ICommonResourceService2) this.GetService( typeof( ICommonResourceService2 ) );

			if ( this.root != null )
			{
				this.root.Nodes.Clear();
				this.root.Text = commonResourceService.GetString(
					"Category",
					CultureInfo.CurrentUICulture );
			}
			else
			{
				this.root = new TreeNode( commonResourceService.GetString(
					"Category",
					CultureInfo.CurrentUICulture ) );
				// Image 0 marks the collapsed root; AfterExpand switches it to 1.
				this.root.ImageIndex = 0;
				this.root.SelectedImageIndex = 0;
				this.treeViewCategories.Nodes.Add( this.root );
			}
		}

		/// Registers the specific property control for the selected object.
		private Control FindTypeControl()
		{
			if ( this.wrapper == null || this.wrapper.Length == 0 )
			{
				return null;
			}

			string foundType = null;
			// Example: [A, A] with A mapped to X returns X; [A, B] where B is unmapped, or mapped
			// to another control, returns null, and the grid is used.
			for ( int i = 0 ; i < this.wrapper.Length ; i++ )
			{
				string typeInUse = this.wrapper[ i ].WrappedObject.GetType().FullName;
				if ( this.typeToControl.ContainsKey( typeInUse ) )
				{
					String typeForControl = this.typeToControl[ typeInUse ] as String;
					if ( foundType == null )
					{
						foundType = typeForControl;
					}
					else if ( !foundType.Equals( typeForControl ) )
					{
						return null;
					}
				}
				else
				{
					return null;
				}
			}

			if ( foundType != null )
			{
				return GetPropertyControl( foundType );
			}
			return null;
		}

		/// <summary>
		/// With an empty list it collects the distinct categories of pdc; otherwise it returns only
		/// those categories of pdc that are already in the list. Only the first CategoryAttribute
		/// of each property is considered.
		/// </summary>
		private static List<string> FindCategories( PropertyDescriptorCollection pdc, List<string> categories )
		{
			if ( categories.Count == 0 )
			{
				foreach ( PropertyDescriptor pd in pdc )
				{
					foreach ( Attribute a in pd.Attributes )
					{
						if ( a is CategoryAttribute )
						{
							string category = ( (CategoryAttribute) a ).Category;
							if ( category != null && !categories.Contains( category ) )
							{
								categories.Add( category );
							}
							break;
						}
					}
				}

				return categories;
			}
			else
			{
				List<string> tmp = new List<string>();
				foreach ( PropertyDescriptor pd in pdc )
				{
					foreach ( Attribute a in pd.Attributes )
					{
						if ( a is CategoryAttribute )
						{
							string category = ( (CategoryAttribute) a ).Category;
							if ( category != null && categories.Contains( category ) && !tmp.Contains( category ) )
							{
								tmp.Add( category );
							}
							break;
						}
					}
				}

				return tmp;
			}
		}

		/// Retrieves the localized category name for a property in the designer. 
		protected string GetCategoryTranslation( string category )
		{
			// The type-specific key uses only the type of the first selected object, e.g.
			// "Ns.Editor.Layout", and is tried before the bare category name; if neither lookup
			// gives a result, the raw name is shown.
			string typeCategory = this.SelectedObject.GetType().FullName + "." + category;

			for( int i = 0 ; i < this.wrapper.Length ; i++ )
			{
				string translation = this.commonResourceService.GetString(
					typeCategory, String.Empty, CultureInfo.CurrentUICulture );

				if ( translation != null )
				{
					return translation;
				}

				translation = this.commonResourceService.GetString(
					category, String.Empty, CultureInfo.CurrentUICulture );
				if ( translation != null )
				{
					return translation;
				}
			}
			return category;
		}

		protected void SwitchPropertyControl( Control control )
		{
			if ( control == null )
			{
				throw new ArgumentNullException( "control" );
			}

			// The panel holds exactly one control at a time; a removed control is not disposed and
			// stays cached in typenamesToControls for reuse.
			this.propertyPanel.Controls.Clear();
			control.Dock = DockStyle.Fill;
			this.propertyPanel.Controls.Add( control );
		}

		/// Find the control as registered for the category s or null.
		private Control FindCategoryControl( string s )
		{
			// No type -> Show the grid
			if ( this.wrapper == null )
			{
				return this.propertyGrid;
			}

			// With several objects only the bare category key applies, because type-specific keys
			// cannot be chosen for mixed types.
			if ( this.wrapper.Length > 1 )
			{
				if ( this.categoryToControl.ContainsKey( s ) )
				{
					return GetPropertyControl( this.categoryToControl[ s ] as String );
				}
			}
			else
			{
				if ( this.wrapper[ 0 ].WrappedObject == null )
				{
					return this.propertyGrid;
				}
				// Check specific control for category of type
				// f.e. TextClassificationEditor.LexicalAndSyntacticLevel
				string typeCategory = this.wrapper[ 0 ].WrappedObject.GetType().FullName + "." + s;
				// Keys are tried in this order for one object: full type name, e.g.
				// "Ns.Editor.Layout", then short type name, "Editor.Layout", then the bare
				// "Layout"; when none matches, the grid is used.
				if ( this.categoryToControl.ContainsKey( typeCategory ) )
				{
					return GetPropertyControl( this.categoryToControl[ typeCategory ] as String );
				}

				// Check specific control for category of type
				// f.e. TextClassificationEditor.LexicalAndSyntacticLevel
				string typeNameCategory = this.wrapper[ 0 ].WrappedObject.GetType().Name + "." + s;
				if ( this.categoryToControl.ContainsKey( typeNameCategory ) )
				{
					return GetPropertyControl( this.categoryToControl[ typeNameCategory ] as String );
				}

				// Check default control for category
				if ( this.categoryToControl.ContainsKey( s ) )
				{
					return GetPropertyControl( this.categoryToControl[ s ] as String );
				}
			}
			return this.propertyGrid;
		}

		/// Get the property control as defined by typeName.
		/// <param name="typeName">fully qualified assembly type name</param>
		/// <returns>The rifht type, implementing ISyritiaPropertyControl or null</returns>
		/// <exception cref="ArgumentNullException">thrown, if typename is null</exception>
		/// <exception cref="GeneralSyritiaException">thrown, if the specified type couldn't be found.</exception>
		protected Control GetPropertyControl( String typeName )
		{
			if ( typeName == null )
			{
				throw new ArgumentNullException( "typeName", "Typename must not be null!" );
			}

			// A cache hit returns the same instance each time, so a control keeps its state
			// between selections.
			if ( this.typenamesToControls.ContainsKey( typeName ) )
			{
				return this.typenamesToControls[ typeName ] as Control;
			}

			// When the type cannot be resolved, this returns null instead of throwing.
			// AddTypeControl and AddCategoryControl turn that null into a GeneralSyritiaException.
			Type type = Type.GetType( typeName, false );
			if ( type != null )
			{
				// The type needs a public parameterless constructor; a type that is not a Control
				// gives null, which is neither cached nor reported as an error.
				Control c = Activator.CreateInstance( type ) as Control;

				if ( c != null )
				{
					if ( ! ( c is ISyritiaPropertyControl ) )
					{
						throw new GeneralSyritiaException(
							"Property control: \'" + typeName + "\' does not implement interface \'ISyritiaPropertyControl\'" );
					}

					// Each control is sited and initialized exactly once, before it enters the
					// cache.
					c.Site = this.Site;
					( c as ISyritiaPropertyControl ).Initialize();

					this.typenamesToControls.Add( typeName, c );
				}

				return c;
			}
			else
			{
				return null;
			}
		}

		private void treeViewCategories_AfterSelect( object sender, System.Windows.Forms.TreeViewEventArgs e )
		{
			if ( this.wrapper == null )
			{
				return;
			}

			// The root or an empty selection means "all categories": the category filters are
			// cleared and a type control is preferred over the grid.
			if ( e.Node == null || e.Node == this.root )
			{
				for ( int i = 0 ; i < this.wrapper.Length ; i++ )
				{
					wrapper[ i ].Category = null;
				}

				Control propertyControl = FindTypeControl();
				if ( propertyControl != null && InitializeSpecialPropertyControl( propertyControl ) )
				{
					SwitchPropertyControl( propertyControl );
					this.showsGrid = false;
					return;
				}

				if ( this.showsGrid == false )
				{
					// The grid is given its selection again only when it is coming back into the
					// panel after a custom control.
					if ( this.wrapper.Length == 1 )
					{
						this.propertyGrid.SelectedObject = this.wrapper[ 0 ];
					}
					else
					{
						this.propertyGrid.SelectedObjects = this.wrapper;
					}
					this.SwitchPropertyControl( this.propertyGrid );
					this.showsGrid = true;
				}
				this.propertyGrid.Refresh();
				return;
			}

			// The grid check must come first, because InitializeSpecialPropertyControl casts its
			// argument to ISyritiaPropertyControl.
			Control ctrl = FindCategoryControl( e.Node.Tag as String );
			if ( this.propertyGrid != ctrl && InitializeSpecialPropertyControl( ctrl ) )
			{
				this.SwitchPropertyControl( ctrl );
				this.showsGrid = false;
				return;
			}

			if ( this.wrapper.Length == 1 )
			{
				this.propertyGrid.SelectedObject = this.wrapper[ 0 ];
			}
			else
			{
				this.propertyGrid.SelectedObjects = this.wrapper;
			}
			// Setting Category on each wrapper limits the grid to that category's properties; the
			// Refresh below makes the grid re-read them.
			for ( int i = 0 ; i < wrapper.Length ; i++ )
			{
				wrapper[ i ].Category = e.Node.Tag as String;
			}
			if ( this.showsGrid == false )
			{
				this.SwitchPropertyControl( this.propertyGrid );
				this.showsGrid = true;
			}
			this.propertyGrid.Refresh();
		}

		private bool InitializeSpecialPropertyControl( Control c )
		{
			bool handled = true;
			// Custom controls receive the raw objects, never the wrappers: one object goes to
			// SelectedObject, several go to SelectedObjects.
			if ( this.wrapper.Length == 1 )
			{
				( (ISyritiaPropertyControl) c ).SelectedObject = this.wrapper[ 0 ].WrappedObject;
			}
			else
			{
				( (ISyritiaPropertyControl) c ).SelectedObjects = this.SelectedObjects;
			}
			// handled is never changed, so every caller sees true.
			return handled;
		}

		private void treeViewCategories_AfterExpand( object sender, System.Windows.Forms.TreeViewEventArgs e )
		{
			if ( e.Node == this.root )
			{
				// Image 1 marks the expanded root; AfterCollapse sets image 0 back.
				this.root.SelectedImageIndex = 1;
				this.root.ImageIndex = 1;
			}
		}

		private void treeViewCategories_AfterCollapse( object sender, System.Windows.Forms.TreeViewEventArgs e )
		{
			if ( e.Node == this.root )
			{
				this.root.SelectedImageIndex = 0;
				this.root.ImageIndex = 0;
			}
		}

		private void treeViewCategories_BeforeSelect( object sender, System.Windows.Forms.TreeViewCancelEventArgs e )
		{
			// Canceling here keeps the root unselectable by the user; UpdateCategoryTree only
			// assigns the root to a hidden tree or when AllCategoriesSelectable is true.
			if ( e.Node == this.root && !this.allCatSelectable )
			{
				e.Cancel = true;
			}
		}

		#region Events

		private void selectedObjectContext_ValueChanged( object sender, ContextValueChangedEventArgs args )
		{
			// The value goes through the SelectedObject setter, so ISelectedObject unwrapping and
			// change subscription apply to context updates too.
			this.SelectedObject = args.NewValue;
		}

		#endregion

		private void PropertyView_SizeChanged( object sender, System.EventArgs e )
		{
			// Taller than wide moves the tree above the grid, e.g. 300x500 docks Top; equal sides
			// count as wide. The splitter is docked to the same edge so it stays between the tree
			// and the panel.
			if ( this.Size.Height > this.Size.Width )
			{
				if ( this.treeViewCategories.Dock == DockStyle.Left )
				{
					this.treeViewCategories.Dock = DockStyle.Top;
					this.splitter.Dock = DockStyle.Top;
				}
			}
			else
			{
				if ( this.treeViewCategories.Dock == DockStyle.Top )
				{
					this.treeViewCategories.Dock = DockStyle.Left;
					this.splitter.Dock = DockStyle.Left;
				}
			}
		}
	}



}
