namespace Syritia.Internal.UIFramework
{
    using System.Collections.ObjectModel;
    using System.Reflection;
    using Syritia.UIFramework;
    using Syritia.WpfCommon;

    /// <summary>
    /// The toolbar including its sub collection of the tool bar controls.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class ToolBarDataItem : ViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarDataItem"/> class.
        /// </summary>
        /// <param name="logic">The toolbar logic object.</param>
        /// <param name="toolBarConfiguration">The tool bar configuration.</param>
        internal ToolBarDataItem(
            ToolBarLogic logic,
            ToolbarConfiguration toolBarConfiguration)
        {
            // The logic object is not checked for null, only the configuration.
            if (toolBarConfiguration == null)
            {
                throw new System.ArgumentNullException("toolBarConfiguration");
            }

            this.Logic = logic;
            this.Configuration = toolBarConfiguration;
            this.SystemName = toolBarConfiguration.SystemName;
            this.DisplayName = toolBarConfiguration.DisplayName;
            // Controls starts empty; callers fill it after construction.
            this.Controls = new ObservableCollection<ViewModelBase>();
        }

        /// <summary>
        /// Gets the ToolBar Logic
        /// </summary>
        protected ToolBarLogic Logic { get; private set; }

        /// <summary>
        /// Gets the name of the control
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the system name
        /// </summary>
        public string SystemName { get; private set; }

        /// <summary>
        /// Gets the collection of toolbar controls
        /// </summary>
        public ObservableCollection<ViewModelBase> Controls { get; private set; }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public ToolbarConfiguration Configuration { get; private set; }

        /// <summary>
        /// Dispose the resources used by the instance
        /// </summary>
        /// <param name="disposing">True if managed resoucrces should also be disposed, false otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Every entry in Controls is cast to ToolBarControlDataItem here, so adding any other
            // ViewModelBase type makes disposal throw an InvalidCastException.
            if (disposing)
            {
                // Dispose the data items from the Controls collection.
                foreach (ToolBarControlDataItem item in this.Controls)
                {
                    item.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
