/*
 * Tests the layer between WiX's managed API and the UI. BootstrapperEngine maps plan actions to
 * launch actions, RootWindowViewModel names the apply button, and BootstrapperEventHandler passes
 * engine callbacks on to the UI's plug-ins. Each test runs on a FakeBurnEngine wrapped by
 * Burn.Start, and then checks what reached the fake (its Planned list) or what an EventRecorder
 * wrote down.
 */
using BootstrapperApplication;
using BootstrapperApplication.Core;
using BootstrapperApplication.UI.ViewModel;
using Xunit;
using Wix = Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Syritia.Tests.Installer
{
    /// <summary>
    /// The bootstrapper application between the WiX engine and the UI: planning by action, and the
    /// engine's detect and apply results as the UI's plug-ins receive them.
    /// </summary>
    public class EngineTests
    {
        private readonly FakeBurnEngine burnEngine = new FakeBurnEngine();

        [Theory]
        [InlineData(PlanAction.Install, Wix.LaunchAction.Install)]
        [InlineData(PlanAction.Uninstall, Wix.LaunchAction.Uninstall)]
        [InlineData(PlanAction.Modify, Wix.LaunchAction.Modify)]
        [InlineData(PlanAction.Repair, Wix.LaunchAction.Repair)]
        public void Plan_hands_the_setup_action_to_the_engine(PlanAction action, Wix.LaunchAction expected)
        {
            // The launch action given to Start does not matter here, because Plan gets an explicit
            // action.
            var engine = new BootstrapperEngine(Burn.Start(burnEngine, Wix.LaunchAction.Install));

            engine.Plan(action);

            // Assert.Single also proves that Plan reached the engine exactly once.
            Assert.Equal(expected, Assert.Single(burnEngine.Planned));
        }

        [Fact]
        public void Without_an_action_the_command_line_action_is_planned_unchanged()
        {
            // Layout is not among the four mapped actions, so it shows whether Plan() with no
            // argument passes the command's own action through.
            var engine = new BootstrapperEngine(Burn.Start(burnEngine, Wix.LaunchAction.Layout));

            engine.Plan();

            Assert.Equal(Wix.LaunchAction.Layout, Assert.Single(burnEngine.Planned));
            // Command reports Unknown when the launch action has no PlanAction counterpart.
            Assert.Equal(PlanAction.Unknown, engine.Command);
        }

        [Fact]
        public void Apply_button_names_the_action_the_engine_planned()
        {
            var application = Burn.Start(burnEngine, Wix.LaunchAction.Modify);
            var knownProperties = new BootstrapperKnownProperties(application) { Engine = new BootstrapperEngine(application) };
            var rootViewModel = new RootWindowViewModel { KnownProperties = knownProperties, BootstrapperApplication = new BootstrapperApplication.BootstrapperApplication(application) };

            // The button text follows the WixBundleAction variable read when planning finishes,
            // not the launch action (Modify) given to Start.
            burnEngine.Numbers["WixBundleAction"] = (long)Wix.LaunchAction.Repair;
            rootViewModel.PlanFinished();
            Assert.Equal("Repair", rootViewModel.ApplyButtonText);

            burnEngine.Numbers["WixBundleAction"] = (long)Wix.LaunchAction.Modify;
            rootViewModel.PlanFinished();
            // The Modify action is labelled "Change" on the button.
            Assert.Equal("Change", rootViewModel.ApplyButtonText);
        }

        [Fact]
        public void Engine_results_reach_the_plug_ins_in_the_UI_terms()
        {
            var application = Burn.Start(burnEngine, Wix.LaunchAction.Install);
            var recorder = new EventRecorder();
            var eventHandler = new BootstrapperEventHandler(application)
            {
                DetectImplementations = new IBootstrapperDetect[] { recorder },
                ApplyImplementations = new IBootstrapperApply[] { recorder },
                ErrorImplementations = new IBootstrapperError[] { recorder },
            };
            // Called after the three implementation lists are set and before any engine callback.
            eventHandler.OnImportsSatisfied();
            // The callbacks are made through the engine-side interface, as Burn makes them.
            var engineSide = (Wix.IBootstrapperApplication)application;

            engineSide.OnDetectRelatedBundle("{bundle}", Wix.RelationType.Upgrade, "", true, 0, Wix.RelatedOperation.Downgrade);
            // An apply that needs a restart must answer Result.Restart.
            var restartResult = engineSide.OnApplyComplete(0, Wix.ApplyRestart.RestartRequired);
            // A negative HRESULT: unchecked is needed because the hex literal exceeds
            // int.MaxValue.
            engineSide.OnApplyComplete(unchecked((int)0x80070643), Wix.ApplyRestart.None);

            Assert.Equal(Wix.Result.Restart, restartResult);
            // The failed apply yields both its "Applied None" event and a following "Error" event.
            Assert.Equal(new[] { "Related Downgrade", "Applied RestartRequired", "Applied None", "Error" }, recorder.Events);
        }
    }
}
