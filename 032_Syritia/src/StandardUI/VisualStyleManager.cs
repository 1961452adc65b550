/*
 * Holds the main form's visual style choice and applies it to the form's bar manager.
 * ChangeToVS2010Style sets a flag and writes new colors into the Office2007 color table kept in
 * the colors field. UpdateBarManagerVisualStyle then picks VS2005 styling when the flag is set and
 * Office2007 otherwise, so it must be called after the switch for the bar manager to change.
 */
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Syncfusion.Windows.Forms.Tools;
using System.Drawing;

namespace Syritia.StandardUI
{
    internal class VisualStyleManager
    {
        #region Fields
        private StandardUIForm mainForm;
        private bool isVS2010Style = false;
        private Office2007Colors colors = Syncfusion.Windows.Forms.Office2007Colors.Default;
        #endregion
        #region Constructors
        public VisualStyleManager(StandardUIForm mainForm)
        {
            this.mainForm = mainForm;
        }
        #endregion

        public void ChangeToVS2010Style()
        {
            isVS2010Style = true;
            // The color table changes right away; the bar manager's style changes only on the next
            // UpdateBarManagerVisualStyle call.
            CustomOffice2007Colors();
        }

        public void UpdateBarManagerVisualStyle()
        {
            // Nothing here clears the flag, so once ChangeToVS2010Style has run this always picks
            // VS2005.
            if (isVS2010Style)
            {
                mainForm.BarMgr.Style = VisualStyle.VS2005;
            }
            else
            {
                mainForm.BarMgr.Style = VisualStyle.Office2007;
            }
        }
        public void UpdateDockingManagerVisualStyle()
        {
        }

      
        void CustomOffice2007Colors()
        {
            // The command bar's dark and light entries receive the same value here.
            colors.CommandBarBorderColor = System.Drawing.Color.FromArgb(96, 114, 140);
            colors.CommandBarDarkColor = System.Drawing.Color.FromArgb(188, 199, 216);
            colors.CommandBarLightColor = System.Drawing.Color.FromArgb(188, 199, 216);

            colors.DockBarBackColor = System.Drawing.Color.FromArgb(156, 170, 193);

            // Drop-down entries use one value for the normal state, another for highlight and a
            // third for pressed, each written to both the light and dark entries.
            colors.MenuColumnColor = System.Drawing.Color.FromArgb(222, 227, 233);
            colors.DropDownBarItemBorderColor = System.Drawing.Color.FromArgb(213, 220, 232);
            colors.DropDownBarItemDarkColor = System.Drawing.Color.FromArgb(213, 220, 232);
            colors.DropDownBarItemLightColor = System.Drawing.Color.FromArgb(213, 220, 232);
            colors.DropDownDarkColor = System.Drawing.Color.FromArgb(213, 220, 232);
            colors.DropDownHighlightDarkColor = System.Drawing.Color.FromArgb(255, 246, 217);
            colors.DropDownHighlightLightColor = System.Drawing.Color.FromArgb(255, 246, 217);
            colors.DropDownLightColor = System.Drawing.Color.FromArgb(213, 220, 232);
            colors.DropDownPressedDarkColor = System.Drawing.Color.FromArgb(255, 232, 166);
            colors.DropDownPressedLightColor = System.Drawing.Color.FromArgb(255, 232, 166);
        }
    }
}
