namespace Syritia.Components
{
    /// <summary>
    /// Base class for all configuration classes which are represent a component configuration in the collection of configurations
    /// found in the Syritia.config file.
    /// </summary>
    public abstract class SyritiaComponentConfigurationListItem : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentConfigurationListItem" /> class.
        /// </summary>
        protected SyritiaComponentConfigurationListItem()
        {
        }
    }
}
