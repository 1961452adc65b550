namespace Syritia.Components
{
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// The base of the components that the component framework creates from its configuration. The
    /// framework sets the site right after creating the component, which then runs
    /// <see cref="Initialize"/>; from the site the component reaches the framework and its services.
    /// </summary>
    public class SyritiaComponent : Component, ISyritiaCommandProvider
    {
        /// <summary>
        /// Gets or sets the site; setting it initializes the component.
        /// </summary>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }

            set
            {
                base.Site = value;
                if (value != null)
                {
                    this.Initialize();
                }
            }
        }

        /// <summary>
        /// Gets the commands of the component; none unless a derived class offers some.
        /// </summary>
        public virtual IEnumerable Commands
        {
            get { return new Command[0]; }
        }

        /// <summary>
        /// Gets the component framework.
        /// </summary>
        protected ISyritiaComponentFramework ComponentFramework
        {
            get { return (ISyritiaComponentFramework)this.GetService(typeof(ISyritiaComponentFramework)); }
        }

        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        protected ISyritiaConfigurationService ConfigurationService
        {
            get { return (ISyritiaConfigurationService)this.GetService(typeof(ISyritiaConfigurationService)); }
        }

        /// <summary>
        /// Gets the common resource service.
        /// </summary>
        protected ICommonResourceService2 CommonResourceService
        {
            get { return (ICommonResourceService2)this.GetService(typeof(ICommonResourceService2)); }
        }

        /// <summary>
        /// Called when the framework has sited the component. Other components are not reachable yet:
        /// subscribe to <see cref="ISyritiaComponentFramework.StartupCompleting"/> for them.
        /// </summary>
        public virtual void Initialize()
        {
        }
    }
}
