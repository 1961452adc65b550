namespace Syritia.Tests.Online
{
    using System;
    using Syritia.Internal.Remoting.Services;
    using Syritia.Online;
    using Syritia.Remoting;
    using Syritia.Remoting.Services;
    using Xunit;

    /// <summary>The remoting library against the PLC stand-in, through the device's services.</summary>
    public class RemotingTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the process is already started
        /// and its port read when Connect builds the binding from it.
        /// </summary>
        private readonly PlcDeviceProcess device = new PlcDeviceProcess();
        private readonly SyritiaRemotingAdapter adapter = new SyritiaRemotingAdapter();

        public RemotingTests()
        {
            try
            {
                this.adapter.Connect(this.device.Binding);
            }
            catch
            {
                this.device.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            this.adapter.Dispose();
            this.device.Dispose();
        }

        /// <summary>
        /// The result of GetService is cast to the requested interface; a service the device lacks
        /// comes back as null, as the echo test expects for IDummyTestService.
        /// </summary>
        private T Service<T>()
        {
            return (T)this.adapter.GetService(typeof(T));
        }

        [Fact]
        public void ConnectsAndDisconnects()
        {
            Assert.True(this.adapter.IsConnected);
            this.adapter.Disconnect();
            Assert.False(this.adapter.IsConnected);
            // Once disconnected, asking for a service throws rather than returning null.
            Assert.Throws<InvalidOperationException>(() => this.adapter.GetService(typeof(IEchoService)));
        }

        [Fact]
        public void NoListenerAndLostConnectionEndInFatalCommunicationErrors()
        {
            using (SyritiaRemotingAdapter other = new SyritiaRemotingAdapter())
            {
                // Nothing is expected to listen on loopback port 1, so Connect must fail with the
                // fatal exception; the using block disposes this second adapter either way.
                Assert.Throws<SyritiaFatalCommunicationException>(() => other.Connect("127.0.0.1", 1));
            }

            IEchoService echo = Service<IEchoService>();
            // The service proxy was obtained while the link was up; killing the device makes its
            // next call fail fatally. The later Dispose calls device.Dispose again, which then
            // does nothing because the process has exited.
            this.device.Dispose();
            Assert.Throws<SyritiaFatalCommunicationException>(() => echo.EchoInt32(new[] { 1 }));
        }

        [Fact]
        public void BindingsOtherThanSoCommAreRefused()
        {
            // A binding that is not a DLL binding is refused as an argument error, while a DLL
            // binding naming another library fails as a fatal communication error.
            Assert.Throws<ArgumentOutOfRangeException>(() => this.adapter.Connect("TCP 127.0.0.1"));
            Assert.Throws<SyritiaFatalCommunicationException>(() => this.adapter.Connect("DLL VENDOR.DLL -x1"));
        }

        [Fact]
        public void EchoRoundTrip()
        {
            IEchoService echo = Service<IEchoService>();
            // The values include a negative number, one beyond 16 bits (300000 > 65535) and a
            // non-ASCII string, so sign, width and text encoding must all survive the round trip.
            Assert.Equal(new[] { 1, -2, 300000 }, echo.EchoInt32(new[] { 1, -2, 300000 }));
            Assert.Equal(new[] { "a", "äb" }, echo.EchoString(new[] { "a", "äb" }));
            Assert.Null(Service<IDummyTestService>());
        }

        [Fact]
        public void ReadsDeviceInfoAndControlsThePlc()
        {
            IDeviceInfoService2 info = Service<IDeviceInfoService2>();
            IProConOSControlService2 control = Service<IProConOSControlService2>();
            object[] values;
            // The returned values follow the order of the requested ids; the low four bits (mask
            // 0xF) of the combined state carry the PLC mode, and ErrorsOnClr is a separate flag
            // bit, both compared on their own.
            info.GetAttributes(new[] { (short)StandardDeviceAttributes.ProductName, (short)StandardDeviceAttributes.CombinedClrStates }, out values);
            Assert.Equal("PLC stand-in", values[0]);
            Assert.Equal((uint)CombinedPlcState.PlcRunning, (uint)values[1] & 0xF);
            Assert.NotEqual(0u, (uint)values[1] & (uint)CombinedPlcState.ErrorsOnClr);

            control.Stop();
            control.ClearErrors();
            object states;
            info.GetAttribute((short)StandardDeviceAttributes.CombinedClrStates, out states);
            Assert.Equal((uint)CombinedPlcState.PlcStop, (uint)states & 0xF);
            Assert.Equal(0u, (uint)states & (uint)CombinedPlcState.ErrorsOnClr);

            IDataAccessService3 data = Service<IDataAccessService3>();
            string[] total = { "ProConOS_solvaDor.ResGlobalVars.Saved.Total" };
            // Total is written as 5 while the PLC is stopped; a hot start keeps 5, while Reset
            // brings it back to 42.
            data.WriteValues(1, total, new object[] { 5 });
            control.Start(StartMode.HotStart);
            Assert.Equal(5, data.ReadValues(1, total)[0]);
            control.Reset();
            Assert.Equal(42, data.ReadValues(1, total)[0]);
        }

        [Fact]
        public void ReadsWritesAndForcesVariables()
        {
            IDataAccessService3 data = Service<IDataAccessService3>();
            IForceService2 force = Service<IForceService2>();
            string[] names = { "ProConOS_solvaDor.ResGlobalVars.Counter", "ProConOS_solvaDor.ApplicationName.ProjectName" };
            // The first argument is the number of names used: the write touches only Counter,
            // while the read with 2 returns both values in order.
            data.WriteValues(1, names, new object[] { 17 });
            Assert.Equal(new object[] { 17, "Demo" }, data.ReadValues(2, names));

            // The force value is passed as text; while it is active reads return 99, and removing
            // it brings back the written 17, so forcing did not overwrite the stored value.
            force.AddItem(names[0], "99");
            Assert.False(force.IsEmptyList());
            Assert.Equal(99, data.ReadValues(1, names)[0]);
            Assert.Equal(names[0], force.GetList()[0].VariableName);
            force.RemoveItem(names[0]);
            Assert.Equal(17, data.ReadValues(1, names)[0]);

            // An unknown variable name ends in a server communication error, not a fatal one.
            Assert.Throws<SyritiaServerCommunicationException>(() => data.WriteValues(1, new[] { "NoSuchVariable" }, new object[] { 1 }));
        }

        [Fact]
        public void DownloadsUploadsAndDeletesAFile()
        {
            ISimpleFileAccessService2 files = Service<ISimpleFileAccessService2>();
            // A fixed seed gives the same 20000 bytes on each run; the first 12000 go with
            // BeginDownload and the remaining 8000 with Download.
            byte[] content = new byte[20000];
            new Random(1).NextBytes(content);
            byte[] first = new byte[12000];
            byte[] rest = new byte[content.Length - first.Length];
            Buffer.BlockCopy(content, 0, first, 0, first.Length);
            Buffer.BlockCopy(content, first.Length, rest, 0, rest.Length);
            short handle;
            Assert.Equal(Syritia.Online.Services.FileError.NoError, files.BeginDownload(true, "USER:data.bin", content.Length, first, out handle));
            files.Download(handle, rest);
            Assert.Equal(Syritia.Online.Services.FileError.NoError, files.EndDownload(true, handle));

            byte[] data;
            int length;
            bool finished;
            Assert.Equal(Syritia.Online.Services.FileError.NoError, files.SegmentedUploadStart("USER:data.bin", out data, out length, out finished));
            System.Collections.Generic.List<byte> uploaded = new System.Collections.Generic.List<byte>(data);
            // The upload comes back in segments; each piece is appended until the device reports
            // finished, so the file can be compared byte for byte.
            while (!finished)
            {
                files.SegmentedUploadContinue("USER:data.bin", out data, out finished);
                uploaded.AddRange(data);
            }
            Assert.Equal(content, uploaded.ToArray());

            Assert.Equal(Syritia.Online.Services.FileError.NoError, files.Delete("USER:data.bin"));
            // The second delete of the same name must report FileNotFound, which shows the first
            // delete removed the file.
            Assert.Equal(Syritia.Online.Services.FileError.FileNotFound, files.Delete("USER:data.bin"));
        }
    }
}
