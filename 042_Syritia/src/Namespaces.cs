// Namespaces that the files of this part name in their using directives but whose types they do
// not use; declared here so that those directives resolve.
namespace Syritia.Fdt.UILib { }
namespace Syritia.Fdt.UI.Properties { }
namespace Syritia.Fdt.UI.Wrapper { }
namespace Syritia.Components.UI.MessageBoxes { }
namespace Syritia.Components.ExceptionHandling { }
namespace Syritia.Components.Messaging { }
namespace Syritia.Fdt.Container.Helpers { }
namespace Syritia.Fdt.Container.ExceptionHandling { }
