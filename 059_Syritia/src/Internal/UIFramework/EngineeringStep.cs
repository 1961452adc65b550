namespace Syritia.Internal.UIFramework
{
    using System;
    using Syritia.UIFramework;

    /// <summary>
    /// EngineeringStep, implements the <see cref="IEngineeringStep">IEngineeringStep"</see>
    /// </summary>
    internal class EngineeringStep : IEngineeringStep
    {
        /// <summary>
        /// The <see cref="EngineeringStepConfiguration">EngineeringStepConfiguration"</see>
        /// for this instance.
        /// </summary>
        private EngineeringStepConfiguration engineeringStepConfiguration;

        /// <summary>
        /// The EnabledChanged event handler
        /// </summary>
        private EventHandler enabledChanged;

        /// <summary>
        /// The ImageUriChanged event handler
        /// </summary>
        private EventHandler imageUriChanged;

        /// <summary>
        /// Enabled Flag
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineeringStep"/> class.
        /// </summary>
        /// <param name="engineeringStepConfiguration">The <see cref="EngineeringStepConfiguration">EngineeringStepConfiguration"</see> for this instance's creation</param>
        internal EngineeringStep(EngineeringStepConfiguration engineeringStepConfiguration)
        {
            // The configuration is not checked for null; every name property reads through it.
            this.engineeringStepConfiguration = engineeringStepConfiguration;
        }

        /// <summary>
        /// Gets the steps system name from the configuration
        /// </summary>
        public string SystemName
        {
            get
            {
                return this.engineeringStepConfiguration.SystemName;
            }
        }

        /// <summary>
        /// Gets AutomationId
        /// </summary>
        public string AutomationId
        {
            get
            {
                // Derived from the system name, for example a step "Design" gives
                // "AID_EngineeringStep_Design".
                return "AID_EngineeringStep_" + this.SystemName;
            }
        }

        /// <summary>
        /// Gets the steps display name from the configuration
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.engineeringStepConfiguration.DisplayName;
            }
        }

        /// <summary>
        /// Gets the steps tool tip text from the configuration
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return this.engineeringStepConfiguration.ToolTipText;
            }
        }

        /// <summary>
        /// Gets or sets the steps image uri from the configuration
        /// </summary>
        public string ImageUri
        {
            get
            {
                return this.engineeringStepConfiguration.ImageUri;
            }

            set
            {
                if (this.engineeringStepConfiguration.ImageUri != value)
                {
                    // The new URI is written into the shared configuration object itself, not kept
                    // locally.
                    this.engineeringStepConfiguration.ImageUri = value;

                    // Bubble the change notification
                    if (this.imageUriChanged != null)
                    {
                        this.imageUriChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this step is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                // Events fire only on an actual change, so repeated assignments do not notify.
                if (this.enabled != value)
                {
                    this.enabled = value;

                    // Bubble the change notification
                    if (this.enabledChanged != null)
                    {
                        this.enabledChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the default Worksystem name
        /// </summary>
        public string DefaultWorkSystemName
        {
            get
            {
                return this.engineeringStepConfiguration.DefaultWorkspaceSystemName;
            }
        }

        /// <summary>
        /// Occurs when [enabled changed].
        /// </summary>
        public event EventHandler EnabledChanged
        {
            // Explicit accessors store handlers in a private field that the setters invoke.
            add
            {
                this.enabledChanged += value;
            }

            remove
            {
                this.enabledChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when [image URI changed].
        /// </summary>
        public event EventHandler ImageUriChanged
        {
            add
            {
                this.imageUriChanged += value;
            }

            remove
            {
                this.imageUriChanged -= value;
            }
        }
    }
}
