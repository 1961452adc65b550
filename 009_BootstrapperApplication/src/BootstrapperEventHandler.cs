/*
 * Relays WiX bootstrapper engine events to handler parts imported through MEF. The composition
 * container fills the import arrays and the package model, then calls OnImportsSatisfied. That
 * method subscribes to engine events only for categories that received at least one
 * implementation. Each private handler then calls every implementation in its category's array, in
 * array order. Apply completion also notifies error handlers and can turn a restart status into a
 * restart result, and shutdown lets any handler change the engine's result.
 */
namespace BootstrapperApplication
{
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Linq;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using global::BootstrapperApplication.Core;
    using ApplyRestart = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ApplyRestart;

    public sealed class BootstrapperEventHandler : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Kept so OnImportsSatisfied can attach to its events; hidden from debugger views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        [ImportMany]
        public IBootstrapperProgress[] ProgressImplementations { get; set; }

        [ImportMany]
        public IBootstrapperDetect[] DetectImplementations { get; set; }

        [ImportMany]
        public IBootstrapperPlan[] PlanImplementations { get; set; }

        [ImportMany]
        public IBootstrapperApply[] ApplyImplementations { get; set; }

        [ImportMany]
        public IBootstrapperError[] ErrorImplementations { get; set; }

        [ImportMany]
        public IBootstrapperShutdown[] ShutdownImplementations { get; set; }

        /// <summary>
        /// A single required import; its Packages list maps engine package ids to model items for
        /// progress reporting.
        /// </summary>
        [Import]
        public IBootstrapperPackageModel PackageModel { get; set; }

        public BootstrapperEventHandler(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        /// <summary>
        /// Called by the composition container once all imports are set. Each category is attached
        /// only when its array is non-null and has items, so the handlers below can loop over their
        /// arrays without null checks.
        /// </summary>
        public void OnImportsSatisfied()
        {
            if (this.DetectImplementations != null && this.DetectImplementations.Any())
            {
                this.bootstrapperApplication.DetectBegin += this.OnDetectBegin;
                this.bootstrapperApplication.DetectRelatedBundle += this.OnDetectRelatedBundle;
                this.bootstrapperApplication.DetectComplete += this.OnDetectComplete;
            }

            if (this.PlanImplementations != null && this.PlanImplementations.Any())
            {
                this.bootstrapperApplication.PlanBegin += this.OnPlanBegin;
                this.bootstrapperApplication.PlanComplete += this.OnPlanComplete;
            }

            if (this.ApplyImplementations != null && this.ApplyImplementations.Any())
            {
                this.bootstrapperApplication.ApplyBegin += this.OnApplyBegin;
                this.bootstrapperApplication.ApplyComplete += this.OnApplyComplete;
            }

            if (this.ProgressImplementations != null && this.ProgressImplementations.Any())
            {
                this.bootstrapperApplication.ExecuteProgress += this.OnExecuteProgress;
            }

            if (this.ErrorImplementations != null && this.ErrorImplementations.Any())
            {
                this.bootstrapperApplication.Error += this.OnError;
            }

            if (this.ShutdownImplementations != null && this.ShutdownImplementations.Any())
            {
                this.bootstrapperApplication.Shutdown += this.OnShutdown;
            }
        }

        /// <summary>
        /// The detect, plan and apply begin and complete handlers pass on only the phase change,
        /// not the event arguments.
        /// </summary>
        private void OnDetectBegin(object sender, DetectBeginEventArgs e)
        {
            foreach (var implementation in this.DetectImplementations)
            {
                implementation.DetectStarting();
            }
        }

        private void OnDetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            foreach (var implementation in this.DetectImplementations)
            {
                // The cast converts by numeric value, so Core.RelatedOperation must keep the same
                // underlying values as the engine's RelatedOperation.
                implementation.DetectRelatedBundle((Core.RelatedOperation)e.Operation);
            }
        }

        private void OnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            foreach (var implementation in this.DetectImplementations)
            {
                implementation.DetectFinished();
            }
        }

        private void OnPlanBegin(object sender, PlanBeginEventArgs e)
        {
            foreach (var implementation in this.PlanImplementations)
            {
                implementation.PlanStarting();
            }
        }

        private void OnPlanComplete(object sender, PlanCompleteEventArgs e)
        {
            foreach (var implementation in this.PlanImplementations)
            {
                implementation.PlanFinished();
            }
        }

        private void OnApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            foreach (var implementation in this.ApplyImplementations)
            {
                implementation.ApplyStarting();
            }
        }

        private void OnApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // Listeners hear the outcome before the result is changed below.
            foreach (var implementation in this.ApplyImplementations)
            {
                // Another numeric cast, so Core.ApplyRestart values must match the engine's
                // ApplyRestart values.
                implementation.ApplyFinished((Core.ApplyRestart)e.Restart);
            }

            // A required restart and an already initiated restart both set the result to Restart;
            // any other value leaves the result the engine supplied.
            if (ApplyRestart.RestartRequired == e.Restart || ApplyRestart.RestartInitiated == e.Restart)
            {
                e.Result = Result.Restart;
            }

            // Any nonzero status counts as failure and reaches the error handlers, even when a
            // restart result was set just above.
            if (e.Status != 0)
            {
                foreach (var implementation in this.ErrorImplementations)
                {
                    implementation.Error();
                }
            }
        }

        private void OnExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            // FirstOrDefault gives null when no model item has the engine's package id, and that
            // null is passed to every progress implementation; with duplicate ids the first match
            // wins.
            IBootstrapperPackageModelItem packageModel = this.PackageModel.Packages.FirstOrDefault(p => p.Id == e.PackageId);

            foreach (var implementation in this.ProgressImplementations)
            {
                implementation.ReportProgress(packageModel, e.ProgressPercentage, e.OverallPercentage);
            }
        }

        private void OnError(object sender, ErrorEventArgs e)
        {
            foreach (var implementation in this.ErrorImplementations)
            {
                implementation.Error();
            }
        }

        private void OnShutdown(object sender, ShutdownEventArgs e)
        {
            foreach (var implementation in this.ShutdownImplementations)
            {
                // Every implementation is asked, with no early exit. One true answer is enough to
                // set the result, and later false answers do not undo it.
                if (implementation.Shutdown())
                {
                    e.Result = (Result)102;
                }
            }
        }
    }
}
