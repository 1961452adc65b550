using Syritia.UIFramework.Dialogs;
using Button = Syritia.UIFramework.Dialogs.MessageBoxButton;
using Icon = Syritia.UIFramework.Dialogs.MessageBoxImage;
using Result = Syritia.UIFramework.Dialogs.MessageBoxResult;
using SysMessageBox = System.Windows.MessageBox;
using Win = System.Windows;

namespace Syritia.StandardUI.Dialog
{
    class StandardMessageBox : IMessageBox
    {
        private static IMessageBox instance;
        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public static IMessageBox Instance {
            get
            { return instance ?? (instance = new StandardMessageBox()); }
        }

        #region IMessageBox Members

        /// <summary>
        /// Each overload forwards its arguments unchanged to the matching System.Windows.MessageBox
        /// overload.
        /// </summary>
        public MessageBoxResult Show(string messageBoxText)
        {
            return SysMessageBox.Show(messageBoxText);
        }

        public MessageBoxResult Show(string messageBoxText, string caption)
        {
            return SysMessageBox.Show(messageBoxText, caption);
        }

        /// <summary>
        /// Any owner that is not a WPF Window is passed on as null, so a Windows Forms owner is not
        /// used as the parent.
        /// </summary>
        public MessageBoxResult Show(object owner, string messageBoxText)
        {
            return SysMessageBox.Show(owner as Win.Window, messageBoxText);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return SysMessageBox.Show(messageBoxText, caption, button);
        }

        public MessageBoxResult Show(object owner, string messageBoxText, string caption)
        {
            return SysMessageBox.Show(owner as Win.Window, messageBoxText, caption);
        }

        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return SysMessageBox.Show(messageBoxText, caption, button, icon);
        }

        public MessageBoxResult Show(object owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return SysMessageBox.Show(owner as Win.Window, messageBoxText, caption, button);
        }

        public MessageBoxResult Show(object owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return SysMessageBox.Show(owner as Win.Window, messageBoxText, caption, button, icon);
        }

        #endregion
    }
}
