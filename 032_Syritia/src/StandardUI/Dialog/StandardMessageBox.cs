/*
 * Implements IMessageBox on top of the Windows Forms MessageBox by converting enum values with
 * plain casts in both directions. A single shared instance is exposed through Instance. Each Show
 * overload makes exactly one call to the Windows Forms box and returns the converted result.
 */
using Syritia.UIFramework.Dialogs;
using Button = Syritia.UIFramework.Dialogs.MessageBoxButton;
using Icon = Syritia.UIFramework.Dialogs.MessageBoxImage;
using Result = Syritia.UIFramework.Dialogs.MessageBoxResult;
using SysMessageBox = System.Windows.Forms.MessageBox;
using Win = System.Windows.Forms;

namespace Syritia.StandardUI.Dialog
{
    class StandardMessageBox : IMessageBox
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static IMessageBox instance;
        public static IMessageBox Instance {
            get
            { return instance ?? (instance = new StandardMessageBox()); }
        }

        #region IMessageBox Members

        /// <summary>
        /// Each overload forwards its arguments to the matching Windows Forms MessageBox overload;
        /// the buttons, icons and results have the same values there.
        /// </summary>
        public MessageBoxResult Show(string messageBoxText)
        {
            // The DialogResult coming back is cast to the framework result type by its number.
            return (Result)SysMessageBox.Show(messageBoxText);
        }

        public MessageBoxResult Show(string messageBoxText, string caption)
        {
            return (Result)SysMessageBox.Show(messageBoxText, caption);
        }

        /// <summary>
        /// Any owner that is not a window is passed on as null.
        /// </summary>
        public MessageBoxResult Show(object owner, string messageBoxText)
        {
            return (Result)SysMessageBox.Show(owner as Win.IWin32Window, messageBoxText);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            // The cast keeps the numeric value, so a button value maps correctly only if it
            // matches a MessageBoxButtons member.
            return (Result)SysMessageBox.Show(messageBoxText, caption, (Win.MessageBoxButtons)button);
        }

        public MessageBoxResult Show(object owner, string messageBoxText, string caption)
        {
            // As in the overload above, an owner that is not an IWin32Window ends up as null.
            return (Result)SysMessageBox.Show(owner as Win.IWin32Window, messageBoxText, caption);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Icon values are cast the same way, by number, to MessageBoxIcon.
            return (Result)SysMessageBox.Show(messageBoxText, caption, (Win.MessageBoxButtons)button, (Win.MessageBoxIcon)icon);
        }

        public MessageBoxResult Show(object owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return (Result)SysMessageBox.Show(owner as Win.IWin32Window, messageBoxText, caption, (Win.MessageBoxButtons)button);
        }

        public MessageBoxResult Show(object owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return (Result)SysMessageBox.Show(owner as Win.IWin32Window, messageBoxText, caption, (Win.MessageBoxButtons)button, (Win.MessageBoxIcon)icon);
        }

        #endregion
    }
}
