/*
 * Message log page shown as a details-mode ListView. Messages come in through the IMessageLog2
 * overloads from any thread, are wrapped in MessageItem objects and queued in a locked buffer.
 * That buffer is drained on the UI thread, either by a posted BeginInvoke or by a 200 ms throttle
 * with a one-shot timer. Every drained item is stored in itemList and counted by severity, but
 * only items whose mapped severity passes the current filter become visible rows; SetFilter and
 * the CurrentCulture setter rebuild the rows from itemList. On Unix and macOS a blank row is kept
 * as the last row, and the copy, clear, help and jump commands skip it, while a wrapped tooltip
 * shows the full text of rows too wide for the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Reflection;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.Internal.Views;
using System.Collections;

namespace Syritia.Views
{
    /// <summary>
    /// Acts both as the message sink (IMessageLog2) and as the view that filters, counts and
    /// re-localizes the stored messages (IMessageView).
    /// </summary>
    internal class OutputWindowPage : ListView, IMessageLog2, Syritia.Internal.Views.IMessageView
    {
        private delegate void AddMessageDelegate(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity);
        /// <summary>
        /// Posted with BeginInvoke so that ReadFromMessageItemBuffer runs on the thread that owns
        /// the control.
        /// </summary>
        private delegate void ReadFromMessageItemBufferDelegate();


        /// <summary>
        /// Milliseconds that must pass between two drains started on the UI thread; also the
        /// refresh timer's interval.
        /// </summary>
        private const int refreshTimerIntervall = 200;
        /// <summary>
        /// Compared with the focused window's control to decide when to hide the tooltip, and asked
        /// to bring this page to front when an error-level message is drained.
        /// </summary>
        internal IMessageViews messageViews;
        private ICommonResourceService2 crs;
        private IUIFramework2 uiFramework;
        private Syritia.Components.ISyritiaComponentFramework componentFramework;
        private ISyritiaConfigurationService configurationService;
        private ISyritiaContextMenuManager2 contextMenuManager;
        private string contextMenuSystemName;
        private string noMessageTextAvailable = String.Empty;
        private string jumpTargetNotFound = String.Empty;
        /// <summary>
        /// Last window message seen by WndProc; OnMouseUp reads it to decide whether a right-button
        /// release should open the context menu.
        /// </summary>
        private Message currentMessage;
        private CultureInfo currentCulture;
        /// <summary>
        /// Holds every received item in arrival order, including those hidden by the filter;
        /// SetFilter and UpdateMessagesToLanguage rebuild the visible rows from it.
        /// </summary>
        private IList<MessageItem> itemList;

        private int errorCount;
        private int warningCount;
        private int messageCount;
        /// <summary>
        /// Non-generic queue shared by producer threads and the UI thread; every access goes
        /// through a lock on its SyncRoot.
        /// </summary>
        private Queue messageItemBuffer = new Queue();
        /// <summary>
        /// Severity filter for the visible rows; items whose MappedSeverity is not in this list are
        /// still stored and counted but get no row.
        /// </summary>
        private IList<MessageSeverity> severities = new List<MessageSeverity>();
        private Timer timerRefresh;
        private bool showTime;
        /// <summary>
        /// Time of the last drain started on the UI thread; anyThreadAddMessage compares against it
        /// to throttle drains.
        /// </summary>
        private DateTime timerRefreshLast = DateTime.Now;
        private ToolTip toolTip;
        /// <summary>
        /// Row the tooltip was last shown for, so moving within the same row does not re-show it.
        /// </summary>
        private ListViewItem lastItem;
        /// <summary>
        /// Cleared on every selection change so that the next mouse move only records its position
        /// instead of replacing the selection tooltip.
        /// </summary>
        private bool lastMouseMove;
        private Point lastLocation;
        /// <summary>
        /// Blank placeholder row used only on Unix and macOS and always kept last; commands find it
        /// with ReferenceEquals, and counts subtract one while emptyItem.ListView is not null.
        /// </summary>
        MessageItem emptyItem = new MessageItem(String.Empty, String.Empty, null, null, null,
            MessageSeverity.None, new object[0]);
        private UIAListProvider listProvider;

        /// <summary>
        /// Requires a non-null service provider; the UI framework and configuration service it
        /// resolves are used directly, while a missing context menu manager is only checked later.
        /// </summary>
        public OutputWindowPage(IServiceProvider serviceProvider, ImageList severityImageList,
            string contextMenuSystemName)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            crs = (ICommonResourceService2)serviceProvider.GetService(typeof(ICommonResourceService2));
            noMessageTextAvailable = Strings.NoMessageTextAvailable;
            jumpTargetNotFound = Strings.JumpTargetNotFound;

            uiFramework = (IUIFramework2)serviceProvider.GetService(typeof(IUIFramework2));
            componentFramework = (ISyritiaComponentFramework)serviceProvider.GetService(typeof(ISyritiaComponentFramework));
            contextMenuManager = (ISyritiaContextMenuManager2)serviceProvider.GetService(typeof(ISyritiaContextMenuManager2));
            uiFramework.FocusedFrameworkWindowChanged += new EventHandler(uiFramework_FocusedFrameworkWindowChanged);

            configurationService = (ISyritiaConfigurationService)serviceProvider.GetService(typeof(ISyritiaConfigurationService));
            // When no configuration is stored, showTime stays false and there is no time column.
            OutputWindowConfiguration outputConfiguration = (OutputWindowConfiguration)configurationService.ReadConfiguration("Syritia.OutputWindow");
            if (outputConfiguration != null)
            {
                if (outputConfiguration.ShowTime)
                {
                    showTime = true;
                }
            }

            // With showTime, column 0 holds the time at 70 px and column 1 the message; otherwise
            // column 0 is the message. A width of -1 sizes a column to its content, and the last
            // column is zero-width.
            View = View.Details;
            HeaderStyle = ColumnHeaderStyle.None;
            SmallImageList = severityImageList;
            FullRowSelect = showTime;
            MultiSelect = false;
            Dock = DockStyle.Fill;
            if (showTime)
            {
                Columns.Add("col1", 70, HorizontalAlignment.Left);
            }
            Columns.Add("col2", -1, HorizontalAlignment.Left);
            Columns.Add("Not Visible", 0, HorizontalAlignment.Left); //alterhatively set width to maximum  otherwise it may shrink like bevor, if "col2" is larger then setted here
            BorderStyle = BorderStyle.None;

            this.contextMenuSystemName = contextMenuSystemName;
            // Culture used to look up localizable resource texts, until the CurrentCulture setter
            // replaces it.
            currentCulture = CultureInfo.CurrentUICulture;
            itemList = new List<MessageItem>();

            // Default filter shows information, warnings and errors.
            severities.Add(MessageSeverity.Information);
            severities.Add(MessageSeverity.Warning);
            severities.Add(MessageSeverity.Error);

            // Creates the tooltip and hooks the key and selection handlers; the tooltip is used
            // without null checks in the mouse and selection handlers.
            InitializeComponent();
        }

        /// <summary>
        /// Hides the tooltip whenever focus moves to a framework window whose control is not the
        /// messageViews object, since the tooltip belongs to this page and would otherwise stay on
        /// screen.
        /// </summary>
        private void uiFramework_FocusedFrameworkWindowChanged(object sender, EventArgs e)
        {
            if (uiFramework.FocusedFrameworkWindow != null)
            {
                Control current = uiFramework.FocusedFrameworkWindow.Control as Control;
                // The OutputWindowPage is not the actual message view containing the messages. We must hide the tooltip correctly at FCW change.
                if (!ReferenceEquals(messageViews, current))
                {
                    toolTip.Active = false;
                }
            }
        }

        /// <summary>
        /// Reading Handle forces the window handle to exist so that Invoke can run; Invoke is
        /// synchronous, so the list is empty when this returns, whichever thread called it.
        /// </summary>
        public void Clear()
        {
            IntPtr forceHandleCreation = Handle;
            Invoke(new MethodInvoker(InternalClear));
        }

        internal IUIFramework2 UIFramework
        {
            get
            {
                return this.uiFramework;
            }
        }

        internal ISyritiaComponentFramework ComponentFramework
        {
            get
            {
                return this.componentFramework;
            }
        }

        internal ISyritiaConfigurationService ConfigurationService
        {
            get
            {
                return this.configurationService;
            }
        }

        /// <summary>
        /// base.Clear removes columns as well as items, so the same columns as in the constructor
        /// are added back. The blank row goes too and is re-added by the next AddListViewItem.
        /// Messages still waiting in the buffer are dropped, and listeners get
        /// ItemCountChangedEvent for the reset counters.
        /// </summary>
        private void InternalClear()
        {
            base.Clear();
            if (showTime)
            {
                Columns.Add("col1", 70, HorizontalAlignment.Left);
            }
            Columns.Add("col2", -1, HorizontalAlignment.Left);
            Columns.Add("Not Visible", 0, HorizontalAlignment.Left); //alterhatively set width to maximum otherwise it may shrink like bevor, if "col2" is larger then setted here
            itemList.Clear();
            errorCount = 0;
            warningCount = 0;
            messageCount = 0;
            lock (messageItemBuffer.SyncRoot)
            {
                messageItemBuffer.Clear();
            }
            if (ItemCountChangedEvent != null)
            {
                ItemCountChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Messages are silently dropped once the control is disposed. The time text uses the long
        /// time pattern of the current culture at the moment the message is queued, not when it is
        /// shown.
        /// </summary>
        protected void anyThreadAddMessage(string messageText, string resourceId, object tag, Uri jumpUri, Uri helpUri,
            MessageSeverity severity, object[] parameters)
        {
            if (!IsDisposed)
            {
                MessageItem newItem;
                if (showTime)
                {
                    newItem = new MessageItem(messageText, resourceId, String.Format(CultureInfo.CurrentCulture, "{0:T}", DateTime.Now), tag, jumpUri, helpUri, severity, parameters);
                }
                else
                {
                    newItem = new MessageItem(messageText, resourceId, tag, jumpUri, helpUri, severity, parameters);
                }

                lock (messageItemBuffer.SyncRoot)
                {
                    messageItemBuffer.Enqueue(newItem);
                    // Off the UI thread a drain is posted only when the queue goes from empty to
                    // one item, because that pending drain also takes everything queued after it;
                    // three quick background messages give one BeginInvoke and one drain of three
                    // items.
                    if (InvokeRequired)
                    {
                        if (messageItemBuffer.Count == 1)
                        {
                            BeginInvoke(new ReadFromMessageItemBufferDelegate(ReadFromMessageItemBuffer));
                        }
                    }
                    else
                    {
                        // On the UI thread, a queue that was empty restarts the clock, so the
                        // first message waits for the timer. Example: a message at t=0 starts the
                        // timer; if the UI thread queues another at t=250 before the tick, 250 >=
                        // 200 and it drains at once. Monitor locks are reentrant, so the drain can
                        // take the same lock again while this one is held.
                        if (messageItemBuffer.Count == 1)
                        {
                            timerRefreshLast = DateTime.Now;
                        }
                        if (DateTime.Now.Subtract(timerRefreshLast).TotalMilliseconds >= refreshTimerIntervall)
                        {
                            timerRefreshLast = DateTime.Now;
                            ReadFromMessageItemBuffer();
                        }
                        else
                        {
                            if (timerRefresh == null)
                            {
                                timerRefresh = new Timer();
                                timerRefresh.Interval = refreshTimerIntervall;
                                timerRefresh.Tick += new EventHandler(timerRefresh_Tick);
                            }
                            timerRefresh.Start();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Stops the timer first so each Start produces at most one drain, then records the drain
        /// time like the direct path does.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                timerRefresh.Stop();
                timerRefreshLast = DateTime.Now;
                ReadFromMessageItemBuffer();
            }
        }

        /// <summary>
        /// Same empty-to-one rule as the background path of anyThreadAddMessage, but it always
        /// posts the drain with BeginInvoke, whatever the calling thread.
        /// </summary>
        private void WriteToMessageItemBuffer(MessageItem newItem)
        {
            lock (messageItemBuffer.SyncRoot)
            {
                if (messageItemBuffer.Count == 0)
                {
                    messageItemBuffer.Enqueue(newItem);
                    BeginInvoke(new ReadFromMessageItemBufferDelegate(ReadFromMessageItemBuffer));
                }
                else
                {
                    messageItemBuffer.Enqueue(newItem);
                }
            }
        }

        // MessageItemBuffer must be exclusively accessed
        private void ReadFromMessageItemBuffer()
        {
            // The lock is held only around reading the count and each dequeue, not while rows are
            // added, so producers are not blocked. The count is re-read after every dequeue, so
            // items queued during the loop are drained in the same pass. BeginUpdate here is
            // paired with EndUpdate at the end.
            BeginUpdate();
            MessageItem toBeSelected = null;
            MessageItem current = null;

            int c;
            lock (messageItemBuffer.SyncRoot)
            {
                c = messageItemBuffer.Count;
            }
            while (c > 0)
            {
                Refresh();
                lock (messageItemBuffer.SyncRoot)
                {
                    current = messageItemBuffer.Dequeue() as MessageItem;
                    c = messageItemBuffer.Count;
                }
                // Checks the message column (sub-item 1 with a time column, the item text without
                // one) and puts a placeholder text in it when empty.
                if (String.IsNullOrEmpty(showTime ? current.SubItems[1].Text : current.Text))
                {
                    if (showTime)
                    {
                        current.SubItems[1].Text = noMessageTextAvailable;
                    }
                    else
                    {
                        current.Text = noMessageTextAvailable;
                    }
                }

                // Every item is stored and counted, whether or not the filter shows it.
                InternalAddItem(current);

                MessageSeverity severity = current.MappedSeverity;
                // Only rows that pass the filter are added; the last one added is scrolled into
                // view after the loop.
                if (severities.Contains(severity))
                {
                    AddListViewItem(current);
                    toBeSelected = current;
                }
                // Error, Critical and UnknownFileError items ask the view container to bring this
                // page to the front, even when the filter hides them.
                if (severity == MessageSeverity.Error || severity == MessageSeverity.Critical || severity == MessageSeverity.UnknownFileError)
                {
                    if (messageViews != null)
                    {
                        messageViews.BringToFront(Name);
                    }
                }
            }
            if (toBeSelected != null)
            {
                toBeSelected.EnsureVisible();
            }
            // A width of -1 resizes the message column to its widest row after the batch.
            Columns[showTime ? 1 : 0].Width = -1;
            EndUpdate();
        }

        /// <summary>
        /// Looks up the resource identifier through the common resource service for currentCulture.
        /// </summary>
        private string GetLanguageSpecificText(string resourceIdentifier)
        {
            return crs.GetString(resourceIdentifier, resourceIdentifier, currentCulture);
        }

        /// <summary>
        /// Rebuilds all rows after a culture change. Only items that carry a ResourceId, which come
        /// from the LocalizableMessage overloads, get new text: the item's prefix followed by the
        /// resource text formatted with the stored Parameters in the new culture. Other items keep
        /// their text, and the filter is applied again.
        /// </summary>
        private void UpdateMessagesToLanguage()
        {
            BeginUpdate();
            Items.Clear();
            foreach (MessageItem item in itemList)
            {
                if (!string.IsNullOrEmpty(item.ResourceId))
                {
                    string messageText = GetLanguageSpecificText(item.ResourceId);
                    if (showTime)
                    {
                        item.SubItems[1].Text = item.GetMessagePrefix();
                        item.SubItems[1].Text += String.Format(currentCulture, messageText, item.Parameters);
                    }
                    else
                    {
                        item.Text = item.GetMessagePrefix();
                        item.Text += String.Format(currentCulture, messageText, item.Parameters);
                    }
                }

                if (severities.Contains(item.MappedSeverity))
                {
                    AddListViewItem(item);
                }
            }
            Columns[showTime ? 1 : 0].Width = -1;
            EndUpdate();
        }

        /// <summary>
        /// Only Error, Warning and Information add to a counter; Critical, UnknownFileError and
        /// None are stored but not counted. Listeners are told after every single item.
        /// </summary>
        private void InternalAddItem(MessageItem item)
        {
            itemList.Add(item);
            switch (item.MappedSeverity)
            {
                case MessageSeverity.Error:
                    ++errorCount;
                    break;
                case MessageSeverity.Warning:
                    ++warningCount;
                    break;
                case MessageSeverity.Information:
                    ++messageCount;
                    break;
            }
            if (ItemCountChangedEvent != null)
            {
                ItemCountChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Jump failures that throw the jump-target or IO exception are traced and swallowed; any
        /// other exception propagates.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            try
            {
                JumpToLocation();
            }
            catch (SyritiaJumpTargetNotFoundException ex)
            {
                Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Jump by DoubleClick on message item was not sucessful: " + ex.ToString());
            }
            catch (System.IO.IOException ex)
            {
                Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Jump by DoubleClick on message item was not sucessful: " + ex.ToString());
            }
        }

        /// <summary>
        /// Help for the selected message comes first; if nothing handled the request, the general
        /// message window help page is opened and the event is marked handled.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelpForMessage(hevent);
            if (!hevent.Handled)
            {
                Uri helpUri = new Uri("adehelp://Syritia.Messagewindow");
                uiFramework.Jump(helpUri, null);
                hevent.Handled = true;
            }
        }


        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
            {
                // The context menu is not shown when the last message WndProc saw is 0x0200 while
                // no mouse button is held.
                if (!((currentMessage.Msg == 0x0200) && (MouseButtons == System.Windows.Forms.MouseButtons.None)))
                {
                    if (contextMenuManager != null)
                    {
                        ShowContextMenu(new Point(e.X, e.Y));
                    }
                    else
                    {
                        Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Context menu manager has not been initialized! (Service ISyritiaContextMenuManager is not present)");
                    }
                } 
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            base.OnMouseMove(e);

            // The first move after a selection change, and any move to the same point, only
            // records the position, so the tooltip shown for the selection is not replaced at
            // once.
            if (!lastMouseMove || e.Location == lastLocation)
            {
                lastLocation = e.Location;
                lastMouseMove = true;
                return;
            }

            lastLocation = e.Location;

            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item == null)
            {
                toolTip.Active = false;
                lastItem = item;
                return;
            }

            // The tooltip is recomputed only on entering a different row; moving across empty
            // space hides it and forgets the row.
            if (!ReferenceEquals(item, lastItem))
            {
                ShowToolTip(item, e.X, e.Y);
            }
            lastItem = item;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            toolTip.Active = false; // reset the toolTip if the mouse does not hover the control at all (FogBugz 22982)
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// The tooltip appears only when the message is longer than 259 characters or wider than
        /// the control minus 20 px, minus another 70 px with a time column. Example: width 400 with
        /// time gives a limit of 310 px and a wrap width of 266 px. It is placed 1.5 text heights
        /// below the point.
        /// </summary>
        private void ShowToolTip(ListViewItem item, int x, int y)
        {
            string text = showTime ? item.SubItems[1].Text : item.Text;
            Size textSize = TextRenderer.MeasureText(text, Font);
            bool toBig = text.Length > 259;
            if (toBig || textSize.Width > Size.Width - 20 - (showTime ? 70 : 0))
            {
                int maxWidth = Width * 2 / 3;

                text = WordWrap(text, maxWidth, Font);
                toolTip.Show(text, this, new Point(x, y + (int)(textSize.Height * 1.5)));
                toolTip.Active = true;
            }
            else
            {
                toolTip.Active = false;
            }
        }

        /// <summary>
        /// Greedy wrap: tokens are appended to the current line until adding the next one would
        /// exceed width, then the line is emitted and a new one starts with that token.
        /// </summary>
        private string WordWrap(string text, int width, Font font)
        {
            IEnumerable<string> words = SplitWithDelimiters(text, new Char[] { ' ', '.', ',', ':', ';' });
            StringBuilder sb = new StringBuilder();
            StringBuilder work = new StringBuilder();

            foreach (string word in words)
            {
                if (TextRenderer.MeasureText(work.ToString() + word, font).Width > width)
                {
                    sb.AppendLine(work.ToString());
                    work.Length = 0;
                }
                work.Append(word);
            }
            sb.Append(work.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Splits text before each delimiter and keeps the delimiter at the start of the next
        /// piece, because the search starts one past the piece start. Example: "a b,c" yields "a",
        /// " b", ",c". Empty text yields nothing.
        /// </summary>
        private IEnumerable<string> SplitWithDelimiters(String text, Char[] delimiters)
        {
            int position = 0;
        
            while (position < text.Length)
            {
                int start = position;
                int end = text.IndexOfAny(delimiters, position + 1);
                position = end;
                if (end != -1)
                {
                    yield return text.Substring(start, end - start);
                }
                else
                {
                    yield return text.Substring(start);
                    break;
                }
            }
        }

        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public UIAListProvider ListProvider
        {
            get
            {
                if (listProvider == null)
                {
                    listProvider = new UIAListProvider(this);
                }
                return listProvider;
            }
        }

        /// <summary>
        /// Records each message before normal processing so that mouse handlers can see which
        /// message triggered them.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            currentMessage = m;
            base.WndProc(ref m);

        }

        /// <summary>
        /// Keyboard route to the context menu: by default it opens at 1/8 of the width and 1/3 of
        /// the height from Location; with a selection, the y value becomes the top of the last
        /// selected row's bounds.
        /// </summary>
        private void ShowContextMenu()
        {
            int x = Location.X + (Width / 8);
            int y = Location.Y + (Height / 3);
            if (SelectedItems.Count > 0)
            {
                y = SelectedItems[SelectedItems.Count - 1].Bounds.Y;
            }

            ShowContextMenu(new Point(x, y));
        }

        /// <summary>
        /// Nothing is shown when the blank placeholder row is selected; with no selection the menu
        /// is still built, with a null tag.
        /// </summary>
        private void ShowContextMenu(Point p)
        {
            MessageItem item = null;
            if (SelectedItems.Count > 0)
            {
                item = SelectedItems[0] as MessageItem;
            }

            if (!(ReferenceEquals(item, emptyItem)))
            {
                ISyritiaContextMenu2 menu = CreateContextMenu(item);
                if (menu != null)
                {
                    menu.Show(this, p.X, p.Y);
                }
            }
        }

        /// <summary>
        /// The selected message's Tag is passed as the menu context. Without a system name no menu
        /// is built and null is returned; a name the manager does not know throws.
        /// </summary>
        private ISyritiaContextMenu2 CreateContextMenu(MessageItem selectedMessage)
        {
            object tag = null;
            if (selectedMessage != null)
            {
                tag = selectedMessage.Tag;
            }
            ISyritiaContextMenu2 menu = null;
            if (!string.IsNullOrEmpty(contextMenuSystemName))
            {
                menu = contextMenuManager.GetContextMenu(contextMenuSystemName, tag);
                if (menu == null)
                {
                    throw new GeneralSyritiaException(String.Format(CultureInfo.InvariantCulture, "SystemName of the ContextMenu is not valid: '{0}'", contextMenuSystemName));
                }
            }
            return menu;
        }

        /// <summary>
        /// With a time column the copied text is "time message". Passing true keeps the data on the
        /// clipboard after the application exits.
        /// </summary>
        private void CopyToClipboard()
        {
            if (SelectedItems.Count > 0)
            {
                MessageItem item = SelectedItems[0] as MessageItem;
                if (item != null)
                {
                    if (!ReferenceEquals(item, emptyItem))
                    {
                        if (showTime)
                        {
                            Clipboard.SetDataObject(String.Format(CultureInfo.CurrentCulture, "{0} {1}", item.Text, item.SubItems[1].Text), true);
                        }
                        else
                        {
                            Clipboard.SetDataObject(item.Text, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the visible rows, which depend on the filter. The blank row is skipped by
        /// dropping the last index, which relies on AddListViewItem keeping it last.
        /// </summary>
        private void CopyAllToClipboard()
        {
            // Possibly empty lines are not copied to the clipboard
            StringBuilder sb = new StringBuilder();
            int i, max = Items.Count;
            if (emptyItem.ListView != null)
            {
				--max;
            }
            for (i = 0; i < max; i++)
            {
                MessageItem item = Items[i] as MessageItem;
                if (showTime)
                {
                    sb.AppendLine(String.Format(CultureInfo.CurrentCulture, "{0} {1}", item.Text, item.SubItems[1].Text));
                }
                else
                {
                    sb.AppendLine(item.Text);
                }
            }
            Clipboard.SetDataObject(sb.ToString(), true);
        }

        /// <summary>
        /// Forwards to the selected message's own help, except for the blank row; it leaves hevent
        /// unhandled when nothing is selected.
        /// </summary>
        private void ShowHelpForMessage(HelpEventArgs hevent)
        {
            if (SelectedItems.Count > 0)
            {
                MessageItem item = SelectedItems[0] as MessageItem;
                if (item != null)
                {
                    if (!ReferenceEquals(item, emptyItem))
                    {
                        item.ShowHelp(hevent);
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions from the item's jump are left to the callers, each of which handles them its
        /// own way.
        /// </summary>
        private void JumpToLocation()
        {
            if (SelectedItems.Count > 0)
            {
                MessageItem item = SelectedItems[0] as MessageItem;
                if (item != null)
                {
                    if (!ReferenceEquals(item, emptyItem))
                    {
                        item.JumpToLocation();
                    }
                }
            }
        }

        #region IMessageLog members

        /// <summary>
        /// Plain-text overloads pass an empty resource id and no parameters, so their text is never
        /// re-localized; when no severity is given, None is used, which the default filter does not
        /// show.
        /// </summary>
        void IMessageLog2.Message(String messageText, Uri jumpUri, MessageSeverity severity)
        {
            anyThreadAddMessage(messageText, string.Empty, null, jumpUri, null, severity, null);
        }

        void IMessageLog2.Message(String messageText, MessageSeverity severity)
        {
            anyThreadAddMessage(messageText, string.Empty, null, null, null, severity, null);
        }

        void IMessageLog2.Message(String messageText, Uri jumpUri)
        {
            anyThreadAddMessage(messageText, string.Empty, null, jumpUri, null, MessageSeverity.None, null);
        }

        void IMessageLog2.Message(String messageText)
        {
            anyThreadAddMessage(messageText, string.Empty, null, null, null, MessageSeverity.None, null);
        }

        void IMessageLog2.Message(String messageText, Object tag)
        {
            anyThreadAddMessage(messageText, string.Empty, tag, null, null, MessageSeverity.None, null);
        }

        void IMessageLog2.Message(String messageText, Object tag, Uri jumpUri, MessageSeverity severity)
        {
            anyThreadAddMessage(messageText, string.Empty, tag, jumpUri, null, severity, null);
        }

        void IMessageLog2.Message(String messageText, Object tag, MessageSeverity severity)
        {
            anyThreadAddMessage(messageText, string.Empty, tag, null, null, severity, null);
        }

        void IMessageLog2.Message(String messageText, Object tag, Uri jumpUri)
        {
            anyThreadAddMessage(messageText, string.Empty, tag, jumpUri, null, MessageSeverity.None, null);
        }

        void IMessageLog2.Message(String messageText, Object tag, Uri jumpUri, Uri helpUri,
            MessageSeverity severity)
        {
            anyThreadAddMessage(messageText, string.Empty, tag, jumpUri, helpUri, severity, null);
        }

        /// <summary>
        /// Formatted with the invariant culture; the parameters are stored with the item, but
        /// without a resource id UpdateMessagesToLanguage does not re-format it.
        /// </summary>
        void IMessageLog2.FormattedMessage(String messageText, params object[] parameters)
        {
            string text = String.Format(CultureInfo.InvariantCulture, messageText, parameters);
            anyThreadAddMessage(text, string.Empty, null, null, null, MessageSeverity.None, parameters);
        }

        void IMessageLog2.FormattedMessage(String messageText, MessageSeverity severity, params object[] parameters)
        {
            string text = String.Format(CultureInfo.InvariantCulture, messageText, parameters);
            anyThreadAddMessage(text, string.Empty, null, null, null, severity, parameters);
        }

        void IMessageLog2.FormattedMessage(String messageText, Object tag, Uri jumpUri, Uri helpUri,
            MessageSeverity severity, params object[] parameters)
        {
            string text = String.Format(CultureInfo.InvariantCulture, messageText, parameters);
            anyThreadAddMessage(text, string.Empty, tag, jumpUri, helpUri, severity, parameters);
        }

        /// <summary>
        /// Resolves the text for currentCulture on the calling thread and formats it with the
        /// invariant culture. The resource id and parameters are stored, so a later culture change
        /// can rebuild the text.
        /// </summary>
        void IMessageLog2.LocalizableMessage(String resourceIdentifier, params object[] parameters)
        {
            string messageText = GetLanguageSpecificText(resourceIdentifier);
            string text = String.Format(CultureInfo.InvariantCulture, messageText, parameters);
            anyThreadAddMessage(text, resourceIdentifier, null, null, null, MessageSeverity.None, parameters);
        }

        void IMessageLog2.LocalizableMessage(String resourceIdentifier, MessageSeverity severity, params object[] parameters)
        {
            string messageText = GetLanguageSpecificText(resourceIdentifier);
            string text = String.Format(CultureInfo.InvariantCulture, messageText, parameters);
            anyThreadAddMessage(text, resourceIdentifier, null, null, null, severity, parameters);
        }

        void IMessageLog2.LocalizableMessage(String resourceIdentifier, Object tag, Uri jumpUri, Uri helpUri,
            MessageSeverity severity, params object[] parameters)
        {
            string messageText = GetLanguageSpecificText(resourceIdentifier);
            string text = String.Format(CultureInfo.InvariantCulture, messageText, parameters);
            anyThreadAddMessage(text, resourceIdentifier, tag, jumpUri, helpUri, severity, parameters);
        }

        #endregion

        #region IMessageView members

        /// <summary>
        /// Raised on the UI thread after each stored item and after Clear, so listeners can read
        /// the count properties.
        /// </summary>
        public event EventHandler<EventArgs> ItemCountChangedEvent;

        /// <summary>
        /// The setter rebuilds the rows at once, so it has to run on the thread that owns the
        /// control.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            set
            {
                currentCulture = value;
                UpdateMessagesToLanguage();
            }
            get
            {
                return currentCulture;
            }
        }

        /// <summary>
        /// Stores the caller's list reference itself, so later changes to that list also filter
        /// future messages. Rows are rebuilt from itemList, and EnsureVisible on each leaves the
        /// view scrolled to the last shown item.
        /// </summary>
        public void SetFilter(IList<MessageSeverity> severities)
        {
            this.severities = severities;
            BeginUpdate();
            Items.Clear();
            foreach (MessageItem item in itemList)
            {
                if (this.severities.Contains(item.MappedSeverity))
                {
                    AddListViewItem(item);
                    item.EnsureVisible();
                }
            }
            Columns[showTime ? 1 : 0].Width = -1;
            EndUpdate();
        }

        /// <summary>
        /// Synchronous path that skips the buffer, the empty-text placeholder and the error
        /// bring-to-front; it throws on null and must run on the UI thread.
        /// </summary>
        public void AddItem(MessageItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // add item to ItemList
            InternalAddItem(item);

            if (severities.Contains(item.MappedSeverity))
            {
                AddListViewItem(item);
                item.EnsureVisible();
            }
            Columns[showTime ? 1 : 0].Width = -1;
            Refresh();
        }

        #endregion

        #region IMessageViews members not interesting for ListView

        /// <summary>
        /// Number of stored Error items since the last clear, including ones the filter hides.
        /// </summary>
        public int ErrorCount
        {
            get
            {
                return errorCount;
            }
        }

        public int WarningCount
        {
            get
            {
                return warningCount;
            }
        }

        public int MessageCount
        {
            get
            {
                return messageCount;
            }
        }

        /// <summary>
        /// Returns the live list, so callers see later additions and clears.
        /// </summary>
        public IList<MessageItem> MessageItems
        {
            get { return itemList; }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Called once from the constructor; Dispose removes the two handlers hooked here.
        /// </summary>
        private void InitializeComponent()
        {
            this.KeyDown += new KeyEventHandler(OutputWindowPage_KeyDown);
            SelectedIndexChanged += new EventHandler(OutputWindowPage_SelectedIndexChanged);
            toolTip = new ToolTip();
        }

        /// <summary>
        /// Shows the tooltip for the newly selected row at 1/3 of the client width and that row's
        /// top. Resetting lastMouseMove keeps the next mouse move from replacing it. With no
        /// selection the tooltip is hidden.
        /// </summary>
        private void OutputWindowPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            lastMouseMove = false;
            ListViewItem item = null;
            if (SelectedItems.Count == 1)
            {
                item = SelectedItems[0];
            }

            if (item == null)
            {
                toolTip.Hide(this);
                lastItem = item;
                return;
            }

            if (!ReferenceEquals(item, lastItem))
            {
                ShowToolTip(item, ClientRectangle.Width / 3, GetItemRect(item.Index).Top);
            }
            lastItem = item;
        }

        /// <summary>
        /// Ctrl+C or Ctrl+Insert, without Shift or Alt, copies the selected row; Return jumps to
        /// its location; key value 0x5D opens the context menu at the keyboard position.
        /// </summary>
        private void OutputWindowPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && !e.Shift && !e.Alt)
            {
                if ((e.KeyCode == Keys.C) || (e.KeyCode == Keys.Insert))
                {
                    CopyToClipboard();
                }
            }
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    JumpToLocation();
                }
                catch (SyritiaJumpTargetNotFoundException ex)
                {
                    Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Jump by <Return> on message item was not sucessful: " + ex.ToString());
                }
                catch (System.IO.IOException ex)
                {
                    Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Jump by <Return> on message item was not sucessful: " + ex.ToString());
                }
            }
            if (e.KeyValue == 0x5D)
            {
                if (contextMenuManager != null)
                {
                    ShowContextMenu();
                }
                else
                {
                    Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Context menu manager has not been initialized! (Service ISyritiaContextMenuManager is not present)");
                }
            }

        }

        /// <summary>
        /// Removing a new delegate instance works because delegates with the same target and method
        /// compare equal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.KeyDown -= new KeyEventHandler(OutputWindowPage_KeyDown);
                SelectedIndexChanged -= new EventHandler(OutputWindowPage_SelectedIndexChanged);
                uiFramework.FocusedFrameworkWindowChanged -= new EventHandler(uiFramework_FocusedFrameworkWindowChanged);
            }
            base.Dispose(disposing);

        }

        #endregion


        /// <summary>
        /// On Unix and macOS the blank row is added once and each new row is inserted before it.
        /// Example: rows [A, blank] with B inserted at Count - 1 = 1 give [A, B, blank]. On other
        /// platforms the blank row is never added, so rows are appended.
        /// </summary>
        private void AddListViewItem(MessageItem item)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                if (emptyItem.ListView == null)
                {
                    Items.Add(emptyItem);
                } 
            }
            if (emptyItem.ListView != null)
            {
                Items.Insert(Items.Count - 1, item);
            }
            else
            {
                Items.Add(item);
            }
        }

        #region CanX-Implementations for context menu

        [Obfuscation(Exclude = true)]
        public void Copy()
        {
            CopyToClipboard();
        }
        /// <summary>
        /// True for any selection, including the blank row, for which Copy then does nothing.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool CanCopy
        {
            get
            {
                return SelectedItems.Count > 0;
            }
        }

        [Obfuscation(Exclude = true)]
        public void CopyAll()
        {
            CopyAllToClipboard();
        }
        /// <summary>
        /// The blank row is not counted, so a list holding only it reports nothing to copy.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool CanCopyAll
        {
            get
            {
                int max = Items.Count;
                if (emptyItem.ListView != null)
                {
                    --max;
                }
                return max > 0;
            }
        }
        [Obfuscation(Exclude = true)]
        public void ClearAll()
        {
            Clear();
        }
        /// <summary>
        /// Like CanCopyAll, this ignores the blank row.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool CanClearAll
        {
            get
            {
                int max = Items.Count;
                if (emptyItem.ListView != null)
                {
                    --max;
                }
                return max > 0;
            }
        }
        /// <summary>
        /// Passes the mouse position in screen coordinates, since the command may come from a menu
        /// rather than the F1 key.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public void ShowHelp()
        {
            ShowHelpForMessage(new HelpEventArgs(new Point(Control.MousePosition.X, Control.MousePosition.Y)));
        }
        /// <summary>
        /// Enabled only when the selected message reports help of its own.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool CanShowHelp
        {
            get
            {
                bool result = false;
                if (SelectedItems.Count > 0)
                {
                    MessageItem item = SelectedItems[0] as MessageItem;
                    if (item != null)
                    {
                        if (item.HasHelp())
                        {
                            result = true;
                        }
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Unlike double-click and Return, the context menu jump also shows a message box when the
        /// target is not found; IO failures are only traced.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public void Jump()
        {
            try
            {
                JumpToLocation();
            }
            catch (SyritiaJumpTargetNotFoundException ex)
            {
                Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Jump by item \"Jump\" of the context menu was not sucessful: " + ex.ToString());
                MessageBox.Show(jumpTargetNotFound);
            }
            catch (System.IO.IOException ex)
            {
                Tracing.SyritiaOutputWindow.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "Jump by item \"Jump\" of the context menu was not sucessful: " + ex.ToString());
            }
        }

        /// <summary>
        /// Enabled only when the selected message reports a location it can jump to.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool CanJump
        {
            get
            {
                bool result = false;
                if (SelectedItems.Count > 0)
                {
                    MessageItem item = SelectedItems[0] as MessageItem;
                    if (item != null)
                    {
                        if (item.CanJumpToLocation())
                        {
                            result = true;
                        }
                    }
                }
                return result;
            }
        }
        #endregion
    }
}
