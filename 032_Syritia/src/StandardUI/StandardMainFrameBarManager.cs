/*
 * Exposes the command bar manager's bar locking through LockBars and UnLockBars, which call
 * straight through; the constructors only forward to MainFrameBarManager.
 */
namespace Syritia.StandardUI {
    using System.Windows.Forms;
    using System.ComponentModel;
    using Syncfusion.Windows.Forms.Tools.XPMenus;

    internal class StandardMainFrameBarManager : MainFrameBarManager {
        public StandardMainFrameBarManager() : base() {
        }

        public StandardMainFrameBarManager(IContainer container, Form form) : base(container, form) {
        }

        public void LockBars( ) {
            this.commandBarManager.LockBars();
        }

        public void UnLockBars() {
            this.commandBarManager.UnLockBars();
        }
    }
}
