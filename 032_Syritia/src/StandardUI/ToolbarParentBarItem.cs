/*
 * Makes a toolbar parent item act like a split button. It remembers the last sub-item chosen,
 * shows that item's image and tooltip as its own, and runs that item again when the parent itself
 * is clicked. Before each popup, the current drop-down items get click handlers. The first item
 * clicked becomes the active item, and all handlers are then removed until the next popup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.UIFramework;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syritia.StandardUI;

namespace Syritia.StandardUI
{
	internal class ToolbarParentBarItem : StandardParentBarItem
	{
		private BarItems dropDownItems = null;
		/// <summary>
		/// The item that clicking the parent runs; it is null until one is initialized or chosen.
		/// </summary>
		private StandardBarItem activeItem = null;
    
		public ToolbarParentBarItem(StandardUIFramework framework) : base(framework)
		{
			this.ParentStyle = ParentBarItemStyle.Flat;
		}
	    
    public string CollectionCommandName
    {
      get
      {
        return this.ID;
      }
    }
    
    public string ActiveItemCommandName
    {
      get
      {
        if (this.activeItem==null)
        {
          return string.Empty;
        }
        else
        {
          return this.activeItem.ID;
        }
      }
    }
    
    /// <summary>
    /// Finds the sub-command whose SystemName equals the given name under the CollectionCommand in
    /// Tag, falling back to the first sub-command. If an active item already exists and no name
    /// matches, the old item is kept. If Tag holds no CollectionCommand, nothing changes.
    /// </summary>
    public void InitializeActiveItem(string activeItemCommandName)
    {
      CommandInfo ci = this.Tag as CommandInfo;
      if (ci!=null)
      {
        CollectionCommand cc = ci.Command as CollectionCommand;
        if (cc!=null)
        {
          foreach (CommandInfo item in cc.SubCommandInfos)
          {
            if (item.SystemName==activeItemCommandName)
            {
              // Creates a new StandardBarItem from the command info rather than reusing one of
              // Items.
              this.activeItem = this.CreateBarItem(item);
              break;
            }
          }
          if (this.activeItem==null && cc.SubCommandInfos.Count>0)
          {
            this.activeItem = this.CreateBarItem(cc.SubCommandInfos[0] as CommandInfo);
          }
        }
      }
    }
    
    public override void OnBeforePopup(CancelEventArgs args)
		{
			base.OnBeforePopup(args);
			// The list is rebuilt on each popup so that handlers are attached to the items present
			// right now.
			this.CreateDropDownBarItemList();
		}

    public override ImageList ImageList
    {
      get
      {
        // When the active item has no image (index below zero), the parent's own image is used.
        if (this.activeItem!=null && this.activeItem.ImageIndex>=0)
        {
          return this.activeItem.ImageList;
        }
        else
        {
          return base.ImageList;
        }
      }
    }
    
    public override int ImageIndex
		{
			get
			{
        if (this.activeItem!=null && this.activeItem.ImageIndex>=0)
        {
          return this.activeItem.ImageIndex;
        }
        else
        {
				  return base.ImageIndex;
        }
			}
		}
		
		public override string Tooltip
		{
			get
			{
        if (this.activeItem!=null)
        {
          return this.activeItem.Tooltip;
        }
        else
        {
          return base.Tooltip;
        }
			}
		}
    
    protected override void OnItemClicked(EventArgs args)
    {
      if (this.activeItem!=null)
      {
        this.activeItem.PerformClick();
      }
      // The active item's click runs before the parent's own click handling.
      base.OnItemClicked(args);
    }
    
    private void CreateDropDownBarItemList()
		{
			// Unhooking the previous list first keeps any item from getting item_Click attached
			// twice.
			if (this.dropDownItems!=null)
			{
				this.DestroyDropDownBarItemList();
			}
			this.dropDownItems = new BarItems((BarItem[])this.Items.ToArray(typeof(BarItem)));
			foreach (BarItem item in (ArrayList)dropDownItems)
			{
				item.Click += new EventHandler(item_Click);
			}
		}
		
		private void DestroyDropDownBarItemList()
		{
			foreach (BarItem item in (ArrayList)dropDownItems)
			{
				item.Click -= new EventHandler(item_Click);
			}
			dropDownItems = null;
		}
		
		private void item_Click(object sender, EventArgs e)
		{
			// A sender that is not a StandardBarItem sets the active item to null, so the parent's
			// own image and tooltip come back.
			this.activeItem = sender as StandardBarItem;
			this.DestroyDropDownBarItemList();
		}
    
    private StandardBarItem CreateBarItem(CommandInfo commandInfo)
    {
      StandardBarItem result = new StandardBarItem(this.Framework);
      result.Text = commandInfo.DisplayName;
      result.Tooltip = commandInfo.ToolTipText;
      result.Tag = commandInfo;
      result.ID = commandInfo.SystemName;

			if (commandInfo.Icon != null)
			{
				// Each icon gets its own single-image list, which is why the index is always 0.
				ImageList imageList = new ImageList();
				imageList.Images.Add(commandInfo.Icon);

				result.ImageList = imageList;
				result.ImageIndex = 0;
			}

      return result;
    }
	}
}
