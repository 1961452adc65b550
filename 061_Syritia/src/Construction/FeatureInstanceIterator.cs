/*
 * Hands out free instances of a sequence of feature blocks for one scenario. It keeps asking the
 * current feature until that feature has none left and then moves on, and TryGetNext returns false
 * once all features are exhausted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.Atom;


namespace Syritia.Construction
{
  class FeatureInstanceIterator
  {
    readonly IAttributeBlock scenario;
    IEnumerator<IAttributeBlock> enumerator;


    internal FeatureInstanceIterator(IEnumerable<IAttributeBlock> features, IAttributeBlock scenario)
    {
      this.scenario = scenario;
      this.enumerator = features.ToList().GetEnumerator();

      // At least one feature is required so that Current is valid on the first TryGetNext.
      if (!this.enumerator.MoveNext())
        throw new ArgumentException("No device features available to bind to the specified scenario.", "features");
    }


    internal bool TryGetNext(out IAttributeBlockInstance instance)
    {
      while (!this.enumerator.Current.TryGetFreeInstance(this.scenario, out instance))
      {
        if (!this.enumerator.MoveNext())
          return false;
      }

      return true;
    }

    internal void Refill(IEnumerable<IAttributeBlock> features)
    {
      this.enumerator = features.ToList().GetEnumerator();
      this.enumerator.MoveNext();
    }
  }
}
