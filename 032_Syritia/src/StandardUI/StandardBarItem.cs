/*
 * A Syncfusion menu bar item that runs the CommandInfo kept in its Tag when it is clicked. On a
 * click it takes the command context and target object from the focused framework window. If the
 * command is not available there, it can switch to the current editor. A WPF ElementHost is
 * replaced by its hosted child before the command sees it. Exceptions thrown by the command are
 * reported through the component framework, and the click is then passed on to the base item.
 * Clone and CopyTo keep the framework reference, Tag and custom font on copies.
 */
using Syritia.Properties;
using Syritia.UIFramework;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Syritia.StandardUI
{
    /// <summary>
    /// the bar item
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    class StandardBarItem : Syncfusion.Windows.Forms.Tools.XPMenus.BarItem
    {
        internal StandardBarItem(StandardUIFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Called after item was clicked
        /// </summary>
        /// <param name="args"></param>
        protected override void OnItemClicked(EventArgs args)
        {
            // Items whose Tag holds no CommandInfo, such as plain separators or parents, skip
            // command execution and only get the base click handling.
            CommandInfo commandInfo = Tag as CommandInfo;
            if (commandInfo != null)
            {
                //start the command
                IFrameworkWindow2 focusedFrameworkWindow = framework.FocusedFrameworkWindow;
                var context = string.Empty;
                object obj = null;
                // With no focused window the command runs with an empty context and a null object.
                if (focusedFrameworkWindow != null)
                {
                    context = focusedFrameworkWindow.WindowContext;
                    //--
                    obj = focusedFrameworkWindow.Control;
                    // When WPF is available, a WinForms ElementHost is unwrapped so the command
                    // receives the WPF element rather than its host.
                    if (Syritia.Internal.StandardUI.Wpf.IsAvailable)
                    {
                        obj = HostedChild(obj);
                    }
                }
                if (!commandInfo.IsAvailable(context))
                {
                    // The fallback applies only when the focused window is the current control bar
                    // and an editor exists. The equality also holds when no window is focused and
                    // no control bar is current, so the editor is used then as well.
                    if ((framework.CurrentControlBar == focusedFrameworkWindow) && (framework.CurrentEditor != null))
                    {
                        context = framework.CurrentEditor.DocumentType;
                        //--
                        obj = framework.CurrentEditor.Control;
                        if (Syritia.Internal.StandardUI.Wpf.IsAvailable)
                        {
                            obj = HostedChild(obj);
                        }
                    }
                }
                try
                {
                    // The parameter is appended only when set, so commands without one receive
                    // just the context and the object.
                    if (commandParameter == null)
                    {
                        commandInfo.Execute(context, obj);
                    }
                    else
                    {
                        commandInfo.Execute(context, obj, commandParameter);
                    }
                }
                catch (Exception ex)
                {
                    framework.ComponentFramework.ReportUnexpectedException(ex, string.Format(Resources.ErrorExecutingCommand, commandInfo.SystemName));
                }
            }
            base.OnItemClicked(args);
        }

        private static object HostedChild(object obj)
        {
            return obj is ElementHost ? (obj as ElementHost).Child : obj;
        }

        /// <summary>
        /// Implementation for IClonable interface
        /// </summary>
        /// <returns>returns a deep copy of this item</returns>
        public override object Clone()
        {
            // CommandParameter is not carried into the copy; callers that need it set it on the
            // clone afterwards.
            StandardBarItem item = new StandardBarItem(framework);
            item.Tag = Tag;
            CopyTo(item);
            return item;
        }

        /// <summary>
        /// This methods is used internally to copy the BarItem (this instance) onto the specified BarItem.
        /// </summary>
        public override void CopyTo(BarItem barItem)
        {
            if (barItem == null)
            {
                throw new ArgumentNullException("barItem");
            }
            base.CopyTo(barItem);
            //--
            barItem.CustomTextFont = CustomTextFont;
        }

        /// <summary>
        /// Needed to find the focused window and current editor and to report failures, so it is
        /// handed to every clone.
        /// </summary>
        private StandardUIFramework framework;
        private object commandParameter;

        /// <summary>
        /// the parameter of the command process this item. This property will be passed as additional parameter
        /// when the command is executed, only if it's not null.
        /// </summary>
        public object CommandParameter
        {
            get { return commandParameter; }
            set { commandParameter = value; }
        }

        public bool HintViaHotKeyPrefix
        {
            get
            {
                bool value = false;
                // The value is read through reflection from a non-public instance property of the
                // Syncfusion base BarItem. If that property cannot be found, the result stays
                // false.
                PropertyInfo pi = typeof(BarItem).GetProperty("HintViaHotKeyPrefix", BindingFlags.NonPublic | BindingFlags.Instance);
                if (pi != null)
                {
                    value = (bool)pi.GetValue(this, null); // Liest den privaten wert von HintViaHotKey aus!
                }
                return value;
            }
        }
    }
}
