/*
 * Implements "Print.Catalog", which outputs the DTM catalog either through PrintCatalog or, when
 * the mediator configuration sets PrintAsHtmlDocument, as an HTML document that is then shown. It
 * is enabled only while the catalog holds at least one DTM type. OnExecute guards the work with
 * the container's IsWorkInProgress flag, so it does nothing while another operation has that flag
 * set.
 */
using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;

namespace Syritia.Fdt.Mediator.Commands
{
    using MediatorCustomization;

    public class PrintCatalogCommand : AbstractBaseCommand
    {
        public PrintCatalogCommand(FdtMediator fdtMediator) :
            base(fdtMediator)
        {
            OriginalName = "Print.Catalog";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            if (fdtMediator.SyritiaFdtContainer.DtmCatalog.DtmTypes.Count == 0)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return CommandStates.Enabled;
            }
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            if (fdtMediator == null)
            {
                throw new IllegalStateException();
            }

            // Returning here, before the try, leaves the flag with whoever set it; the finally
            // below only clears a flag this call set.
            if (fdtMediator.SyritiaFdtContainer.IsWorkInProgress)
            {
                return;
            }

            try
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = true;

                if (!fdtMediator.FdtMediatorConfiguration.PrintAsHtmlDocument)
                {
                    PrintCatalog print = new PrintCatalog();
                    print.Print(fdtMediator.MainWinHandle, fdtMediator);
                }
                else
                {
                    HtmlCatalog htmlCatalog = new HtmlCatalog();
                    htmlCatalog.CreateHtmlDocument(fdtMediator.MainWinHandle, fdtMediator);
                    htmlCatalog.Show();
                }
            }
            catch (Exception x)
            {
                // The rethrown exception keeps the caught message but takes the caught exception's
                // InnerException, not the caught exception itself, as its inner exception.
                throw new System.Exception(x.Message, x.InnerException);
            }
            finally
            {
                fdtMediator.SyritiaFdtContainer.IsWorkInProgress = false;
            }
        }
    }
}
