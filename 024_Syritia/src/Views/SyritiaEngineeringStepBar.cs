/*
 * Builds a docked bar with one button per engineering step from ISyritiaEngineeringStepManagement,
 * and keeps each button's highlight in line with the manager's loaded and closed events.
 * Initialize must run once after the control is sited. It looks up services, reads configuration,
 * picks an orientation from Dock, creates the buttons and lays them out, and only then sets the
 * flag that lets OnLayout work. On each layout the bar checks whether the buttons overflow; if so
 * it shows two EngineeringStepScrollButton arrows and computes a window of visible button indices,
 * which the scroll handlers share. EngineeringStepButton paints the active and hover states, and
 * EngineeringStepScrollButton draws a triangle arrow.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Components.Internal;
using Syritia.Internal.Views;
using Syritia.Project;
using Syritia.UIFramework;

namespace Syritia.Views
{
    /// <summary>
    /// The configuration key given here is the same string readConfiguration passes to
    /// ReadConfiguration, so both must change together.
    /// </summary>
    [SyritiaComponentConfiguration("Syritia.EngineeringStepUI", typeof(SyritiaEngineeringStepBarConfiguration))]
    [SuppressMessage("Syritia.Localization", "SYRITIA1000:NotLocalizable")]
    public class SyritiaEngineeringStepBar : UserControl, IControlBarControl
    {
        #region field declarations
        /// <summary>
        /// Required: Initialize throws if this service is missing, and later code uses it without
        /// checking for null.
        /// </summary>
        private ISyritiaEngineeringStepManagement engineeringStepManager = null;
        private ICommonResourceService2 resourceService = null;
        /// <summary>
        /// Optional: when absent, updateVisibility ignores the active-solution condition.
        /// </summary>
        private ISolutionManagerService solutionManager = null;
        private SyritiaEngineeringStepBarConfiguration engineeringStepBarConfiguration = null;
        /// <summary>
        /// Stays false until Initialize has created the buttons; OnLayout and
        /// performEngineeringStepButtonsLayout return early while it is false, because the panel
        /// and buttons are still null.
        /// </summary>
        private bool initialized = false;
        private bool gradientBackground = false;
        private Size buttonSize = new Size(32, 32);
        /// <summary>
        /// Used when Dock is neither a side nor top/bottom (for example Fill or None), since
        /// Initialize only overrides it for those four docks.
        /// </summary>
        private Orientation orientation = Orientation.Vertical;
        private Size indent = new Size(1, 1);
        private Color backgroundGradientStartColor = Color.White;
        private Color backgroundGradientEndColor = Color.White;
        private LinearGradientMode backgroundGradientMode = LinearGradientMode.Horizontal;
        private Panel engineeringStepButtonPanel = null;
        /// <summary>
        /// Buttons are kept in the manager's step order. Indices into this list are what the first,
        /// last and active index fields refer to.
        /// </summary>
        private ArrayList engineeringStepButtons = new ArrayList();
        /// <summary>
        /// Maps a step's SystemName to its button so that the manager's events, which carry a step,
        /// can find the button without scanning the list.
        /// </summary>
        private Hashtable engineeringStepNameToButton = new Hashtable();
        private EngineeringStepScrollButton scrollForwardButton = null;
        private EngineeringStepScrollButton scrollBackwardButton = null;
        /// <summary>
        /// Total length of all buttons plus their indents, cached once in initializeButtons. The
        /// scroll-button layout compares it with the client size to decide whether to show the
        /// arrows.
        /// </summary>
        private Size totalSizeNeeded = new Size(1, 1);
        private int scrollButtonSize = 20;
        /// <summary>
        /// Inclusive index range of buttons currently shown. It is recomputed by the button layout
        /// methods and moved by the scroll handlers.
        /// </summary>
        private int firstVisibleEngineeringStepButtonIndex = 0;
        private int lastVisibleEngineeringStepButtonIndex = 0;
        /// <summary>
        /// Set from the loaded event. With ensureActiveButtonVisible, layout scrolls the window so
        /// that this index falls inside it.
        /// </summary>
        private int activeEngineeringStepButtonIndex = 0;
        #endregion

        public SyritiaEngineeringStepBar()
        {
            InitializeComponent();
        }

        public void Initialize()
        {
            // Services come from the control's Site through GetService, so the bar must be sited
            // before Initialize is called.
            engineeringStepManager = GetService(typeof(ISyritiaEngineeringStepManagement)) as ISyritiaEngineeringStepManagement;
            if (engineeringStepManager == null)
            {
                throw new ServiceNotFoundException("IEngineeringStepManagement not found in EngineeringStepBar");
            }

            resourceService = GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
            if (resourceService == null)
            {
                throw new ServiceNotFoundException("ICommonResourceService2 not found in EngineeringStepBar");
            }

            // These subscriptions are made before the buttons exist. The handlers tolerate this by
            // looking steps up in the name table, which is empty until initializeButtons fills it.
            engineeringStepManager.EngineeringStepLoaded += engineeringStepManager_EngineeringStepLoaded;
            engineeringStepManager.EngineeringStepClosed += engineeringStepManager_EngineeringStepClosed;

            solutionManager = GetService(typeof(ISolutionManagerService)) as ISolutionManagerService;
            if (solutionManager != null)
            {
                solutionManager.ActiveSolutionChanged += solutionManager_ActiveSolutionChanged;
            }

            // Must follow the resource service lookup, because a background image name is resolved
            // through resourceService. It must also precede initializeButtons, which reads sizes
            // and styles from the configuration.
            readConfiguration();

            // Orientation follows the dock side: top or bottom gives a horizontal row, left or
            // right gives a vertical column.
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
            {
                orientation = Orientation.Horizontal;
            }
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
            {
                orientation = Orientation.Vertical;
            }

            initializeButtons();

            // The gradient runs along the bar's long axis, so a horizontal bar gets a horizontal
            // gradient.
            if (orientation == Orientation.Horizontal)
            {
                initializeHorizontalLayout();
                backgroundGradientMode = LinearGradientMode.Horizontal;
            }
            else
            {
                initializeVerticalLayout();
                backgroundGradientMode = LinearGradientMode.Vertical;
            }
            // Sets Visible before initialized becomes true; any layout raised by that change still
            // returns early in OnLayout.
            updateVisibility();
            initialized = true;
        }

        /// <summary>
        /// Creates the two scroll arrows (hidden until overflow), the panel that clips the step
        /// buttons, and one configured button per step. It then resets the visible window and
        /// caches the total length needed.
        /// </summary>
        private void initializeButtons()
        {
            scrollBackwardButton = new EngineeringStepScrollButton();
            scrollBackwardButton.Visible = false;
            scrollBackwardButton.FlatStyle = engineeringStepBarConfiguration.FlatStyle;
            scrollBackwardButton.Click += scrollBackwardButton_Click;
            // The arrows are children of the bar itself, not of the panel, so they stay put while
            // step buttons are shown or hidden inside the panel.
            Controls.Add(scrollBackwardButton);

            scrollForwardButton = new EngineeringStepScrollButton();
            scrollForwardButton.Visible = false;
            scrollForwardButton.FlatStyle = engineeringStepBarConfiguration.FlatStyle;
            scrollForwardButton.Click += scrollForwardButton_Click;
            Controls.Add(scrollForwardButton);

            engineeringStepButtonPanel = new Panel();
            engineeringStepButtonPanel.BackColor = Color.Transparent;
            Controls.Add(engineeringStepButtonPanel);

            foreach (ISyritiaEngineeringStep syritiaEngineeringStep in engineeringStepManager.EngineeringSteps)
            {
                EngineeringStepButton engineeringStepButton = new EngineeringStepButton(syritiaEngineeringStep, engineeringStepManager);
                // The button is given the bar's Site so it can later fetch the resource service
                // itself when its step's icon name changes.
                engineeringStepButton.Site = Site;
                // A null DisplayName becomes an empty caption.
                engineeringStepButton.Text = (syritiaEngineeringStep.DisplayName != null) ? syritiaEngineeringStep.DisplayName : "";
                engineeringStepButton.TextAlign = engineeringStepBarConfiguration.TextAlignment;
                engineeringStepButton.FlatStyle = engineeringStepBarConfiguration.FlatStyle;
                if (syritiaEngineeringStep.IconName != null && resourceService != null)
                {
                    Icon icon = resourceService.GetIcon(syritiaEngineeringStep.IconName, CultureInfo.CurrentUICulture);
                    if (icon != null)
                    {
                        engineeringStepButton.Image = icon.ToBitmap();
                        engineeringStepButton.ImageAlign = engineeringStepBarConfiguration.IconAlignment;
                    }
                }
                // No tooltip is created for an empty text or a text that is exactly "#".
                if (!string.IsNullOrEmpty(syritiaEngineeringStep.ToolTipText) && syritiaEngineeringStep.ToolTipText != "#")
                {
                    // A separate ToolTip instance is made for every button that has tooltip text.
                    ToolTip toolTip = new ToolTip();
                    toolTip.AutoPopDelay = 5000;
                    toolTip.InitialDelay = 1500;
                    toolTip.ReshowDelay = 500;
                    toolTip.ShowAlways = true;
                    toolTip.SetToolTip(engineeringStepButton, syritiaEngineeringStep.ToolTipText);
                }
                // Only the step that is the manager's ActiveEngineeringStep at creation time
                // starts highlighted; later changes arrive through the event handlers.
                engineeringStepButton.Active = (engineeringStepManager.ActiveEngineeringStep == syritiaEngineeringStep);
                engineeringStepButton.Enabled = syritiaEngineeringStep.Enabled;
                engineeringStepButton.Size = buttonSize;
                engineeringStepButton.Click += new EventHandler(engineeringStepButton_Click);
                engineeringStepButtonPanel.Controls.Add(engineeringStepButton);
                engineeringStepButtons.Add(engineeringStepButton);
                // Hashtable.Add throws on a duplicate or null key, so every step needs a distinct,
                // non-null SystemName or Initialize fails here.
                engineeringStepNameToButton.Add(syritiaEngineeringStep.SystemName, engineeringStepButton);
            }

            firstVisibleEngineeringStepButtonIndex = 0;
            // For zero steps this is -1, and the layout loops simply do nothing.
            lastVisibleEngineeringStepButtonIndex = engineeringStepButtons.Count - 1;

            // Optimization: memorize total size needed
            totalSizeNeeded.Width = engineeringStepButtons.Count * (buttonSize.Width + indent.Width);
            // Example: 5 buttons of 32x32 with a 1x1 indent need 5*33 = 165 pixels in either
            // direction; only the component matching the orientation is used later.
            totalSizeNeeded.Height = engineeringStepButtons.Count * (buttonSize.Height + indent.Height);
        }

        /// <summary>
        /// Falls back to a default configuration object when the configuration service is missing
        /// or ReadConfiguration throws. It then copies sizes and colours into fields and chooses a
        /// gradient or an image background.
        /// </summary>
        private void readConfiguration()
        {
            ISyritiaConfigurationService syritiaConfigurationService = GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
            if (syritiaConfigurationService == null)
            {
                engineeringStepBarConfiguration = new SyritiaEngineeringStepBarConfiguration();
            }
            else
            {
                try
                {
                    engineeringStepBarConfiguration = syritiaConfigurationService.ReadConfiguration("Syritia.EngineeringStepUI") as SyritiaEngineeringStepBarConfiguration;
                }
                catch
                {
                    engineeringStepBarConfiguration = new SyritiaEngineeringStepBarConfiguration();
                }
            }

            buttonSize = new Size(engineeringStepBarConfiguration.Width, engineeringStepBarConfiguration.Height);
            indent = new Size(engineeringStepBarConfiguration.IndentWidth, engineeringStepBarConfiguration.IndentHeight);
            backgroundGradientStartColor = engineeringStepBarConfiguration.BackgroundGradientStartColor;
            backgroundGradientEndColor = engineeringStepBarConfiguration.BackgroundGradientEndColor;

            // Different start and end colours switch on the gradient painted in OnPaintBackground,
            // and the background image is then ignored. Equal colours leave the image, if one is
            // named, or the default background.
            if (backgroundGradientStartColor != backgroundGradientEndColor)
            {
                gradientBackground = true;
            }
            else if (!string.IsNullOrEmpty(engineeringStepBarConfiguration.BackgroundImageName))
            {
                BackgroundImage = resourceService.GetImage(engineeringStepBarConfiguration.BackgroundImageName, CultureInfo.CurrentUICulture);
                BackgroundImageLayout = engineeringStepBarConfiguration.BackgroundImageLayout;
            }
        }

        /// <summary>
        /// Marks the loaded step's button active only if the step is enabled, and records its index
        /// so the next layout can scroll it into view. Steps with no button are ignored.
        /// </summary>
        private void engineeringStepManager_EngineeringStepLoaded(object sender, SyritiaEngineeringStepEventArgs e)
        {
            if (e.EngineeringStep == null)
            {
                return;
            }

            // Other buttons are not cleared here; a button loses its highlight only through the
            // closed handler or its own EnabledChanged handler.
            if (engineeringStepNameToButton.ContainsKey(e.EngineeringStep.SystemName))
            {
                EngineeringStepButton button = engineeringStepNameToButton[e.EngineeringStep.SystemName] as EngineeringStepButton;
                button.Active = e.EngineeringStep.Enabled;
                // The index is recorded even when the step is disabled and the button stays
                // inactive.
                activeEngineeringStepButtonIndex = engineeringStepButtons.IndexOf(button);
            }
        }

        /// <summary>
        /// Clears the highlight on the closed step's button. It does not change
        /// activeEngineeringStepButtonIndex, so the next layout still scrolls toward that button.
        /// </summary>
        private void engineeringStepManager_EngineeringStepClosed(object sender, SyritiaEngineeringStepEventArgs e)
        {
            if (e.EngineeringStep == null)
            {
                return;
            }

            if (engineeringStepNameToButton.ContainsKey(e.EngineeringStep.SystemName))
            {
                EngineeringStepButton button = engineeringStepNameToButton[e.EngineeringStep.SystemName] as EngineeringStepButton;
                button.Active = false;
            }
        }

        /// <summary>
        /// Only asks the manager to switch steps; the button's highlight is updated when the
        /// manager's events come back to the handlers above.
        /// </summary>
        private void engineeringStepButton_Click(object sender, EventArgs e)
        {
            EngineeringStepButton engineeringStepButton = sender as EngineeringStepButton;
            if (engineeringStepButton != null)
            {
                engineeringStepManager.ActiveEngineeringStep = engineeringStepButton.EngineeringStep;
            }
        }

        /// <summary>
        /// Moves the window back by one button. The guard keeps the first index from going below
        /// zero.
        /// </summary>
        private void scrollBackwardButton_Click(object sender, EventArgs e)
        {
            if (firstVisibleEngineeringStepButtonIndex > 0)
            {
                firstVisibleEngineeringStepButtonIndex--;
                // Runs the layout without ensureActiveButtonVisible, so the user can scroll the
                // active button out of view.
                performEngineeringStepButtonsLayout();
            }
        }

        /// <summary>
        /// Moves the window forward by one button. The button layout then clamps the window at the
        /// end of the list, so repeated clicks stop once the last button is shown.
        /// </summary>
        private void scrollForwardButton_Click(object sender, EventArgs e)
        {
            if (lastVisibleEngineeringStepButtonIndex < engineeringStepButtons.Count)
            {
                firstVisibleEngineeringStepButtonIndex++;
                performEngineeringStepButtonsLayout();
            }
        }

        /// <summary>
        /// The bar hides itself while no solution is active; see updateVisibility.
        /// </summary>
        private void solutionManager_ActiveSolutionChanged(object sender, EventArgs e)
        {
            updateVisibility();
        }

        #region methods for layout processing

        /// <summary>
        /// Places the arrows and panel for the current client size, then positions the step buttons
        /// and forces the active one into the window. The arrow layout must run first because it
        /// sets the panel size from which the button count is derived.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (!initialized)
            {
                return;
            }
            if (orientation == Orientation.Horizontal)
            {
                performHorizontalScrollButtonLayout();
                performHorizontalEngineeringStepButtonLayout(true);
            }
            else
            {
                performVerticalScrollButtonLayout();
                performVerticalEngineeringStepButtonLayout(true);
            }
            // Update repaints at once instead of waiting for the next paint message.
            Invalidate();
            Update();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            if (gradientBackground)
            {
                // A zero-width or zero-height client rectangle is skipped, because a
                // LinearGradientBrush cannot be built from an empty rectangle.
                if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
                {
                    using (LinearGradientBrush gb = new LinearGradientBrush(this.ClientRectangle, backgroundGradientStartColor, backgroundGradientEndColor, backgroundGradientMode))
                    {
                        e.Graphics.FillRectangle(gb, ClientRectangle);
                    }
                }
            }
            else
            {
                base.OnPaintBackground(e);
            }
        }

        /// <summary>
        /// Fixes the bar height and the cross-axis positions of the arrows and the panel. Positions
        /// along the bar depend on the client width and are set in
        /// performHorizontalScrollButtonLayout. Example: 32-pixel buttons with indent 1 give a bar
        /// 34 pixels high.
        /// </summary>
        private void initializeHorizontalLayout()
        {
            this.Height = buttonSize.Height + 2 * indent.Height;
            scrollBackwardButton.Direction = ScrollButton.Left;
            scrollBackwardButton.Height = buttonSize.Height;
            scrollBackwardButton.Width = scrollButtonSize;
            scrollBackwardButton.Location = new Point(0, indent.Height);
            scrollForwardButton.Direction = ScrollButton.Right;
            scrollForwardButton.Height = buttonSize.Height;
            scrollForwardButton.Width = scrollButtonSize;
            scrollForwardButton.Top = indent.Height;
            engineeringStepButtonPanel.Top = indent.Height;
            engineeringStepButtonPanel.Height = buttonSize.Height;
        }

        /// <summary>
        /// When the buttons overflow, it shows both arrows at the ends and shrinks the panel
        /// between them. Otherwise it hides the arrows, gives the panel the full width and resets
        /// the window to start at zero. Example: client width 150, needed 165, arrows 20, indent 1
        /// give a panel at x=21 that is 150 - 42 = 108 wide.
        /// </summary>
        private void performHorizontalScrollButtonLayout()
        {
            if (totalSizeNeeded.Width > ClientRectangle.Width)
            {
                if (!scrollBackwardButton.Visible)
                {
                    // first time activated
                    scrollBackwardButton.Visible = true;
                    scrollForwardButton.Visible = true;
                }
                scrollForwardButton.Left = ClientRectangle.Width - scrollButtonSize;
                engineeringStepButtonPanel.Left = scrollButtonSize + indent.Width;
                engineeringStepButtonPanel.Width = ClientRectangle.Width - 2 * (scrollButtonSize + indent.Width);
            }
            else
            {
                scrollBackwardButton.Visible = false;
                scrollForwardButton.Visible = false;
                engineeringStepButtonPanel.Left = 0;
                engineeringStepButtonPanel.Width = ClientRectangle.Width;
                firstVisibleEngineeringStepButtonIndex = 0;
            }
        }

        /// <summary>
        /// Computes the visible index window from the panel width, optionally shifts it to include
        /// the active button, and then shows and positions the buttons in that window from x = 0
        /// while hiding all others.
        /// </summary>
        private void performHorizontalEngineeringStepButtonLayout(bool ensureActiveButtonVisible)
        {
            // determine maximally possible buttons
            int numberOfPossibleButtons = engineeringStepButtonPanel.Width / (buttonSize.Width + indent.Width);

            // determine whether we ran into the end of the list:
            // set lastVisibleEngineeringStepButtonIndex
            lastVisibleEngineeringStepButtonIndex = firstVisibleEngineeringStepButtonIndex + numberOfPossibleButtons;
            // Running past the end pins the last index to the final button and pulls the first
            // index back so that exactly numberOfPossibleButtons fit. Example: 10 buttons, first
            // 8, 3 slots give last 9 and first 7.
            if (lastVisibleEngineeringStepButtonIndex >= engineeringStepButtons.Count)
            {
                lastVisibleEngineeringStepButtonIndex = engineeringStepButtons.Count - 1;
                if (numberOfPossibleButtons > 0)
                {
                    firstVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex - numberOfPossibleButtons + 1;
                }
                else
                {
                    // With no full slot available, the window shrinks to the single final button.
                    firstVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex;
                }
            }

            // ensure visibility of active button
            if (ensureActiveButtonVisible)
            {
                // An active button before the window shifts both ends back by the same amount, so
                // the active button becomes the first one shown.
                if (activeEngineeringStepButtonIndex < firstVisibleEngineeringStepButtonIndex)
                {
                    // active button is left of first visibile button => scroll to active
                    int delta = firstVisibleEngineeringStepButtonIndex - activeEngineeringStepButtonIndex;
                    firstVisibleEngineeringStepButtonIndex = firstVisibleEngineeringStepButtonIndex - delta;
                    lastVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex - delta;
                }
                else if (activeEngineeringStepButtonIndex == lastVisibleEngineeringStepButtonIndex && activeEngineeringStepButtonIndex != firstVisibleEngineeringStepButtonIndex)
                {
                    // active Button is last on the right => show in the middle except firstVisibleButton is already singular
                    if (lastVisibleEngineeringStepButtonIndex - firstVisibleEngineeringStepButtonIndex + 1 > numberOfPossibleButtons)
                    {
                        firstVisibleEngineeringStepButtonIndex++;
                    }
                }
                else if (activeEngineeringStepButtonIndex > lastVisibleEngineeringStepButtonIndex)
                {
                    // active Button is right of last visible button => scroll it in
                    int delta = activeEngineeringStepButtonIndex - lastVisibleEngineeringStepButtonIndex;
                    firstVisibleEngineeringStepButtonIndex = firstVisibleEngineeringStepButtonIndex + delta;
                    lastVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex + delta;
                }
            }

            // determine x for buttons within range
            int x = 0;
            // Hidden buttons take up no position, so visible ones pack from the panel's left edge
            // in slot steps.
            for (int i = 0; i < engineeringStepButtons.Count; i++)
            {
                EngineeringStepButton engineeringStepButton = engineeringStepButtons[i] as EngineeringStepButton;
                if (firstVisibleEngineeringStepButtonIndex <= i && i <= lastVisibleEngineeringStepButtonIndex)
                {
                    engineeringStepButton.Visible = true;
                    engineeringStepButton.Location = new Point(x, 0);
                    x += buttonSize.Width + indent.Width;
                }
                else
                {
                    engineeringStepButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of initializeHorizontalLayout: it fixes the bar width and the
        /// horizontal positions of the arrows and panel. Vertical positions are set in
        /// performVerticalScrollButtonLayout.
        /// </summary>
        private void initializeVerticalLayout()
        {
            this.Width = buttonSize.Width + 2 * indent.Width;
            scrollBackwardButton.Direction = ScrollButton.Up;
            scrollBackwardButton.Height = scrollButtonSize;
            scrollBackwardButton.Width = buttonSize.Width;
            scrollBackwardButton.Location = new Point(indent.Width, 0);
            scrollForwardButton.Direction = ScrollButton.Down;
            scrollForwardButton.Height = scrollButtonSize;
            scrollForwardButton.Width = buttonSize.Width;
            scrollForwardButton.Left = indent.Width;
            engineeringStepButtonPanel.Left = indent.Width;
            engineeringStepButtonPanel.Width = buttonSize.Width;
        }

        /// <summary>
        /// Same overflow decision as the horizontal version, using heights. The down arrow goes at
        /// the bottom and the panel sits between the arrows. Otherwise the panel fills the height
        /// and the window resets to zero.
        /// </summary>
        private void performVerticalScrollButtonLayout()
        {
            if (totalSizeNeeded.Height > ClientRectangle.Height)
            {
                if (!scrollBackwardButton.Visible)
                {
                    // first time activated
                    scrollBackwardButton.Visible = true;
                    scrollForwardButton.Visible = true;
                }
                scrollForwardButton.Top = ClientRectangle.Height - scrollButtonSize;
                engineeringStepButtonPanel.Top = scrollButtonSize + indent.Height;
                engineeringStepButtonPanel.Height = ClientRectangle.Height - 2 * (scrollButtonSize + indent.Height);
            }
            else
            {
                scrollBackwardButton.Visible = false;
                scrollForwardButton.Visible = false;
                engineeringStepButtonPanel.Top = 0;
                engineeringStepButtonPanel.Height = ClientRectangle.Height;
                firstVisibleEngineeringStepButtonIndex = 0;
            }
        }

        /// <summary>
        /// Vertical counterpart of performHorizontalEngineeringStepButtonLayout. It uses the panel
        /// height and slot heights, applies the same window clamping and active-button rules, and
        /// stacks visible buttons from y = 0.
        /// </summary>
        private void performVerticalEngineeringStepButtonLayout(bool ensureActiveButtonVisible)
        {
            // determine maximally possible buttons
            int numberOfPossibleButtons = engineeringStepButtonPanel.Height / (buttonSize.Height + indent.Height);

            // determine whether we ran into the end of the list:
            // set lastVisibleEngineeringStepButtonIndex
            lastVisibleEngineeringStepButtonIndex = firstVisibleEngineeringStepButtonIndex + numberOfPossibleButtons;
            // Same end clamp as the horizontal case: the window is pinned to the final button and
            // holds exactly numberOfPossibleButtons when at least one fits.
            if (lastVisibleEngineeringStepButtonIndex >= engineeringStepButtons.Count)
            {
                lastVisibleEngineeringStepButtonIndex = engineeringStepButtons.Count - 1;
                if (numberOfPossibleButtons > 0)
                {
                    firstVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex - numberOfPossibleButtons + 1;
                }
                else
                {
                    firstVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex;
                }
            }

            // ensure visibility of active button
            if (ensureActiveButtonVisible)
            {
                // Same three cases as the horizontal layout: an active button before the window,
                // on its clipped last slot, or after it.
                if (activeEngineeringStepButtonIndex < firstVisibleEngineeringStepButtonIndex)
                {
                    int delta = firstVisibleEngineeringStepButtonIndex - activeEngineeringStepButtonIndex;
                    firstVisibleEngineeringStepButtonIndex = firstVisibleEngineeringStepButtonIndex - delta;
                    lastVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex - delta;
                }
                else if (activeEngineeringStepButtonIndex == lastVisibleEngineeringStepButtonIndex && activeEngineeringStepButtonIndex != firstVisibleEngineeringStepButtonIndex)
                {
                    if (lastVisibleEngineeringStepButtonIndex - firstVisibleEngineeringStepButtonIndex + 1 > numberOfPossibleButtons)
                    {
                        firstVisibleEngineeringStepButtonIndex++;
                    }
                }
                else if (activeEngineeringStepButtonIndex > lastVisibleEngineeringStepButtonIndex)
                {
                    int delta = activeEngineeringStepButtonIndex - lastVisibleEngineeringStepButtonIndex;
                    firstVisibleEngineeringStepButtonIndex = firstVisibleEngineeringStepButtonIndex + delta;
                    lastVisibleEngineeringStepButtonIndex = lastVisibleEngineeringStepButtonIndex + delta;
                }
            }

            // determine y for buttons within range
            int y = 0;
            for (int i = 0; i < engineeringStepButtons.Count; i++)
            {
                EngineeringStepButton engineeringStepButton = engineeringStepButtons[i] as EngineeringStepButton;
                if (firstVisibleEngineeringStepButtonIndex <= i && i <= lastVisibleEngineeringStepButtonIndex)
                {
                    engineeringStepButton.Visible = true;
                    engineeringStepButton.Location = new Point(0, y);
                    y += buttonSize.Height + indent.Height;
                }
                else
                {
                    engineeringStepButton.Visible = false;
                }
            }
        }

        /// <summary>
        /// Used by the scroll arrows. It only recomputes the step-button window without forcing the
        /// active button into view, and it leaves the arrows and panel as they are. Layout is
        /// suspended so the many Visible and Location changes cause one relayout.
        /// </summary>
        private void performEngineeringStepButtonsLayout()
        {
            if (!initialized)
            {
                return;
            }
            SuspendLayout();
            if (orientation == Orientation.Horizontal)
            {
                performHorizontalEngineeringStepButtonLayout(false);
            }
            else
            {
                performVerticalEngineeringStepButtonLayout(false);
            }
            ResumeLayout();
        }

        private void updateVisibility()
        {
            // Shown only when there is more than one step and either no solution manager exists or
            // it has an active solution. A single step, or no open solution, hides the bar.
            Visible = (solutionManager == null || solutionManager.ActiveSolution != null) && engineeringStepManager.EngineeringSteps.Count > 1;
        }
        #endregion

        #region dispose and component designer handling code
        /// <summary> Required for Windows Forms Designer support </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> Required method for Windows Forms Designer support - do not modify the contents of this method with the editor </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }

    /// <summary>
    /// A step button that tracks its step's Enabled and IconName changes. It recolours for the
    /// hover and active states and draws a sunken border when active in non-flat styles.
    /// </summary>
    internal class EngineeringStepButton : Button
    {
        protected bool mouseOver = false;
        protected bool active = false;
        protected ISyritiaEngineeringStep engineeringStep = null;
        protected ISyritiaEngineeringStepManagement engineeringStepManagement = null;

        /// <summary>
        /// Setting it recomputes the colours and repaints, so the highlight changes immediately.
        /// </summary>
        public bool Active
        {
            get
            {
                return (active);
            }
            set
            {
                active = value;
                recalcColors();
                Invalidate();
            }
        }

        public ISyritiaEngineeringStep EngineeringStep
        {
            get
            {
                return (engineeringStep);
            }
        }

        /// <summary>
        /// Colours restored when the button is neither hovered nor active.
        /// </summary>
        protected Color nonActiveBackColor = SystemColors.Control;
        protected Color nonActiveForeColor = SystemColors.ControlText;

        public EngineeringStepButton(ISyritiaEngineeringStep engineeringStep, ISyritiaEngineeringStepManagement engineeringStepManagement)
        {
            // Defaults to Flat, but the bar overwrites this with the configured style right after
            // construction.
            FlatStyle = FlatStyle.Flat;
            this.engineeringStep = engineeringStep;
            this.engineeringStepManagement = engineeringStepManagement;
            // The step's events hold a reference to this button for as long as the step exists.
            this.engineeringStep.EnabledChanged += new EventHandler(engineeringStep_EnabledChanged);
            this.engineeringStep.IconNameChanged += new EventHandler(engineeringStep_IconNameChanged);
        }

        /// <summary>
        /// A disabled step also loses its highlight; re-enabling restores it only if the step is
        /// still the manager's active one.
        /// </summary>
        private void engineeringStep_EnabledChanged(object sender, EventArgs e)
        {
            Enabled = engineeringStep.Enabled;
            Active = engineeringStep.Enabled && (engineeringStep == engineeringStepManagement.ActiveEngineeringStep);
        }

        /// <summary>
        /// Relies on Site having been set by the bar when the button was created. A null icon name,
        /// a missing service or a missing icon leave the old image in place.
        /// </summary>
        private void engineeringStep_IconNameChanged(object sender, EventArgs e)
        {
            ICommonResourceService2 resourceService = (ICommonResourceService2)Site.GetService(typeof(ICommonResourceService2));
            if (engineeringStep.IconName != null && resourceService != null)
            {
                Icon icon = resourceService.GetIcon(engineeringStep.IconName,  CultureInfo.CurrentUICulture);
                if (icon != null)
                {
                    Image = icon.ToBitmap();
                }
            }
        }

        /// <summary>
        /// Draws over the standard button paint. Active non-flat buttons get a sunken look: a
        /// 2-pixel back-colour frame covers the default border, black lines go along the top and
        /// left, and light grey lines go along the bottom and right. Inactive flat buttons that are
        /// not hovered get a 3-pixel back-colour frame over their flat border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            base.OnPaint(e);
            if (active)
            {
                if (FlatStyle != FlatStyle.Flat)
                {
                    using (Pen pen = new Pen(BackColor, 2))
                    {
                        e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                    }
                    using (Pen pen = new Pen(Color.Black, 2))
                    {
                        e.Graphics.DrawLine(pen, 0, 0, 0, Height - 1);
                        e.Graphics.DrawLine(pen, 0, 0, Width - 1, 0);
                    }
                    using (Pen pen = new Pen(Color.LightGray, 1))
                    {
                        e.Graphics.DrawLine(pen, 0, Height - 1, Width - 1, Height - 1);
                        e.Graphics.DrawLine(pen, Width - 1, 0, Width - 1, Height - 1);
                    }
                }
            }
            else
            {
                if ((FlatStyle == FlatStyle.Flat) && (!mouseOver))
                {
                    using (Pen pen = new Pen(BackColor, 3))
                    {
                        e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Hover feeds into recalcColors, and Update repaints at once so the highlight follows the
        /// pointer without delay.
        /// </summary>
        protected override void OnMouseEnter(EventArgs eventargs)
        {
            mouseOver = true;
            recalcColors();
            Invalidate();
            Update();
        }

        protected override void OnMouseLeave(EventArgs eventargs)
        {
            mouseOver = false;
            recalcColors();
            Invalidate();
            Update();
        }

        /// <summary>
        /// Focus changes only trigger a repaint; with ShowFocusCues false, no focus rectangle is
        /// drawn.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            Update();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            Update();
        }

        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds 80 for hover and 40 for active, then blends SystemColors.Highlight with white by
        /// that amount. Example: hover only gives 80, active only gives 40, and both give 120, the
        /// only case that switches the text to HighlightText. A total of 0 restores the default
        /// colours.
        /// </summary>
        private void recalcColors()
        {
            int luminosityPercentage = 0;
            if (mouseOver)
            {
                luminosityPercentage += 80;
            }
            if (active)
            {
                luminosityPercentage += 40;
            }
            if (luminosityPercentage > 0)
            {
                BackColor = ColorHelper.CalculateColor(SystemColors.Highlight, Color.White, luminosityPercentage);
                ForeColor = (luminosityPercentage >= 120) ? SystemColors.HighlightText : nonActiveForeColor;
            }
            else
            {
                BackColor = nonActiveBackColor;
                ForeColor = nonActiveForeColor;
            }
        }
    }

    /// <summary>
    /// Arrow button used by the bar to scroll the window of step buttons. It draws a triangle
    /// outline pointing in its Direction.
    /// </summary>
    internal class EngineeringStepScrollButton : Button
    {
        #region fields
        private ScrollButton direction = ScrollButton.Left;
        /// <summary>
        /// Multiplier on the quarter of the button's short side, giving half the triangle's base
        /// length.
        /// </summary>
        private int arrowWidth = 2;
        #endregion

        #region propertes
        public ScrollButton Direction
        {
            get
            {
                return direction;
            }
            set
            {
                // Only stores the value; it is drawn at the next paint. The bar sets it once
                // during layout initialisation.
                direction = value;
            }
        }

        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region methods
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Any ScrollButton value other than the four arrows draws no triangle.
            switch (direction)
            {
                case ScrollButton.Left:
                    drawLeftArrow(e);
                    break;
                case ScrollButton.Right:
                    drawRightArrow(e);
                    break;
                case ScrollButton.Up:
                    drawUpArrow(e);
                    break;
                case ScrollButton.Down:
                    drawDownArrow(e);
                    break;
            }
        }

        /// <summary>
        /// Example: a 20x32 button gives quarterWidth 5 and halfHeight 16, so the points are
        /// (15,6), (15,26) and (5,16): the base is on the right and the tip points left.
        /// </summary>
        private void drawLeftArrow(PaintEventArgs e)
        {
            int halfHeight = Height / 2;
            int quarterWidth = Width / 4;
            Point[] trianglePoints = new Point[]
            {
                new Point((3 * quarterWidth), (halfHeight - arrowWidth * quarterWidth)),
                new Point((3 * quarterWidth), (halfHeight + arrowWidth * quarterWidth)),
                new Point(quarterWidth, halfHeight)
            };
            e.Graphics.DrawPolygon(SystemPens.ControlText, trianglePoints);
        }

        /// <summary>
        /// Mirror of the left arrow. For 20x32 the points are (5,6), (5,26) and (15,16), with the
        /// tip on the right.
        /// </summary>
        private void drawRightArrow(PaintEventArgs e)
        {
            int halfHeight = Height / 2;
            int quarterWidth = Width / 4;
            Point[] trianglePoints = new Point[]
            {
                new Point(quarterWidth, (halfHeight - arrowWidth * quarterWidth)),
                new Point(quarterWidth, (halfHeight + arrowWidth * quarterWidth)),
                new Point((3 * quarterWidth), halfHeight)
            };
            e.Graphics.DrawPolygon(SystemPens.ControlText, trianglePoints);
        }
 
        /// <summary>
        /// Example: a 32x20 button gives halfWidth 16 and quarterHeight 5, so the points are
        /// (26,15), (6,15) and (16,5): the base is low and the tip points up.
        /// </summary>
        private void drawUpArrow(PaintEventArgs e)
        {
            int halfWidth = Width / 2;
            int quarterHeight = Height / 4;
            Point[] trianglePoints = new Point[]
            {
                new Point((halfWidth + arrowWidth * quarterHeight), (3 * quarterHeight)),
                new Point((halfWidth - arrowWidth * quarterHeight), (3 * quarterHeight)),
                new Point(halfWidth, quarterHeight)
            };
            e.Graphics.DrawPolygon(SystemPens.ControlText, trianglePoints);
        }

        /// <summary>
        /// Mirror of the up arrow. For 32x20 the points are (26,5), (6,5) and (16,15), with the tip
        /// at the bottom.
        /// </summary>
        private void drawDownArrow(PaintEventArgs e)
        {
            int halfWidth = Width / 2;
            int quarterHeight = Height / 4;
            Point[] trianglePoints = new Point[]
            {
                new Point((halfWidth + arrowWidth * quarterHeight), quarterHeight),
                new Point((halfWidth - arrowWidth * quarterHeight), quarterHeight),
                new Point(halfWidth, (3 * quarterHeight))
            };
            e.Graphics.DrawPolygon(SystemPens.ControlText, trianglePoints);
        }
        #endregion
    }
}
