/*
 * Factory with three ways to make an automation object: from stored identity fields, as a copy of
 * an original under a new parent, or fresh under a root with initialization arguments.
 */
namespace Syritia.Internal.ObjectStore.Model
{
  using System.Diagnostics.Contracts;
  using System.Security.Permissions;

  using Implementation = Syritia.Internal.ObjectStore.DomainObjects;

  public interface IAutomationObjectFactory
  {
    AutomationObject Create(AutomationRoot root, AutomationComposite container, int instanceId, string name, int index, short switches, AutomationComposite parent);
    AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args);
    AutomationObject Create(AutomationRoot root, string name, InitializeArgs args);
  }
}
