using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// The engine's BootstrapperApplicationFactory creates the type named here, in the assembly that
// BootstrapperCore.config names.
[assembly: BootstrapperApplication(typeof(BootstrapperApplication.ManagedBootstrapperApplication))]
