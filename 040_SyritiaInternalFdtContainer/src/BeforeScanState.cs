/*
 * Holds a scan that has been requested but not yet started, until the manager raises a
 * continue-scan event and the state changes to ScanState. On start it signals that cancellation is
 * finished, so an abort arriving here completes without waiting.
 */
using System;
using Syritia.Internal.Fdt.Container.Manager;
namespace Syritia.Internal.Fdt.Container
{
    internal class BeforeScanState : BaseState
    {
        public BeforeScanState(TopologyScanManager manager)
            : base(manager, Syritia.Fdt.Container.TopologyScanState.None)
        {

        }

        protected override void AttachManagerEvents()
        {
            base.AttachManagerEvents();
            // The continue event is added on top of the base abort subscription;
            // DetachManagerEvents removes both.
            this.Manager.ContinueScanOccured += new EventHandler(Manager_ContinueScanOccured);
        }

        protected override void DetachManagerEvents()
        {
            base.DetachManagerEvents();
            this.Manager.ContinueScanOccured -= new EventHandler(Manager_ContinueScanOccured);
        }

        private void Manager_ContinueScanOccured(object sender, EventArgs e)
        {
            ChangeState(new ScanState(this.Manager));
        }

        public override void Start()
        {
            base.Start();
            // This state has no running work, so the event is set in advance for a possible abort.
            CancelationFinishedEvent.Set();
        }
    }
}
