/*
 * Rebuilds a Syncfusion menu's child items each time it is about to pop up and restores them when
 * it closes. OnBeforePopup saves the original items and expands collection commands into temporary
 * StandardBarItem entries that are also registered with the bar manager. It then tidies separators
 * and sets each item's enabled and checked state from the command state for the focused window's
 * context. OnPopupClosed puts the saved items back and removes the temporary items from the
 * manager, so the saved and temporary lists live only between these two calls.
 */
namespace Syritia.StandardUI {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using Syritia.UIFramework;
    using System.Collections;
    using System.ComponentModel;
    using Syritia.Components;
    using Syncfusion.Windows.Forms.Tools.XPMenus;

    internal class StandardParentBarItem : ParentBarItem {
        private StandardUIFramework framework;

        /// <summary>
        /// Snapshot of Items taken when the popup starts; it is restored on close and is the source
        /// list for rebuildItemList.
        /// </summary>
        private ArrayList originalBarList;
        /// <summary>
        /// Items created for collection sub-commands during one popup; they are removed from the
        /// manager when the popup closes.
        /// </summary>
        private ArrayList temporaryCollectionCommandBarItemList;
        private ImageList temporaryCollectionCommandBarItemImageList;

        internal StandardParentBarItem( StandardUIFramework framework ) 
            :base() {
            this.framework = framework;
        }

        public StandardUIFramework Framework {
            get {
                return this.framework;
            }
        }

        #region ParentBarItem protected override overrides

        public override void OnBeforePopup( CancelEventArgs args ) {
            if( args == null ) {
                throw new ArgumentNullException( "args" );
            }

            temporaryCollectionCommandBarItemList = new ArrayList();
            temporaryCollectionCommandBarItemImageList = new ImageList();

            //Need the ImageList property Color Depth to be 32bit, otherwise original image will be modified.
            temporaryCollectionCommandBarItemImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            // Items is cloned rather than referenced, because it is cleared right after and then
            // refilled.
            originalBarList = (ArrayList)this.Items.Clone();
            this.Items.Clear();
            string context = "";
            object contextControl = null;
            IFrameworkWindow2 frameworkWindow = this.framework.FocusedFrameworkWindow;
            if( frameworkWindow != null ) {
                // Without a focused window, the context stays empty and the control stays null for
                // the command lookups below.
                context = frameworkWindow.WindowContext;
                contextControl = frameworkWindow.Control;
            }


            CommandInfo aCommandInfo = this.Tag as CommandInfo;
            if( aCommandInfo != null ) {
                if(
                    aCommandInfo.CommandType == CommandType.ParentCollection || aCommandInfo.CommandType == CommandType.DynamicTopParentCollection ) {
                    CollectionCommand collectionCommand = aCommandInfo.Command as CollectionCommand;

                    //Allows the command to redistribute the SubCommandInfo's
                    if( collectionCommand == null ) {
                        // When Command is not a CollectionCommand, the command is resolved for the
                        // window context instead.
                        collectionCommand = aCommandInfo.GetCommandForContext( context ) as CollectionCommand;
                    }

                    if( collectionCommand != null && collectionCommand.SubCommandInfos.Count == 0 ) {
                        // An empty collection cancels the popup and puts the original items back
                        // right away.
                        args.Cancel = true;
                        this.Items.AddRange( originalBarList );
                        base.OnBeforePopup( args );
                        return;
                    }

                    // Here the whole menu becomes the collection's sub-commands, and the original
                    // items are not added back. A null collection leaves the menu empty.
                    replaceCollectionProxyCommand( collectionCommand );
                    checkSeparators();
                }
                else {
                    rebuildItemList();
                    checkSeparators();
                }
            }
            else {
                rebuildItemList();
                checkSeparators();
            }

            // Nested parent items stay enabled, items without a CommandInfo are left as they are,
            // and commands unavailable in this context are disabled.
            foreach( BarItem item in this.Items ) {
                if( item is StandardParentBarItem ) {
                    item.Enabled = true;
                }
                else {
                    CommandInfo aCommandInfo2 = item.Tag as CommandInfo;
                    if( aCommandInfo2 != null ) {
                        if( aCommandInfo2.IsAvailable( context ) == true ) {
                            try {
                                CommandStates states = aCommandInfo2.GetCommandState( context, contextControl );
                                // The states value is a set of flags; for example, a value with
                                // Enabled but not Checked enables the item and clears its check
                                // mark.
                                bool enabled = ( ( states & CommandStates.Enabled ) > 0 );
                                item.Enabled = enabled;

                                bool isChecked = ( ( states & CommandStates.Checked ) > 0 );
                                item.Checked = isChecked;
                            }
                            catch( Exception ex ) {
                                // A failing state query is reported and its item disabled, and the
                                // loop goes on with the remaining items.
                                framework.ComponentFramework.ReportUnexpectedException( ex, string.Format( Properties.Resources.ErrorGettingCommandState, aCommandInfo2.SystemName ) );
                                item.Enabled = false;
                            }
                        }
                        else {
                            item.Enabled = false;
                        }
                    }
                }
            }

            base.OnBeforePopup( args );
        }

        public override void OnPopupClosed( EventArgs args ) {
            //Restore the original command bar items
            this.Items.Clear();
            // Restoring the saved list drops the temporary items from Items; the loop below then
            // removes them from the manager.
            this.Items.AddRange( originalBarList );

            //ImageList clean up is handled in the CommandBarManager so don't worry about it here
            foreach( BarItem item in temporaryCollectionCommandBarItemList ) {
                this.Manager.Items.Remove( item );
                //Do not dispose of the StandardBarItem objects that represent the SubCommandInfo objects
            }

            temporaryCollectionCommandBarItemList = null;
            temporaryCollectionCommandBarItemImageList = null;
            base.OnPopupClosed( args );
        }
        #endregion

        #region Private methods
        private void rebuildItemList() {
            foreach( BarItem barItem in originalBarList ) {
                CommandInfo aCommandInfo = barItem.Tag as CommandInfo;
                if( aCommandInfo != null ) {
                    // Plain commands, toggles and parent collections are kept as they are. Dynamic
                    // top-level collections are replaced in place by their sub-commands, which
                    // take the proxy item's hotkey-hint setting. Any other command type is
                    // dropped.
                    if( aCommandInfo.CommandType == CommandType.Command || aCommandInfo.CommandType == CommandType.Toggle || aCommandInfo.CommandType == CommandType.ParentCollection ) {
                        this.Items.Add( barItem );
                    }
                    else if( aCommandInfo.CommandType == CommandType.DynamicTopParentCollection ) {
                        CollectionCommand collection = aCommandInfo.Command as CollectionCommand;
                        replaceCollectionProxyCommand( collection, barItem as StandardBarItem );
                    }
                }
                else {
                    this.Items.Add( barItem );
                }
            }
        }

        private void replaceCollectionProxyCommand( CollectionCommand collectionCommand ) {
            replaceCollectionProxyCommand( collectionCommand, null );
        }

        private void replaceCollectionProxyCommand( CollectionCommand collectionCommand, StandardBarItem proxyBarItem ) {
            if( collectionCommand == null ) {
                return;
            }

            bool hintViaKey = false;
            if( proxyBarItem != null ) {
                hintViaKey = proxyBarItem.HintViaHotKeyPrefix;
            }

            foreach( CommandInfo aCommandInfo in collectionCommand.SubCommandInfos ) {
                // Each sub-item is registered with the bar manager as well as added to this menu,
                // which is why OnPopupClosed removes it from the manager.
                StandardBarItem sbi = new StandardBarItem( framework );
                this.Manager.Items.Add( sbi );
                
                sbi.Text = aCommandInfo.DisplayName;
                // A display name of "-" makes a separator, which gets no tooltip, tag, ID or
                // image.
                if( sbi.Text != "-" ) {
                    sbi.ShowMnemonicUnderlinesAlways = hintViaKey;
                    sbi.Tooltip = aCommandInfo.ToolTipText;
                    sbi.Tag = aCommandInfo;

                    //This information can be used to determine which item was clicked on
                    sbi.ID = aCommandInfo.SystemName;

                    if( aCommandInfo.Icon != null ) {
                        temporaryCollectionCommandBarItemImageList.Images.Add( aCommandInfo.Icon );
                        sbi.ImageList = temporaryCollectionCommandBarItemImageList;
                        // Icons are appended to this popup's own image list, so the new image is
                        // always the last one; for example, the third icon added gets index 2.
                        sbi.ImageIndex = temporaryCollectionCommandBarItemImageList.Images.Count - 1;
                    }
                }

                this.Items.Add( sbi );
                temporaryCollectionCommandBarItemList.Add( sbi );
            }
        }

        private void checkSeparators() {
            // Walking from the end removes the later item of each pair of adjacent separators; for
            // example, "A", "-", "-", "-", "B" becomes "A", "-", "B". A leading and a trailing
            // separator are then dropped.
            for( int ndx = this.Items.Count - 1; ndx > 0; ndx-- ) {
                if( this.Items[ ndx ].Text == "-" && this.Items[ ndx - 1 ].Text == "-" ) {
                    this.Items.RemoveAt( ndx );
                }
            }
            if( this.Items.Count > 0 && this.Items[ 0 ].Text == "-" ) {
                this.Items.RemoveAt( 0 );
            }
            if( this.Items.Count > 0 && this.Items[ this.Items.Count - 1 ].Text == "-" ) {
                this.Items.RemoveAt( this.Items.Count - 1 );
            }
        }
        #endregion
    }
}
