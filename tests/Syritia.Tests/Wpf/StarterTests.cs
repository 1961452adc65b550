/*
 * Checks ApplicationStarter's static version checks for Windows and for the .NET Framework release
 * number. It also checks that Init reports an unsupported system by throwing a StartupException
 * that carries a title and a message.
 */
namespace Syritia.Tests.Wpf
{
    using System;
    using System.Reflection;
    using Syritia.Application;
    using Xunit;

    /// <summary>
    /// The version checks with which the starter of a WPF program begins.
    /// </summary>
    public class StarterTests
    {
        /// <summary>
        /// Fixes empty arguments, the test assembly and DotNet451, so a test chooses only the
        /// required operating system.
        /// </summary>
        private sealed class Starter : ApplicationStarter
        {
            public Starter(OSVersion osVersion)
                : base(new string[0], Assembly.GetExecutingAssembly(), DotNetVersion.DotNet451, osVersion)
            {
            }
        }

        [Theory]
        [InlineData(PlatformID.Win32NT, 6, 1, true)]
        [InlineData(PlatformID.Win32NT, 10, 0, true)]
        [InlineData(PlatformID.Win32NT, 6, 0, false)]
        [InlineData(PlatformID.Unix, 10, 0, false)]
        public void WindowsMustBeAtLeastTheRequiredVersion(PlatformID platform, int major, int minor, bool supported)
        {
            // Against Windows7, versions 6.1 and 10.0 pass and 6.0 fails; a Unix platform fails
            // even at 10.0.
            Assert.Equal(supported, ApplicationStarter.IsSupported(OSVersion.Windows7, new OperatingSystem(platform, new Version(major, minor))));
        }

        [Fact]
        public void TheInstalledFrameworkReleaseMustReachTheRequiredOne()
        {
            // For DotNet451 the required release lies above 378389 and at most 378675, and higher
            // releases such as 528040 pass.
            Assert.True(ApplicationStarter.IsSupported(DotNetVersion.DotNet451, 378675));
            Assert.True(ApplicationStarter.IsSupported(DotNetVersion.DotNet451, 528040));
            Assert.False(ApplicationStarter.IsSupported(DotNetVersion.DotNet451, 378389));
            // A release of 0 fails for DotNet45 as well.
            Assert.False(ApplicationStarter.IsSupported(DotNetVersion.DotNet45, 0));
        }

        [Fact]
        public void InitEndsTheStartWithAStartupExceptionOnAnUnsupportedSystem()
        {
            // An OSVersion cast from a number, which the test expects Init to reject.
            using (var starter = new Starter((OSVersion)0x7F00))
            {
                StartupException exception = Assert.Throws<StartupException>(() => starter.Init());
                Assert.False(string.IsNullOrEmpty(exception.Title));
                Assert.False(string.IsNullOrEmpty(exception.Message));
            }
        }
    }
}
