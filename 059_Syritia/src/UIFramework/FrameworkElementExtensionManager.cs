/*
 * Routes the global Edit.Cut, Edit.Copy and Edit.Paste commands to the matching WPF
 * ApplicationCommands on the element that a command context points to, and shows configured
 * context menus for elements. Once startup has completed, it installs its handler on
 * FrameworkElementExtension, which looks up a menu by system name through the context menu service
 * and shows it. While that menu is being shown, a change to the element's ContextMenu property
 * makes the new menu copy the element's window context and send its items' commands to the main
 * window.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Syritia.Components;
using Syritia.WpfCommon;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Component that registers the <see cref="Components.Command"/>s of framework elements, for example common
    /// <see cref="FrameworkElement"/>.
    /// </summary>
    public partial class FrameworkElementExtensionManager : SyritiaComponent
    {
        IContextMenuManager contextMenuManager;

        /// <summary>
        /// Overridden. See <ref cref="SyritiaComponent.Initialize"/>.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The context menu handler is installed when StartupCompleted fires, not during
            // Initialize itself.
            this.ComponentFramework.StartupCompleted +=
                (object sender, EventArgs ev) =>
                {
                    FrameworkElementExtension.ShowContextMenuHandler = OnShowContextMenu;
                };
        }

        /// <summary>
        /// Overridden. Returns all <see cref="Components.Command"/>s.
        /// </summary>
        /// <seealso cref="Syritia.Components.ICommandAdapter.Commands"/>
        public override IEnumerable Commands
        {
            get
            {
                // A new array is built on every get; each command pairs its name with its execute
                // method and its state method.
                return new Command[]
                {
                    new GlobalSyritiaCommand("Edit.Cut", Cut, CanCut),
                    new GlobalSyritiaCommand("Edit.Copy", Copy, CanCopy),
                    new GlobalSyritiaCommand("Edit.Paste", Paste, CanPaste)
                };
            }
        }


        /// <summary>
        /// A ContextMenu is itself a FrameworkElement, so it is checked second and replaced by its
        /// PlacementTarget; this makes the commands act on the element the menu was opened for.
        /// Returns null when the context is neither, or when the placement target is not a
        /// FrameworkElement.
        /// </summary>
        private static FrameworkElement ContextToTarget(object context)
        {
            FrameworkElement frameworkElement = context as FrameworkElement; ;
            ContextMenu contextMenu = context as ContextMenu;

            if (contextMenu != null)
            {
                frameworkElement = contextMenu.PlacementTarget as FrameworkElement;
            }

            return frameworkElement;
        }

        /// <summary>
        /// <see cref="GlobalSyritiaCommand.CommandStateMethodWithParams"/>.
        /// </summary>
        CommandStates CanCut(object context, params object[] parameters)
        {
            // Zero means no state flags; Enabled is added only when there is a target and WPF
            // reports that Cut can run on it.
            CommandStates result = 0;
            FrameworkElement frameworkElement = ContextToTarget(context);

            if (frameworkElement != null)
            {
                if (ApplicationCommands.Cut.CanExecute(parameters, frameworkElement))
                {
                    result |= CommandStates.Enabled;
                }
            }

            return result;
        }

        private void Cut(object context, params object[] parameters)
        {
            FrameworkElement frameworkElement = ContextToTarget(context);

            if (frameworkElement != null)
            {
                // The parameters array goes to WPF as the command parameter, and the element is
                // the target that routing starts from.
                ApplicationCommands.Cut.Execute(parameters, frameworkElement);
            }
        }

        /// <summary>
        /// <see cref="GlobalSyritiaCommand.CommandStateMethodWithParams"/>.
        /// </summary>
        CommandStates CanCopy(object context, params object[] parameters)
        {
            // Same rule as CanCut, applied to the WPF Copy command.
            CommandStates result = 0;
            FrameworkElement frameworkElement = ContextToTarget(context);

            if (frameworkElement != null)
            {
                if (ApplicationCommands.Copy.CanExecute(parameters, frameworkElement))
                {
                    result |= CommandStates.Enabled;
                }
            }

            return result;
        }

        private void Copy(object context, params object[] parameters)
        {
            FrameworkElement frameworkElement = ContextToTarget(context);

            if (frameworkElement != null)
            {
                ApplicationCommands.Copy.Execute(parameters, frameworkElement);
            }
        }

        /// <summary>
        /// <see cref="GlobalSyritiaCommand.CommandStateMethodWithParams"/>.
        /// </summary>
        CommandStates CanPaste(object context, params object[] parameters)
        {
            // Same rule as CanCut, applied to the WPF Paste command.
            CommandStates result = 0;
            FrameworkElement frameworkElement = ContextToTarget(context);

            if (frameworkElement != null)
            {
                if (ApplicationCommands.Paste.CanExecute(parameters, frameworkElement))
                {
                    result |= CommandStates.Enabled;
                }
            }

            return result;
        }

        private void Paste(object context, params object[] parameters)
        {
            FrameworkElement frameworkElement = ContextToTarget(context);

            if (frameworkElement != null)
            {
                ApplicationCommands.Paste.Execute(parameters, frameworkElement);
            }
        }

        /// <summary>
        /// Looks up the context menu service on first use. While the lookup yields null, it is
        /// repeated on every access.
        /// </summary>
        private IContextMenuManager ContextMenuManager
        {
            get
            {
                if (contextMenuManager == null)
                {
                    contextMenuManager = GetService<IContextMenuManager>();
                }

                return contextMenuManager;
            }
        }

        /// <summary>
        /// Does nothing without a target, without the context menu service, or when no menu has the
        /// given system name.
        /// </summary>
        private void OnShowContextMenu(string contextMenuSystemName, FrameworkElement target, double positionX, double positionY)
        {
            if (target != null && ContextMenuManager != null)
            {
                IContextMenu menu = ContextMenuManager.GetContextMenu(contextMenuSystemName);
                if (menu != null)
                {
                    DependencyPropertyDescriptor dp = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ContextMenuProperty, typeof(FrameworkElement));
                    // The listener is attached only for the duration of menu.Show and removed
                    // right after it returns, so only ContextMenu changes on the target during
                    // that call reach OnContextMenuChanged.
                    dp.AddValueChanged(target, OnContextMenuChanged);

                    menu.Show(target, positionX, positionY);

                    dp.RemoveValueChanged(target, OnContextMenuChanged);
                }
            }
        }

        private void OnContextMenuChanged(object sender, EventArgs e)
        {
            FrameworkElement target = sender as FrameworkElement;
            if (target != null && target.ContextMenu != null)
            {
                // The menu gets the same WindowContext value as the element it belongs to.
                target.ContextMenu.SetValue(FrameworkElementExtension.WindowContextProperty, target.GetValue(FrameworkElementExtension.WindowContextProperty));

                // Only MenuItem entries are updated; items of another type, such as a Separator,
                // are skipped here.
                foreach (MenuItem menuItem in target.ContextMenu.Items.OfType<MenuItem>())
                {
                    // The commands of these items are raised on the main window instead of being
                    // routed from the element that has keyboard focus.
                    menuItem.CommandTarget = System.Windows.Application.Current.MainWindow;
                }
            }
        }
    }
}
