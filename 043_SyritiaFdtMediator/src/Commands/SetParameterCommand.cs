/*
 * Implements "Parameter.Set", which writes parameters back to the selected DTM proxy or, failing
 * that, to the selected channel proxy. It first writes the parametersString stored on the mediator
 * by GetParameterCommand, then writes the proxy's own current parameters, and shows the outcome.
 */
using System.Windows.Forms;


using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;



namespace Syritia.Fdt.Mediator.Commands
{
    public class SetParameterCommand : AbstractBaseCommand
    {
        public SetParameterCommand(FdtMediator fdtMediator) :
            base(fdtMediator)
        {
            OriginalName = "Parameter.Set";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            IDtmProxy dtmProxy = Syritia.Fdt.Container.Utility.GetSelectedObject(uiFramework.SelectedObject) as IDtmProxy;
            if (dtmProxy != null)
            {
                // Two writes in a row: first the stored string, then the proxy's freshly read
                // parameters; success is overwritten, so the message shows only the second write's
                // result.
                bool success = dtmProxy.SetParameters(fdtMediator.parametersString);
                success = dtmProxy.SetParameters(dtmProxy.GetParameters());
                MessageBox.Show("Result SetParameters: " + success.ToString());
            }
            else
            {
                // Reached only when the selection is not a DTM proxy; nothing happens if it is not
                // a channel proxy either.
                IFdtChannelProxy fdtChannelProxy = Syritia.Fdt.Container.Utility.GetSelectedObject(uiFramework.SelectedObject) as IFdtChannelProxy;
                if (fdtChannelProxy != null)
                {
                    bool success = fdtChannelProxy.SetParameters(fdtMediator.parametersString);
                    success = fdtChannelProxy.SetParameters(fdtChannelProxy.GetParameters());
                    MessageBox.Show("Result SetParameters: " + success.ToString());
                }
            }
        }
    }
}
