/*
 * Implements "Print.Tree.Selected", which prints documentation for the subtree rooted at the node
 * selected in the UI framework. The guard and flag handling match the other print commands: it
 * returns silently while IsWorkInProgress is set and clears the flag in finally.
 */
using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.MediatorCustomization;

namespace Syritia.Fdt.Mediator.Commands
{
    public class PrintTreeFromSelectionCommand : AbstractBaseCommand
    {
        public PrintTreeFromSelectionCommand(FdtMediator fdtMediator) :
            base(fdtMediator)
        {
            OriginalName = "Print.Tree.Selected";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            IProjectNode selectedNode = Syritia.Fdt.Container.Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IProjectNode;
            if (selectedNode != null)
            {
                // Any selected node is printable except a root with no children; no selection, or
                // a selection that is not a project node, disables the command.
                if (selectedNode.IsRoot && selectedNode.HasChildren() == false)
                {
                    return CommandStates.Disabled;
                }
                else
                {
                    return CommandStates.Enabled;
                }
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context , params object[] parameters)
        {
            if (fdtMediator == null)
            {
                throw new IllegalStateException();
            }

            if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
            {
                return;
            }

            try
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;
                // Unlike the enablement check, the selection is cast to IDtmProxy here, so a
                // selected project node that is not a DTM proxy reaches Print as null.
                IDtmProxy rootProxy = Syritia.Fdt.Container.Utility.GetSelectedObject(fdtMediator.UIFramework.SelectedObject) as IDtmProxy;

                PrintDocumentation print = new PrintDocumentation();
                print.Print(fdtMediator, rootProxy);
            }
            catch (Exception x)
            {
                throw new System.Exception(x.Message , x.InnerException);
            }
            finally
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
            }
        }
    }
}
