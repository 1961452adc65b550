namespace Syritia.Internal.ObjectStore.Model
{
  /// <summary>
  /// The system switches of a module by their bit index (see the switch constants of
  /// <see cref="AutomationObject"/>).
  /// </summary>
  internal enum SystemSwitch
  {
    IsModuleHead = AutomationObject.IsModuleRoot,
    IsExemplarHead = AutomationObject.IsExemplarRoot
  }
}
