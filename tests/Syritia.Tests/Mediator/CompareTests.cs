namespace Syritia.Tests.Mediator
{
    using System;
    using Syritia.Fdt.Container;
    using Xunit;

    /// <summary>
    /// The online compare of a device, from the resource view's context menu as the program joins
    /// it with the mediator.
    /// </summary>
    [Collection("FdtMediator")]
    public class CompareTests
    {
        private readonly MediatorHost host;

        public CompareTests(MediatorFixture fixture)
        {
            this.host = fixture.Host;
            this.host.UpdateCatalogWithoutWindow();
        }

        [Fact]
        public void TheOnlineDeviceComparesEqualAfterAnUploadAndDiffersAfterAnOfflineChangeUntilTheDownload()
        {
            this.host.NewProjectWithDevice();
            this.host.Select(true);
            this.host.Execute("Device.Connect");
            this.host.WaitForDevice(DtmState.Online);
            this.host.Execute("Device.Upload");
            this.host.WaitForDevice(DtmState.Online);
            Assert.Contains("are equal", this.host.OnlineCompareInTheTree());

            Assert.True(this.host.SetParameterOffline("MeasuringRange", DateTime.Now.Ticks.ToString()));
            Assert.Contains("differ", this.host.OnlineCompareInTheTree());

            this.host.Execute("Device.Download");
            this.host.WaitForDevice(DtmState.Online);
            Assert.Contains("are equal", this.host.OnlineCompareInTheTree());

            this.host.Execute("Device.Disconnect");
            this.host.WaitForDevice(DtmState.Offline);
        }
    }
}
