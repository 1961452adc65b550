// Namespaces that the files of this part name in their using directives but whose types they do
// not use; declared here so that those directives resolve.
namespace Syritia.Fdt.Mediator.MediatorCustomization { }
namespace Syritia.Fdt.Mediator.Properties { }
namespace Syritia.Fdt.Container.XmlWrapper.aml { }
namespace Syritia.Fdt.UI.Controls.ScanUI { }
