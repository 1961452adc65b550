using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Syritia.Components;

namespace Syritia.Internal.Components {
  /// <summary>
  /// Provides access to the limits.
  /// </summary>
  internal class LimitsService : ILimitsService {
    private readonly ISyritiaConfigurationService configurationService;
    /// <summary>
    /// Created lazily, so signature and product checks, and their exceptions, happen on first
    /// access to Limits.
    /// </summary>
    private LimitsDictionary limits;

    /// <summary>
    ///  Constructor
    /// </summary>
    /// <param name="configurationService"></param>
    public LimitsService(ISyritiaConfigurationService configurationService) {
      this.configurationService = configurationService;
    }

    /// <summary>
    /// Gets the dictionary containing all limits
    /// </summary>
    public IDictionary<string, string> Limits {
      get {
        // Not synchronized; concurrent first access may build and verify the dictionary more than
        // once.
        if (limits == null) {
          limits = new LimitsDictionary(configurationService);
        }
        return limits;
      }
    }
    /// <summary>
    /// Gets the value of the limit corresponding with the specified name as the specified type.
    /// </summary>
    /// <typeparam name="T">Type</typeparam>
    /// <param name="limitName">the limit name</param>
    /// <returns>the limit value</returns>
    /// <exception cref="ArgumentException">if limit name does not exist</exception>
    /// <exception cref="ArgumentNullException">if limit name is null.</exception>
    public T GetLimit<T>(string limitName) {
      // A null name makes ContainsKey throw ArgumentNullException.
      if (Limits.ContainsKey(limitName)) {
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
        // Conversion uses the current culture and throws if the stored text cannot be converted to
        // T.
        return (T)converter.ConvertFromString(Limits[limitName]);
      }

      throw new System.ArgumentException(
          string.Format(CultureInfo.InvariantCulture,
              "A limit with the specified name '{0}' does not exist.",
              limitName), "limitName");
    }

    /// <summary>
    /// Gets the value of the limit corresponding with the specified name as the specified type. 
    /// Returns the default value if the limit does not exist.
    /// </summary>
    /// <typeparam name="T">Type</typeparam>
    /// <param name="limitName">the limit name</param>
    /// <param name="defaultValue">the default value</param>
    /// <returns>the limit value, the default value if the limit does not exist</returns>
    public T GetLimit<T>(string limitName, T defaultValue) {
      // The default is returned only when the name is missing; a value that fails conversion still
      // throws.
      if (Limits.ContainsKey(limitName)) {
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
        return (T)converter.ConvertFromString(Limits[limitName]);
      }
      return defaultValue;
    }
  }
}
