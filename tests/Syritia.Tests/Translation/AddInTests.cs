/*
 * Creates the add-in by type name and drives it through its host and load-observer interfaces in a
 * fixed order. Each call appends to the static ProjectAddIn.Calls log, which the test clears first
 * and then compares with the expected sequence. The cancel flag passed by reference shows whether
 * a load was refused.
 */
namespace Syritia.Tests.Translation
{
    using System;
    using MelneNoMain;
    using SYRITIALib;
    using Xunit;

    public class AddInTests
    {
        [Fact]
        public void TheHostsCallsReachTheSharedAddInAndItsCancelComesBack()
        {
            ProjectAddIn.Calls.Clear();
            // Passing true makes a missing type or assembly throw here instead of returning null.
            object addIn = Activator.CreateInstance(Type.GetType("JaldeTia.ProAddIn, JaldeTia", true));
            var host = (ISyritiaAddIn)addIn;
            var observer = (ISyritiaUpDownloadObserver)addIn;
            Array custom = new object[0];
            bool cancel = false;

            // A download of the project is cancelled; the later upload of a file, after connection
            // and startup, is allowed and resets cancel to false.
            observer.BeforeLoad(SyritiaLoadDirection.syritiaLdDown, SyritiaUpDownloadType.syritiaUdtProject, null, ref cancel);
            Assert.True(cancel);
            host.OnConnection(new object(), SyritiaConnectMode.syritiaCmAfterStartup, addIn, ref custom);
            host.OnStartupComplete(ref custom);
            observer.BeforeLoad(SyritiaLoadDirection.syritiaLdUp, SyritiaUpDownloadType.syritiaUdtFile, null, ref cancel);
            Assert.False(cancel);
            host.OnAddInsUpdate(ref custom);
            host.OnBeginShutdown(ref custom);
            host.OnDisconnection(SyritiaDisconnectMode.syritiaDmUserClosed, ref custom);

            // The log holds one entry per call in call order; OnStartupComplete records the
            // add-in's type name.
            Assert.Equal(
                new[]
                {
                    "BeforeLoad syritiaLdDown syritiaUdtProject cancelled", "OnConnection syritiaCmAfterStartup",
                    "OnStartupComplete JaldeTia.ProAddIn", "BeforeLoad syritiaLdUp syritiaUdtFile allowed",
                    "OnAddInsUpdate", "OnBeginShutdown", "OnDisconnection syritiaDmUserClosed",
                },
                ProjectAddIn.Calls);
        }
    }
}
