using System;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Syritia.Application;
using Syritia.Shell;
using Syritia.UIFramework;

namespace ProjectPlus
{
	/// <summary>
	/// Interaction logic for SplashScreen.xaml
	/// </summary>
	public partial class SplashScreen : Window
    {
		#region Properties & Fields

		/// <summary>
		/// Guards the two-pass close: the first Closing starts the fade, the second lets the window
		/// close.
		/// </summary>
		private bool alreadyFaded;

		private readonly ApplicationInformationConfiguration applicationInformation;

        /// <summary>
        /// Get image source with pack uri.
        /// </summary>
        public string ImageSource { get; }

        /// <summary>
        /// Get product name of current application.
        /// </summary>
        public string ProductName
        {
            get { return applicationInformation?.ProductInformation?.Name ?? string.Empty; }
        }

        /// <summary>
        /// Get product category of current application.
        /// </summary>
        public string ProductCategory
        {
            get { return applicationInformation?.ProductInformation?.Category ?? string.Empty; }
        }

        /// <summary>
        /// Get product status of current application.
        /// </summary>
        public string ProductStatus
        {
            get { return applicationInformation?.ProductInformation?.Status ?? string.Empty; }
        }

        /// <summary>
        /// Get product version of current application.
        /// </summary>
        public string ProductVersion
        {
            get { return applicationInformation?.ProductInformation?.Version ?? string.Empty; }
        }

        /// <summary>
        /// Get build version of current application.
        /// </summary>
        public static string BuildVersion
        {
            get
            {
                // Get the build version from file version attribute, because informational version is a product version.
                var customAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                // Index 0 throws if the entry assembly has no file version attribute; the XAML
                // reads this through x:Static when the window loads.
                var versionAttribute = (AssemblyFileVersionAttribute)customAttributes[0];
                return "(Build " + versionAttribute.Version + ")";
            }
        }

        /// <summary>
        /// Get copyright of current application.
        /// </summary>
        public string Copyright
        {
            get { return applicationInformation?.Copyright ?? string.Empty; }
        }

        /// <summary>
        /// Get company name of current application.
        /// </summary>
        public string CompanyName
        {
            get { return applicationInformation?.CompanyInformation?.Name ?? string.Empty; }
        }

        /// <summary>
        /// Get company address of current application.
        /// </summary>
        public string CompanyAddress
        {
            // Example: ZIP "12345" and city "Town" give "12345 Town"; with both missing the result
            // is a single space.
            get { return string.Format(CultureInfo.CurrentCulture, "{0} {1}", applicationInformation?.CompanyInformation?.ZIPCode2 ?? string.Empty, applicationInformation?.CompanyInformation?.City ?? string.Empty); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SplashScreen" /> class.
        /// </summary>
        public SplashScreen(string imageSource)
        {
            // Runs before InitializeComponent so a failed icon load cannot stop the splash screen.
            SetWindowIcon();
            ImageSource = imageSource;
            applicationInformation = ApplicationStarter.ReadApplicationInformation();

            // The bindings are created here and resolve once DataContext points at this window.
            InitializeComponent();
            DataContext = this;
        }

        #endregion

        #region Private methods

        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The first close is cancelled and replaced by a 1.5 s fade to zero opacity; when the
        /// animation completes, Close runs again and passes because alreadyFaded is set.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!this.alreadyFaded)
            {
                // Set before Close is called again from Completed, otherwise every close would
                // restart the fade.
                this.alreadyFaded = true;
                e.Cancel = true;
                DoubleAnimation doubleAnimation = new DoubleAnimation(0.0, TimeSpan.FromSeconds(1.5));
                doubleAnimation.Completed += delegate (object o, EventArgs ev)
                {
                    this.Close();
                };
                this.BeginAnimation(OpacityProperty, doubleAnimation);
            }
        }

        private void SetWindowIcon()
        {
            try
            {
                var config = ApplicationStarter.ReadUIFrameworkConfiguration();
                // siteoforigin resolves the icon relative to the application's launch location
                // rather than an embedded resource.
                var myUri = new Uri("pack://siteoforigin:,,,/" + config.ApplicationIcon, UriKind.RelativeOrAbsolute);
                base.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(myUri);
            }
            catch (Exception)
            {
            }
        }

        #endregion

    }
}
