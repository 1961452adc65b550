/*
 * Runs a page-by-page WinForms wizard that builds or opens an FDT project through services taken
 * from the form's Site, then hands the project to the surrounding framework. The Next button
 * drives a state machine keyed by idxPage. The first page picks an operation. A device DTM, then a
 * compatible comm DTM, are chosen from catalog lists, and constructFdtProject puts both into a new
 * project. Offline runs switch straight to device mode. Online runs open the comm DTM's UI inside
 * the wizard by borrowing the container's UI events. The m_takeOverProjectToFrame flag decides
 * whether closing the form keeps the project or discards it.
 */
namespace ALROTRA.Wizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using UIFramework  = Syritia.UIFramework;
    using Components   = Syritia.Components;
    using FdtContainer = Syritia.Fdt.Container;
    using FdtMediator  = Syritia.Fdt.Mediator;
    using UIControlLib = ALROTRA.UIControlLibrary;

    /// <summary>
    /// Main wizard form to guide the user to import a DTM and connect to a device.
    /// </summary>
    public partial class WizardForm : Form
    {
        /// <summary>
        /// Set from Clone() of the chosen catalog entries. constructFdtProject requires both to be
        /// non-null, and later steps such as the back button and device mode read m_deviceDTM.
        /// </summary>
        protected FdtContainer.IDtmProxy m_commDTM;
        protected FdtContainer.IDtmProxy m_deviceDTM;

        /// <summary>
        /// pageNumber is not a page. It is the page count, used to size m_pages, and getCurrentPage
        /// returns it when no page is shown.
        /// </summary>
        private enum idxPage { pageSelectOperation, pageSelectCommDTM, pageSelectDeviceDTM, pageOpenCommUI, pageNumber };

        /// <summary>
        /// Indexed by (int)idxPage. Filled only by InitializePages, so it stays null on an instance
        /// built with the noUI constructor.
        /// </summary>
        protected Control[]   m_pages;

        protected SelectOperationControl.selectedOperation m_selectedOperation;
        protected DtmCatalogSupport m_dtmCatalogSupport;

        /// <summary>
        /// Set when the container reports an opened UI control, and cleared by dtmUI_close. Null
        /// means there is no wizard-opened UI to close.
        /// </summary>
        protected string m_dtmUi_InvokeId;

        /// <summary>
        /// Records whether the wizard or the mediator currently handles the container's UI events.
        /// It keeps the two switch methods from subscribing twice or unsubscribing when nothing is
        /// attached.
        /// </summary>
        protected bool m_UiEventsHasWizard;

        /// <summary>
        /// When true, FormClosed keeps the project for the framework; otherwise it replaces it with
        /// an empty one. Every path that finishes the wizard sets this just before Close().
        /// </summary>
        protected bool m_takeOverProjectToFrame;
        protected bool m_connectAfterWizardEnd;     // used to change to online after closing the wizard

        /// <summary>
        /// The first constant is the label of the DTM function that opens the wizard view. The
        /// other three are substrings searched for in progress texts that also contain that label.
        /// </summary>
        protected const string m_DEF_WIZARDVIEW = @"Ixmerix.FDT.WizardView";
        protected const string m_DEF_CONNECT = @":Connect";
        protected const string m_DEF_NEXT_DISABLE = @":DisableNextButton";
        protected const string m_DEF_NEXT_ENABLE = @":EnableNextButton";

        #region WizardForm

        public WizardForm( ISite site )
        {
            // Site is assigned before anything else because the init methods fetch every service
            // through Site.GetService or Form.GetService, which both depend on it.
            this.Site = site;
            InitializeComponent();

            m_dtmCatalogSupport = new DtmCatalogSupport( this.Site );

            InitializeWizardForm();
            InitializeHeadArea();
            InitializePages();
        }

        /// <summary>
        /// Skips InitializeComponent and page setup, so all controls and m_pages stay null. This
        /// instance only suits members that need nothing but Site and the catalog support, such as
        /// TCI_createProjektRSL400.
        /// </summary>
        public WizardForm( ISite site, bool noUI )
        {
            this.Site = site;

            m_dtmCatalogSupport = new DtmCatalogSupport( this.Site );
        }

        /// <summary>
        /// Loads the form icon and the localized button captions through the common resource
        /// service, and takes the window title from the framework's application name.
        /// </summary>
        private void InitializeWizardForm()
        {
            Components.ICommonResourceService2 iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;

            this.Icon = iCommonResourceService.GetIcon( @"SensorStudioIcon@ALROTRA.AppResourcesIcons" );

            // Form.GetService resolves through the Site assigned in the constructor, so this
            // equals a Site.GetService call.
            UIFramework.IUIFramework2 iUIFramework2 = this.GetService( typeof( UIFramework.IUIFramework2 ) ) as UIFramework.IUIFramework2;

            this.Text = iUIFramework2.ApplicationName;

            // fill button controls
            string nextButtonText = iCommonResourceService.GetString( @"WizardForm.Button.Next@ALROTRA.WizardResourcesStrings" );
            nextButton.Text = nextButtonText;

            backButton.Text = iCommonResourceService.GetString( @"WizardForm.Button.Back@ALROTRA.WizardResourcesStrings" );
            cancelButton.Text = iCommonResourceService.GetString( @"WizardForm.Button.Cancel@ALROTRA.WizardResourcesStrings" );
        }

        /// <summary>
        /// intitializes and configures the Wizad Head Area
        /// </summary>
        private void InitializeHeadArea()
        {
            Components.ICommonResourceService2 iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;

            // load the wizard icon
            pictureBox.Image = iCommonResourceService.GetImage( @"wizard-icon-48x48@ALROTRA.WizardResourcesIcons" );

            // shift the picturebox icon a little
            Padding pad = pictureBox.Padding;
            // Padding is a struct, so the copy is changed and then written back. This adds 5 px at
            // the top and bottom and 15 px at each side to the 62x62 box.
            pad.Top    += 5;
            pad.Left   += 15;
            pad.Right  += 15;
            pad.Bottom += 5;
            pictureBox.Padding = pad;

            // create the contents of the large information/description panel
            UIFramework.IUIFramework2 iUIFramework2 = this.GetService( typeof( UIFramework.IUIFramework2 ) ) as UIFramework.IUIFramework2;

            // SpecText starts empty here; setCurrentPage later fills it with the shown page's
            // Issue text.
            identPanel.LabelGroup.DeviceName = iUIFramework2.ApplicationName;
            identPanel.LabelGroup.DeviceDesc = iCommonResourceService.GetString( @"WizardForm.IdentPanel.Z2@ALROTRA.WizardResourcesStrings" );
            identPanel.LabelGroup.SpecText = "";
            identPanel.CompanyLogo.Image   = iCommonResourceService.GetImage( @"LogoGross@ALROTRA.WizardResourcesIcons" );

            // Same struct copy-and-write-back pattern, adding 2 px above and below the logo.
            pad = identPanel.CompanyLogo.Padding;
            pad.Top    += 2;
            pad.Bottom += 2;
            identPanel.CompanyLogo.Padding = pad;
        }

        /// <summary>
        /// intitializes and configures all pages of the wizard.
        /// </summary>
        private void InitializePages()
        {
            // The size is the page count, pageNumber. A new page needs a new enum value before
            // pageNumber.
            m_pages = new Control[(int)idxPage.pageNumber];
            // Every page is created once and reused. Moving between pages only swaps which control
            // sits in workPanel, so a page keeps its state when the user goes back.
            m_pages[(int)idxPage.pageSelectOperation] = new SelectOperationControl( this.Site );
            m_pages[(int)idxPage.pageSelectCommDTM] = new SelectCommDTMControl( this.Site );
            m_pages[(int)idxPage.pageSelectDeviceDTM] = new SelectDeviceDTMControl( this.Site );
            m_pages[(int)idxPage.pageOpenCommUI] = new OpenCommUIControl( this.Site );

            //DockStyle.Fill
            m_pages[(int)idxPage.pageSelectOperation].Dock = DockStyle.Fill;
            m_pages[(int)idxPage.pageSelectCommDTM].Dock = DockStyle.Fill;
            m_pages[(int)idxPage.pageSelectDeviceDTM].Dock = DockStyle.Fill;
            m_pages[(int)idxPage.pageOpenCommUI].Dock = DockStyle.Fill;

            ( (SelectDeviceDTMControl)m_pages[(int)idxPage.pageSelectDeviceDTM] ).DeviceDtmDataGridView.MouseDoubleClick += new MouseEventHandler( deviceDtmDataGridView_MouseDoubleClick );
            ( (SelectCommDTMControl)m_pages[(int)idxPage.pageSelectCommDTM] ).CommDtmDataGridView.MouseDoubleClick += new MouseEventHandler( CommDtmDataGridView_MouseDoubleClick );

            // The page swap also sets the header text and disables Back, so the first page needs
            // this call and not a plain Controls.Add.
            setCurrentPage( idxPage.pageSelectOperation );
        }

        /// <summary>
        /// Paint the lines of the headPanel
        /// </summary>
        private void headPanel_Paint(object sender, PaintEventArgs e )
        {
            base.OnPaint( e );

            // Draws three 1-pixel lines on the bottom rows, from light to dark, as a shaded
            // separator. At the designer height of 65 they fall on rows 62, 63 and 64, just below
            // the 62-pixel-high picture box and ident panel.
            Pen mypen = new Pen( System.Drawing.Color.FromArgb( 236, 236, 236 ), 1 );
            e.Graphics.DrawLine( mypen, 0, headPanel.Height - 3, headPanel.Width, headPanel.Height - 3);

            mypen.Color = System.Drawing.Color.FromArgb( 159, 163, 168 );
            e.Graphics.DrawLine( mypen, 0, headPanel.Height - 2, headPanel.Width, headPanel.Height - 2);

            mypen.Color = System.Drawing.Color.FromArgb( 87, 96, 105 );
            e.Graphics.DrawLine( mypen, 0, headPanel.Height - 1, headPanel.Width, headPanel.Height - 1);
        }

        /// <summary>
        /// Paint the lines of the workPanel_withLine
        /// </summary>
        private void workPanel_withLine_Paint(object sender, PaintEventArgs e )
        {
            base.OnPaint( e );

            // Same three-line separator on the last rows of the work area. The 449-pixel workPanel
            // inside this 453-pixel panel leaves those rows visible.
            Pen mypen = new Pen( System.Drawing.Color.FromArgb( 236, 236, 236 ), 1 );
            e.Graphics.DrawLine( mypen, 0, workPanel_withLine.Height - 3, workPanel_withLine.Width, workPanel_withLine.Height - 3);

            mypen.Color = System.Drawing.Color.FromArgb( 159, 163, 168 );
            e.Graphics.DrawLine( mypen, 0, workPanel_withLine.Height - 2, workPanel_withLine.Width, workPanel_withLine.Height - 2);

            mypen.Color = System.Drawing.Color.FromArgb( 87, 96, 105 );
            e.Graphics.DrawLine( mypen, 0, workPanel_withLine.Height - 1, workPanel_withLine.Width, workPanel_withLine.Height - 1);
        }
        #endregion

        #region Wizard management related
        /// <summary>
        /// Finds the shown page by checking which m_pages entry workPanel contains. This relies on
        /// setCurrentPage keeping at most one page there.
        /// </summary>
        private idxPage getCurrentPage()
        {
            idxPage current = idxPage.pageNumber;
          	// Enum.GetValues returns the values in ascending order, so the scan visits pages in
          	// index order and reaches pageNumber last.
          	foreach( idxPage page in Enum.GetValues( typeof( idxPage ) ) )
          	{
          	    // Stops at pageNumber, which has no array slot. If no page matched, current stays
          	    // pageNumber and the Next and Back switches fall to their default branches.
          	    if( (int)page >= m_pages.Length )
          	    {
          	        break;
          	    }
          	    if( this.workPanel.Controls.Contains( m_pages[(int)page] ) )
          	    {
          	        current = page;
          	        break;
          	    }
          	}
            return current;
        }

        /// <summary>
        /// Hands the DTM's UI control to the OpenCommUI page before showing it. For any other page
        /// the control is ignored and this acts like the one-argument overload.
        /// </summary>
        private void setCurrentPage( idxPage page, Control control )
        {
            switch( page )
            {
                case idxPage.pageOpenCommUI:

                    ( (OpenCommUIControl)m_pages[(int)page] ).InitializeView( control );
                    break;

                default:
                    break;
            }

            setCurrentPage( page );
        }

        /// <summary>
        /// Refills the list on a DTM selection page before showing it. Other pages ignore dtms.
        /// </summary>
        private void setCurrentPage( idxPage page, IList<FdtContainer.IDtmProxy> dtms )
        {
            switch( page )
            {
                case idxPage.pageSelectCommDTM:

                    ( (SelectCommDTMControl)m_pages[(int)page] ).InitializeAndFillCommDTMList( dtms );
                    break;

                case idxPage.pageSelectDeviceDTM:

                    ( (SelectDeviceDTMControl)m_pages[(int)page] ).InitializeAndFillDeviceDTMList( dtms );
                    break;

                default:
                    break;
            }

            setCurrentPage( page );
        }

        /// <summary>
        /// All page changes end here. Clearing workPanel first keeps exactly one page in it, which
        /// getCurrentPage depends on.
        /// </summary>
        private void setCurrentPage( idxPage page )
        {
            // hide all pages
            workPanel.Controls.Clear();

            // show requested page (dynamic loading)
            workPanel.Controls.Add(m_pages[(int)page]);

            // Set the issue text
            ISelectControl sc = m_pages[(int)page] as ISelectControl;
            // Pages that do not implement ISelectControl get an empty header text, so an earlier
            // page's text never lingers.
            if( sc != null )
            {
                identPanel.LabelGroup.SpecText = sc.Issue;
            }
            else
            {
                identPanel.LabelGroup.SpecText = "";
            }

            // Allow or stop going "back"
            if( page == idxPage.pageSelectOperation )
            {
                backButton.Enabled = false;
            }
            else
            {
                backButton.Enabled = true;
            }
        }

        #endregion

        // the double click events on data grids are identical to a click on the "next" button
        private void CommDtmDataGridView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Passes null sender and args; nextButton_Click reads neither, so a double-click acts
            // exactly like pressing Next on that page.
            nextButton_Click( null, null );
        }

        private void deviceDtmDataGridView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            nextButton_Click( null, null );
        }

        /// <summary>
        /// Decides the next step from the shown page. It may show another page, build a project,
        /// open the comm DTM UI, or close the form.
        /// </summary>
        private void nextButton_Click(object sender, EventArgs e)
        {
            // The previous cursor is saved so the wait cursor can be put back at the end,
            // whichever branch was taken.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            Components.ICommonResourceService2 iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;

            switch( getCurrentPage() )
            {
                case idxPage.pageSelectOperation:

                    m_selectedOperation = ((SelectOperationControl)m_pages[(int)idxPage.pageSelectOperation]).getSelectedOption();

                    // Online and offline share the device DTM page; the chosen mode is read again
                    // later from m_selectedOperation.
                    if( m_selectedOperation == SelectOperationControl.selectedOperation.online || m_selectedOperation == SelectOperationControl.selectedOperation.offline )
                    {
                        // invoke "online" and "offline" mode in the same way
                        IList<FdtContainer.IDtmProxy> devDtms = m_dtmCatalogSupport.getDtmList( false );
                        setCurrentPage( idxPage.pageSelectDeviceDTM, devDtms );
                    }
                    else
                    {
                        // A project file run never reaches the DTM pages. If opening fails, the
                        // wizard stays on the first page, and openFdtProjectFile has already shown
                        // any message.
                        if( m_selectedOperation == SelectOperationControl.selectedOperation.projectFile )
                        {
                            string fileName = ((SelectOperationControl)m_pages[(int)idxPage.pageSelectOperation]).getProjectFile();
                            if( openFdtProjectFile( fileName ) == true )
                            {
                                m_takeOverProjectToFrame = true;
                                Close();
                            }
                        }
                    }

                    break;

                case idxPage.pageSelectCommDTM:

                    // getSelectedDTM returns null when nothing is chosen, and then Next does
                    // nothing on this page.
                    FdtContainer.IDtmProxy commDtm = ( (SelectCommDTMControl)m_pages[(int)idxPage.pageSelectCommDTM] ).getSelectedDTM();

                    if( commDtm != null )
                    {
                        m_commDTM = commDtm.Clone() as FdtContainer.IDtmProxy;

                        // constructFdtProject shows its own message when a DTM is missing; a false
                        // result leaves the wizard on this page.
                        if( constructFdtProject() )
                        {
                            // Offline finishes at once in device mode. Online opens the comm DTM's
                            // UI, and the page changes only when the container raises
                            // ActiveXControlOpened.
                            if( m_selectedOperation == SelectOperationControl.selectedOperation.offline )
                            {
                                startWorkspaceDeviceMode( m_deviceDTM );

                                // the project is completed, now it can be re-attached to the frame like it was opened from an .sdtxml project file.
                                m_takeOverProjectToFrame = true;
                                Close();
                            }
                            else
                            {
                                // Any other operation value leaves the project built but takes no
                                // further step.
                                if( m_selectedOperation == SelectOperationControl.selectedOperation.online )
                                {
                                    dtmUi_open();
                                }
                            }
                        }
                    }
                    break;

                case idxPage.pageSelectDeviceDTM:

                    FdtContainer.IDtmProxy deviceDtm = ( (SelectDeviceDTMControl)m_pages[(int)idxPage.pageSelectDeviceDTM] ).getSelectedDTM();

                    if( deviceDtm != null )
                    {
                        m_deviceDTM = deviceDtm.Clone() as FdtContainer.IDtmProxy;
                        // getDtmList sets this out flag; it only chooses which message is shown
                        // when no comm DTM is found.
                        bool showingCompatibleReducedList = false;

                        // get a list of compartible comm DTMs
                        IList<FdtContainer.IDtmProxy> commDtms =
                            m_selectedOperation == SelectOperationControl.selectedOperation.offline ?
                                                   m_dtmCatalogSupport.getDtmList( true, m_deviceDTM.BusCategories, false, out showingCompatibleReducedList ) :
                                                   m_dtmCatalogSupport.getDtmList( true, m_deviceDTM.BusCategories, true, out showingCompatibleReducedList );

                        // Zero compatible comm DTMs keeps the user on the device page with a
                        // message. The tip text is added only for the reduced-list case.
                        if( commDtms.Count == 0 )
                        {
                            if( showingCompatibleReducedList == true )
                            {
                                MessageBox.Show( iCommonResourceService.GetString( @"WizardForm.Message.NoCompatibleCommDtmForOnline@ALROTRA.WizardResourcesStrings" ) +
                                                 Environment.NewLine +
                                                 Environment.NewLine +
                                                 iCommonResourceService.GetString( @"WizardForm.Message.NoCompatibleCommDtmForOnlineTip@ALROTRA.WizardResourcesStrings" ) );
                            }
                            else
                            {
                                MessageBox.Show( iCommonResourceService.GetString( @"WizardForm.Message.NoCompatibleCommDtm@ALROTRA.WizardResourcesStrings" ) );
                            }
                        }
                        else
                        {
                            // Example: a single compatible comm DTM is used directly and the comm
                            // page is skipped; with three, the comm page lists all three. The same
                            // project build and mode step follow as on the comm page.
                            if( commDtms.Count == 1 )
                            {
                                m_commDTM = commDtms[0].Clone() as FdtContainer.IDtmProxy;
                                if( constructFdtProject() )
                                {
                                    if( m_selectedOperation == SelectOperationControl.selectedOperation.offline )
                                    {
                                        startWorkspaceDeviceMode( m_deviceDTM );

                                        // the project is completed, now it can be re-attached to the frame like it was opened from an .sdtxml project file.
                                        m_takeOverProjectToFrame = true;
                                        Close();
                                    }
                                    else
                                    {
                                        if( m_selectedOperation == SelectOperationControl.selectedOperation.online )
                                        {
                                            dtmUi_open();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                setCurrentPage( idxPage.pageSelectCommDTM, commDtms );
                            }
                        }
                    }

                    break;

                case idxPage.pageOpenCommUI:

                    // This page's Next button finishes the wizard the same way as the container's
                    // closing event.
                    CloseAndInitFrame();

                    break;

                default:
                    break;
            }

            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// Back reverses the Next flow. Pages are reused, so the earlier selection lists come back
        /// as they were.
        /// </summary>
        private void backButton_Click(object sender, EventArgs e)
        {
            switch( getCurrentPage() )
            {
                case idxPage.pageSelectCommDTM:
                    setCurrentPage( idxPage.pageSelectDeviceDTM );
                    break;

                case idxPage.pageSelectDeviceDTM:
                    setCurrentPage( idxPage.pageSelectOperation );
                    break;

                case idxPage.pageOpenCommUI:
                    dtmUI_close();
                    destructFdtProject();

                    // The comm list is fetched again to learn whether Next skipped the comm page.
                    // A count of 1 means it was skipped, so Back goes on to the device page.
                    IList<FdtContainer.IDtmProxy> commDtms = m_dtmCatalogSupport.getDtmList( true, m_deviceDTM.BusCategories );
                    if( commDtms.Count == 1 )
                    {
                        setCurrentPage( idxPage.pageSelectDeviceDTM );
                    }
                    else
                    {
                        setCurrentPage( idxPage.pageSelectCommDTM, commDtms );
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// invokes the UI (configuration) control of a communication dtm.
        /// </summary>
        private void dtmUi_open()
        {
            // Must run before the function is invoked so the wizard, not the mediator, receives
            // the ActiveXControlOpened event this call should cause.
            SwitchUiEventsToWizard();

            FdtContainer.XmlWrapper.IDtmFunction viewFunction = null;
            // Functions is read right after InitializeFunction and may still be null, in which
            // case the default standard function is used.
            m_commDTM.InitializeFunction();

            if( m_commDTM.Functions != null )
            {
                IList<FdtContainer.XmlWrapper.IAbstractBaseElement> entriesList = new List<FdtContainer.XmlWrapper.IAbstractBaseElement>();
                entriesList = m_commDTM.Functions.FunctionEntries;

                foreach( FdtContainer.XmlWrapper.IAbstractBaseElement elem in entriesList )
                {
                    FdtContainer.XmlWrapper.IDtmFunction func = elem as FdtContainer.XmlWrapper.IDtmFunction;
                    if( func != null )
                    {
                        // A function qualifies only if it has a GUI and its label equals
                        // m_DEF_WIZARDVIEW. If several match, the loop keeps the last one.
                        if( func.HasGui == true && func.Label == m_DEF_WIZARDVIEW )
                        {
                            viewFunction = func;
                        }
                    }
                }
            }

            // Cleared before each open so a connect request from an earlier UI session cannot
            // carry over; only a later progress event with m_DEF_CONNECT sets it again.
            m_connectAfterWizardEnd = false;
            if( viewFunction != null )
            {
                m_commDTM.InvokeFunction( viewFunction );
            }
            else
            {
                m_commDTM.InvokeDefaultStandardFunction();
            }
        }

        /// <summary>
        /// Reached only while the wizard holds the UI events. It keeps the invoke id for later
        /// closing and embeds the control on the OpenCommUI page.
        /// </summary>
        private void fdtContainer_ActiveXControlOpened( object sender, FdtContainer.ActiveXControlOpenedEventArgs e )
        {
            object control = e.Control;
            m_dtmUi_InvokeId = e.InvokeId;
            setCurrentPage( idxPage.pageOpenCommUI, (Control)control );
        }

        /// <summary>
        /// called to close a previously opend UI (configuration) control.
        /// </summary>
        private void dtmUI_close()
        {
            FdtContainer.ISyritiaFdtContainer fdtContainer = this.Site.GetService( typeof( FdtContainer.ISyritiaFdtContainer ) ) as FdtContainer.ISyritiaFdtContainer;

            // A null id means nothing is open, so this method can be called again after the UI has
            // closed, as FormClosed does after CloseAndInitFrame.
            if( m_dtmUi_InvokeId != null )
            {
                fdtContainer.CloseUIControl( m_dtmUi_InvokeId );
                m_dtmUi_InvokeId = null;
            }
        }

        /// <summary>
        /// Gives the UI events back to the mediator once the container reports the control closed.
        /// </summary>
        private void fdtContainer_ActiveXControlClosed( object sender, FdtContainer.ActiveXControlClosedEventArgs e )
        {
            SwitchUiEventsToContainer();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Within the framework an FDT project is mandatory. This helper function cleans the existing framework
        /// FDT project and adds the selected comm dtm and the selected device to it.
        /// after construction the device dtm should be opend with dtmUi_open
        /// </summary>
        /// <returns><c>true</c> if a new project has been created</returns>
        private bool constructFdtProject()
        {
            // The result is true only when mediator.NewProject succeeds. The AddChild results
            // below do not change it.
            bool constructed = false;

            Components.ICommonResourceService2 iCommonResourceService;

            if( m_commDTM == null )
            {
                iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;
                MessageBox.Show( iCommonResourceService.GetString( @"WizardForm.Message.NoCommDtmSelectec@ALROTRA.WizardResourcesStrings" ) );
            }
            else
            {
                if( m_deviceDTM == null )
                {
                    iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;
                    MessageBox.Show( iCommonResourceService.GetString( @"WizardForm.Message.NoDeviceDtmSelectec@ALROTRA.WizardResourcesStrings" ) );
                }
                else
                {
                    FdtMediator.IFdtMediator2 mediator = this.Site.GetService( typeof( FdtMediator.IFdtMediator2 ) ) as FdtMediator.IFdtMediator2;

                    // NewProject replaces the framework's current project, so whatever project was
                    // loaded is gone from here on.
                    if( mediator.NewProject() )
                    {
                        FdtContainer.ISyritiaFdtContainer fdtContainer = this.Site.GetService( typeof( FdtContainer.ISyritiaFdtContainer ) ) as FdtContainer.ISyritiaFdtContainer;

                        // The comm DTM goes directly under the project root, and the device DTM
                        // goes under one of its channels.
                        if( fdtContainer.AddChild( fdtContainer.Project, m_commDTM ) )
                        {
                            IList<FdtContainer.IFdtChannelProxy> channels = m_commDTM.GetListOfFdtChannelProxyUsableForAddOperation( m_deviceDTM );

                            // Tries each channel that the comm DTM reports as usable for this
                            // device, and stops at the first one where AddChild succeeds.
                            foreach( FdtContainer.IFdtChannelProxy childChannel in channels)
                            {
                                if( fdtContainer.AddChild( childChannel, m_deviceDTM ) )
                                {
                                    break;
                                }
                            }
                        }

                        constructed = true;
                    }
                }
            }

            return constructed;
        }

        /// <summary>
        /// opens a FDT Project File (.sdtxml) which has been selected before by the user
        /// </summary>
        private bool openFdtProjectFile( string projectFile )
        {
            // Null and empty names are both rejected with a message, and the wizard stays open.
            if( projectFile == null || projectFile.Length == 0)
            {
                Components.ICommonResourceService2 iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;
                MessageBox.Show( iCommonResourceService.GetString( @"WizardForm.Message.NoProjectFile@ALROTRA.WizardResourcesStrings" ) );
                return false;
            }
            else
            {
                FdtMediator.IFdtMediator2 mediator = this.Site.GetService( typeof( FdtMediator.IFdtMediator2 ) ) as FdtMediator.IFdtMediator2;

                // A failed open returns false without a message here, so the wizard stays on the
                // first page.
                if( mediator.OpenProject( projectFile ) )
                {
                    bool needsDeviceMode = false;
                    FdtContainer.ISyritiaFdtContainer fdtContainer = this.Site.GetService( typeof( FdtContainer.ISyritiaFdtContainer ) ) as  FdtContainer.ISyritiaFdtContainer;
                    FdtContainer.IProject project = fdtContainer.Project;

                    FdtContainer.IProjectNode lastNode = null;
                    // Walks down from the project while each node has exactly one child. Example:
                    // project, one comm DTM, one device DTM ends with lastNode at the device DTM.
                    // A project with two top-level children stops at once and lastNode stays null.
                    for( FdtContainer.IProjectNode node = getChildNodeIfOnlyOne( project ); node != null; node = getChildNodeIfOnlyOne( node ) ) {
                        FdtContainer.NodeType nt = node.GetNodeType();
                        lastNode = node;
                    }

                    // Device mode is chosen only when that single-child chain ends at a device
                    // DTM; every other layout opens in project mode.
                    if( lastNode != null )
                    {
                        if( lastNode.GetNodeType() == FdtContainer.NodeType.Dtm )
                        {
                            FdtContainer.IDtmProxy dtm = lastNode as FdtContainer.IDtmProxy;
                            if( dtm != null )
                            {
                                if( dtm.DtmType == FdtContainer.DtmType.DeviceDtm )
                                {
                                    startWorkspaceDeviceMode( dtm );
                                    needsDeviceMode = true;
                                }
                            }
                        }
                    }

                    if( needsDeviceMode == false)
                    {
                        startWorkspaceProjectMode();
                    }
                }
                else
                {
                    return false;
                }
            }
            // True means the project opened, whichever workspace mode was chosen.
            return true;
        }

        // help function used for "object model navigation"
        private FdtContainer.IProjectNode getChildNodeIfOnlyOne( FdtContainer.IProjectNode node )
        {
            // Returns the only child, or null when there are zero or several children. The null
            // ends the chain walk in openFdtProjectFile.
            ReadOnlyCollection<FdtContainer.IProjectNode> children = node.Children;
            FdtContainer.IProjectNode result = null;
            if( children.Count == 1 )
            {
                foreach( FdtContainer.IProjectNode child in children )
                {
                    result = child;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Called after the wizard has finished, then the FDT Project created should directly opened in the Workspace Device Mode to provide the "standard FDT look & feel".
        /// The below framework interfaces are used.
        /// </summary>
        private void startWorkspaceDeviceMode( FdtContainer.IDtmProxy dtm )
        {
            UIFramework.IWorkspaceManagement iWorkspaceManagement = this.GetService( typeof( UIFramework.IWorkspaceManagement ) ) as UIFramework.IWorkspaceManagement;

            foreach( UIFramework.IWorkspace workspace in iWorkspaceManagement.Workspaces )
            {
                // Picks the workspace by its system name. If none has that name, the active
                // workspace is not changed, but the DTM function and selection below still run.
                if( workspace.SystemName == @"__DeviceMode" )
                {
                    // An exception from ResetWorkspace is ignored, so the workspace is activated
                    // even when the reset fails.
                    try
                    {
                        iWorkspaceManagement.ResetWorkspace( workspace );
                    }
                    catch( Exception )
                    {
                    }
                    iWorkspaceManagement.ActiveWorkspace = workspace;
                    break;
                }
            }

            // Runs the DTM's default standard function and then makes the DTM the framework's
            // selected object.
            dtm.InvokeDefaultStandardFunction();

            UIFramework.IUIFramework2 iUIFramework = this.Site.GetService( typeof( UIFramework.IUIFramework2 ) ) as UIFramework.IUIFramework2;
            if( iUIFramework != null )
            {
                iUIFramework.SelectedObject = new UIFramework.SelectionObject( dtm );
            }
        }

        /// <summary>
        /// Like startWorkspaceDeviceMode, but it only activates the project-mode workspace and
        /// invokes no DTM function.
        /// </summary>
        private void startWorkspaceProjectMode()
        {
            UIFramework.IWorkspaceManagement iWorkspaceManagement = this.GetService( typeof( UIFramework.IWorkspaceManagement ) ) as UIFramework.IWorkspaceManagement;

            foreach( UIFramework.IWorkspace workspace in iWorkspaceManagement.Workspaces )
            {
                if( workspace.SystemName == @"__ProjectMode" )
                {
                    try
                    {
                        iWorkspaceManagement.ResetWorkspace( workspace );
                    }
                    catch( Exception )
                    {
                    }
                    iWorkspaceManagement.ActiveWorkspace = workspace;
                    break;
                }
            }
        }

        /// <summary>
        /// Destruct the existing framework FDT project
        /// The below framework interfaces are used.
        /// </summary>
        private void destructFdtProject()
        {
            FdtMediator.IFdtMediator2 mediator = this.Site.GetService( typeof( FdtMediator.IFdtMediator2 ) ) as FdtMediator.IFdtMediator2;

            // Disable interaction while we create a new project for the wizzard procedure
            bool interactive = mediator.InteractiveMode;
            // Interactive mode is switched off only around NewProject, and the previous value is
            // restored after it.
            mediator.InteractiveMode = false;

            mediator.NewProject();

            // restore the old interactive mode
            mediator.InteractiveMode = interactive;
        }

        /// <summary>
        /// Wizard window has been closed
        /// </summary>
        private void WizardForm_FormClosed( object sender, FormClosedEventArgs e )
        {
            // make sure the wizards DTM UI communication windows are closed
            dtmUI_close();

            // only destruct the to be created project if it was not taken over to the framework
            if( m_takeOverProjectToFrame == false )
            {
                destructFdtProject();
            }

            // reset switches
            SwitchUiEventsToContainer();
        }

        private void WizardForm_Shown( object sender, EventArgs e )
        {
            // Setting TopMost on and then off brings the window to the front without leaving it
            // always on top.
            Activate();

            TopMost = true;
            TopMost = false;
        }

        /// <summary>
        /// Switch UI-Events handling from FDT-Framework to wizard
        /// </summary>
        private void SwitchUiEventsToWizard()
        {
            // The flag check makes repeated calls harmless: handlers are added once, and the
            // mediator is detached only once.
            if( m_UiEventsHasWizard == false )
            {
                FdtMediator.IFdtMediator2 mediator = this.Site.GetService( typeof( FdtMediator.IFdtMediator2 ) ) as FdtMediator.IFdtMediator2;
                FdtMediator.IFdtMediatorUIEvents iFdtMediatorUIEvents = mediator as FdtMediator.IFdtMediatorUIEvents;
                // When the mediator does not implement IFdtMediatorUIEvents, the wizard subscribes
                // anyway and the mediator is not detached.
                if( iFdtMediatorUIEvents != null )
                {
                    iFdtMediatorUIEvents.DetachSyritiaFdtContainerUiEvents();
                }

                // now register ourselves
                FdtContainer.ISyritiaFdtContainer fdtContainer = this.Site.GetService( typeof( FdtContainer.ISyritiaFdtContainer ) ) as FdtContainer.ISyritiaFdtContainer;
                // The Opened, Closing and Closed handlers carry the online flow. ProgressChanged
                // locks the buttons while the DTM is busy.
                fdtContainer.ActiveXControlOpened  += fdtContainer_ActiveXControlOpened;
                fdtContainer.ActiveXControlClosed  += fdtContainer_ActiveXControlClosed;
                fdtContainer.ActiveXControlClosing += fdtContainer_ActiveXControlClosing;
                fdtContainer.ActiveXControlPreOpen += fdtContainer_ActiveXControlPreOpen;
                // event update to disable user input while wizard in interaction
                fdtContainer.ProgressChanged += new EventHandler<FdtContainer.ProgressChangedEventArgs>( fdtContainer_ProgressChanged );

                // Set last, after every subscription, so SwitchUiEventsToContainer undoes exactly
                // these.
                m_UiEventsHasWizard = true;
            }
        }

        /// <summary>
        /// Switch UI-Events handling from wizard to FDT-Framework
        /// </summary>
        private void SwitchUiEventsToContainer()
        {
            // The flag check makes this safe to call from FormClosed even when the wizard never
            // took the events.
            if( m_UiEventsHasWizard == true )
            {
                // forget ourselves
                FdtContainer.ISyritiaFdtContainer fdtContainer = this.Site.GetService( typeof( FdtContainer.ISyritiaFdtContainer ) ) as FdtContainer.ISyritiaFdtContainer;

                // Removing with a new delegate still works for ProgressChanged, because delegates
                // compare equal when their target and method match.
                fdtContainer.ActiveXControlOpened  -= fdtContainer_ActiveXControlOpened;
                fdtContainer.ActiveXControlClosed  -= fdtContainer_ActiveXControlClosed;
                fdtContainer.ActiveXControlClosing -= fdtContainer_ActiveXControlClosing;
                fdtContainer.ActiveXControlPreOpen -= fdtContainer_ActiveXControlPreOpen;
                // event update to disable user input while wizard in interaction
                fdtContainer.ProgressChanged -= new EventHandler<FdtContainer.ProgressChangedEventArgs>( fdtContainer_ProgressChanged );

                // now register the container itself
                FdtMediator.IFdtMediator2 mediator = this.Site.GetService( typeof( FdtMediator.IFdtMediator2 ) ) as FdtMediator.IFdtMediator2;
                FdtMediator.IFdtMediatorUIEvents iFdtMediatorUIEvents = mediator as FdtMediator.IFdtMediatorUIEvents;
                // The mediator's container handling is attached again only after the wizard's
                // handlers have been removed.
                if( iFdtMediatorUIEvents != null )
                {
                    iFdtMediatorUIEvents.AttachSyritiaFdtContainerUiEvents();
                }

                m_UiEventsHasWizard = false;
            }
        }

        /// <summary>
        /// Subscribed and unsubscribed with the other handlers, but it does nothing.
        /// </summary>
        private void fdtContainer_ActiveXControlPreOpen( object sender, FdtContainer.ActiveXControlPreOpenEventArgs e )
        {
        }

        /// <summary>
        /// Wizard is ready ... UI-Control configuration dialog has been closed
        /// The below framework interfaces are used.
        /// </summary>
        private void fdtContainer_ActiveXControlClosing( object sender, FdtContainer.ActiveXControlClosingEventArgs e )
        {
            // The event may arrive on another thread, and CloseAndInitFrame touches controls and
            // closes the form, so the call is marshalled to the UI thread.
            if( InvokeRequired )
            {
                Invoke( (Action)(() => {
                                        CloseAndInitFrame();
                                   }
                                )
                );
            }
            else
            {
                CloseAndInitFrame();
            }
        }

        /// <summary>
        /// catch update/progress events and use it for locking user input
        /// while the wizard is communicating
        /// </summary>
        private void fdtContainer_ProgressChanged( object sender, FdtContainer.ProgressChangedEventArgs e )
        {
            // update-signals could be the WizardView function ...
            try
            {
                // Only progress texts containing the wizard-view label are acted on; all other
                // progress is ignored. A null Text throws here and ends in the catch block, which
                // re-enables the buttons.
                if( e.Text.Contains( m_DEF_WIZARDVIEW ) == true )
                {
                    // ... and maybe led our DeviceDtm into activity ...
                    if( e.Percent < e.Max ) // ... then disable the wizard next button while communicating
                    {
                        // Example: Percent 40 with Max 100 disables all three buttons. At Percent
                        // 100 with Max 100 they are enabled again and the connect flag is
                        // recalculated.
                        nextButton.Enabled   = false;
                        backButton.Enabled   = false;
                        cancelButton.Enabled = false;
                    }
                    else
                    {
                        nextButton.Enabled   = true;
                        backButton.Enabled   = true;
                        cancelButton.Enabled = true;

                        // keep in mind that Connect should be used to "connect" to the device
                        if( e.Text.Contains( m_DEF_CONNECT ) == true )
                        {
                            m_connectAfterWizardEnd = true;
                        }
                        else
                        {
                            m_connectAfterWizardEnd = false;
                        }
                    }

                    // enforce the DeviceDtm to disable the Next button, e.g. can't coerce the user to change a bad configured parameter
                    if( e.Text.Contains( m_DEF_NEXT_DISABLE ) == true )
                    {
                        nextButton.Enabled = false;
                    }

                    // The enable check comes after the disable check, so a text containing both
                    // substrings leaves Next enabled.
                    if( e.Text.Contains( m_DEF_NEXT_ENABLE ) == true )
                    {
                        nextButton.Enabled = true;
                    }
                }
            }
            catch( Exception )
            {
                // On any failure the buttons are unlocked so the user is never left without a way
                // forward, back or out.
                nextButton.Enabled   = true;
                backButton.Enabled   = true;
                cancelButton.Enabled = true;
            }
        }

        /// <summary>
        /// close the wizard and take over the in wizard opend FDT Project to the framework.
        /// </summary>
        private void CloseAndInitFrame()
        {
            // make sure the wizards DTM UI communication windows are closed
            dtmUI_close();

            // We have to initialize the workspace AFTER we closed the device dtm user GUI to ensure setting the focus to the "ourselves back"
            startWorkspaceDeviceMode( m_deviceDTM );

            // The flag is set by the last completed wizard-view progress text that contained
            // m_DEF_CONNECT, and dtmUi_open clears it.
            if( m_connectAfterWizardEnd == true )
            {
                // succeeded ? imediatley change to "online" i.e. to the "Device Connect"
                // this can't be done here - we have to use the UIFramework to emulate a standard like behavior ...
                UIFramework.ISyritiaCommandManager iSyritiaCommandManager = this.GetService( typeof( UIFramework.ISyritiaCommandManager ) ) as UIFramework.ISyritiaCommandManager;

                if( iSyritiaCommandManager != null )
                {
                    // Runs the framework's connect command by name, as if the user chose it. It is
                    // skipped when the command manager service is missing.
                    iSyritiaCommandManager.Execute( @"Device.Connect", null, null );
                }
            }
            // now take over
            m_takeOverProjectToFrame = true;
            // The flag must be set before Close(), because FormClosed reads it to decide whether
            // to discard the project.
            Close();
        }

        /// <summary>
        /// Starts the special init function of the device dtm without opening its UI.
        /// </summary>
        private void startDtmTciInitFunction(FdtContainer.IDtmProxy dtm )
        {
            // Same search as in dtmUi_open, but with a fixed label and no HasGui check. When
            // nothing matches, nothing is invoked and there is no fallback.
            FdtContainer.XmlWrapper.IDtmFunction initFunction = null;
            dtm.InitializeFunction();

            if( dtm.Functions != null )
            {
                IList<FdtContainer.XmlWrapper.IAbstractBaseElement> entriesList = new List<FdtContainer.XmlWrapper.IAbstractBaseElement>();
                entriesList = dtm.Functions.FunctionEntries;

                foreach( FdtContainer.XmlWrapper.IAbstractBaseElement elem in entriesList )
                {
                    FdtContainer.XmlWrapper.IDtmFunction func = elem as FdtContainer.XmlWrapper.IDtmFunction;
                    if( func != null )
                    {
                        if( func.Label == @"LAS.RS6045.TCI.START.C2INIT" )
                        {
                            initFunction = func;
                        }
                    }
                }
            }

            if( initFunction != null )
            {
                dtm.InvokeFunction( initFunction );
            }
        }

        /// <summary>
        /// Builds a project from DTMs chosen by fixed ProgIds, without any wizard page, so it also
        /// works on an instance from the noUI constructor.
        /// </summary>
        public void TCI_createProjektRSL400()
        {
            // Cleared first so that leftover selections from an earlier run cannot pass
            // constructFdtProject's null checks.
            m_deviceDTM = null;
            m_commDTM   = null;

            // The first device DTM in the list whose ProgId matches exactly is used.
            IList<FdtContainer.IDtmProxy> dtms = m_dtmCatalogSupport.getDtmList( false );
            foreach( FdtContainer.IDtmProxy dtm in dtms )
            {
                if( dtm.ProgId.Equals( @"Las.FDT.RS6045DTM" ) )
                {
                    m_deviceDTM = dtm.Clone() as FdtContainer.IDtmProxy;
                    break;
                }
            }

            // Uses TopMostMessageBox, not this form's MessageBox, since the form may never have
            // been shown.
            if( m_deviceDTM == null )
            {
                Components.ICommonResourceService2 iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;
                // do not use the MessageBox of this window - because we might not have a window - use the static global one ...
                TopMostMessageBox.Show( iCommonResourceService.GetString( @"WizardForm.Message.Tci.NoDeviceDtm@ALROTRA.WizardResourcesStrings" ),
                                  "Sensor Studio - TCI",
                                  MessageBoxIcon.Error );
            }
            else
            {
                bool showingReducedList = false;
                // The comm DTM is searched only among entries listed as compatible with the device
                // DTM's bus categories.
                IList<FdtContainer.IDtmProxy> commDtms = m_dtmCatalogSupport.getDtmList( true, m_deviceDTM.BusCategories, false, out showingReducedList );
                foreach( FdtContainer.IDtmProxy commDtm in commDtms )
                {
                    if( commDtm.ProgId.Equals( @"Las.FDT.StdCommDTM" ) )
                    {
                        m_commDTM = commDtm.Clone() as FdtContainer.IDtmProxy;
                        break;
                    }
                }

                // Ends without building a project when the required comm DTM is not in the
                // compatible list.
                if( m_commDTM == null )
                {
                    Components.ICommonResourceService2 iCommonResourceService = this.Site.GetService( typeof( Components.ICommonResourceService2 ) ) as Components.ICommonResourceService2;
                    // do not use the MessageBox of this window - because we might not have a window - use the static global one ...
                    TopMostMessageBox.Show( iCommonResourceService.GetString( @"WizardForm.Message.Tci.NoCommDtm@ALROTRA.WizardResourcesStrings" ),
                                      "Sensor Studio - TCI",
                                      MessageBoxIcon.Error );
                }
                else
                {
                    // The init function runs before switching to device mode, and device mode then
                    // invokes the DTM's default function.
                    if( constructFdtProject() )
                    {
                        startDtmTciInitFunction( m_deviceDTM );
                        startWorkspaceDeviceMode( m_deviceDTM );
                    }
                    else
                    {
                        // On failure the framework is left with an empty new project, not a partly
                        // built one.
                        destructFdtProject();
                    }
                }
            }
        }
    }
}
