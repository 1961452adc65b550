/*
 * Verifies that every linked DI or DO feature on each SafetyBridge island supports that island's
 * system. Run walks the plant's islands and, for each one, checks the linkings of its assigned
 * templates. Templates of any other interface type are skipped. The first mismatch throws a
 * ToolException; otherwise Result.OK is returned. The nested factory creates a check for a given
 * station.
 */
using System.Globalization;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore.DomainObjects;
using ToolResources;
namespace Syritia.Construction {
  public class SafetyBridgeCheck : ICheck {
    public SafetyBridgeCheck(IEquipmentArea plant) {
      this.plant = plant;
    }
    public IResult Run() {
      foreach (var island in SafetyBridgeExpert.SafetyBridgeIslands(plant))
        CheckIsland(island);
      return Result.OK;
    }
    private static void CheckIsland(IApp island) {
      var islandSystem = SafetyBridgeExpert.SafetyBridgeSystem(island);
      foreach (var template in island.AssignedScenarios)
      foreach (var scenario in template.Linkings) {
        if (template.InterfaceType == AttributeBlockTypes.SafetyBridgeDIFeature) {
          var di = (ISafetyBridgeDIFeature)scenario;
          if (di.System.Contains(islandSystem) is false)
            throw new ToolException(string.Format(CultureInfo.CurrentCulture,
              Messages.SatelliteCanNotBeUsedInRquiredSafetyBridgeSystem, di.Parent,
              ValueStrings.GetString(islandSystem)));
        } else if (template.InterfaceType == AttributeBlockTypes.SafetyBridgeDOFeature) {
          var @do = (ISafetyBridgeDOFeature)scenario;
          if (@do.System.Contains(islandSystem) is false)
            throw new ToolException(string.Format(CultureInfo.CurrentCulture,
              Messages.SatelliteCanNotBeUsedInRquiredSafetyBridgeSystem, @do.Parent,
              ValueStrings.GetString(islandSystem)));
        }
      }
    }
    public class Factory : ICheckFactory {
      public ICheck Create(IEquipmentArea station) {
        return new SafetyBridgeCheck(station);
      }
    }
    private readonly IEquipmentArea plant;
  }
}
