/*
 * Tests whether a material's single controller feature has the wanted control system. On the first
 * match it also takes over that feature's programming system when none was preset.
 */
using System.Linq;
using Syritia.Atom;

namespace Syritia.Planning
{
  internal class ControllerCondition
  {
    private readonly string controlSystem;

    public ControllerCondition(string controlSystem, string programmingSystem = null)
    {
      this.controlSystem = controlSystem;
      this.ProgrammingSystem = programmingSystem;
    }

    public string ProgrammingSystem { get; private set; }

    internal bool Fits(IMaterial product)
    {
      // Single throws when the material has no controller feature or has more than one.
      var f = product.GetFeatures().OfType<IControllerFeature>().Single();
      var fits = f.ControlSystem.Value == this.controlSystem;
      // A caller-supplied programming system is never overwritten. With none supplied, the first
      // fitting product fills it, and later Fits calls keep that value.
      if (fits && string.IsNullOrEmpty(this.ProgrammingSystem))
      {
        this.ProgrammingSystem = f.ProgrammingSystem.Value;
      }

      return fits;
    }
  }
}
