/*
 * Tests whether a material has a field bus feature whose specification equals the network
 * specification supplied at construction.
 */
using System.Linq;
using Syritia.Atom;
using Syritia.ObjectStore;

namespace Syritia.Planning
{
  internal class BusCouplerCondition
  {
    private readonly NetworkSpecification specification;

    public BusCouplerCondition(NetworkSpecification specification)
    {
      this.specification = specification;
    }

    internal bool Fits(IMaterial product)
    {
      return product.GetFeatures().OfInterfaceType<IFieldBusFeature>().Any(f => f.Specification.Value == this.specification);
    }
  }
}
