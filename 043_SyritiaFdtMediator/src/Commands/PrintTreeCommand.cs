/*
 * Implements "Print.Tree", which prints documentation for the project tree starting at the
 * container's project node. It is enabled only when a project exists and has at least one child.
 * Like the other print commands, it sets the container's IsWorkInProgress flag for the duration
 * and returns silently if the flag is already set.
 */
using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.MediatorCustomization;

namespace Syritia.Fdt.Mediator.Commands
{
    public class PrintTreeCommand : AbstractBaseCommand
    {
        public PrintTreeCommand(FdtMediator fdtMediator) :
            base(fdtMediator)
        {
            this.OriginalName = "Print.Tree";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            IProjectNode projectNode = fdtMediator.SyritiaFdtContainer.Project;
            if (projectNode != null)
            {
                if (projectNode.HasChildren() == false)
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

        protected override void OnExecute(object context, params object[] parameters)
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
                // The project node is passed on as an IDtmProxy; if it is not one, Print receives
                // null.
                IDtmProxy rootProxy = fdtMediator.SyritiaFdtContainer.Project as IDtmProxy;
                
                PrintDocumentation print = new PrintDocumentation();
                print.Print(fdtMediator, rootProxy);
            }
            catch (System.Exception x)
            {
                // Rethrown with the caught message and the caught exception's InnerException as
                // inner exception.
                throw new System.Exception(x.Message, x.InnerException);
            }
            finally
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
            }
        }
    }
}
