using System;
using Syritia.Components;
using System.Xml.Serialization;
using System.Windows;

namespace Syritia.Internal.UIFramework
{
    [Serializable]
    public class WindowConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Constructors

        public WindowConfiguration() : base()
        {
        }
 
        #endregion

        #region properties

        [XmlAttribute]
        public string SystemName { get; set; }

        [XmlAttribute]
        public WindowState WindowState { get; set; }

        [XmlAttribute]
        public double Top { get; set; }

        [XmlAttribute]
        public double Left { get; set; }

        [XmlAttribute]
        public double Height { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        #endregion

        /// <summary>
        /// Ensures the given WindowConfiguration storing the floating window value
        /// is located on a visible section of the Desktop. This can happen if the user
        /// was running dual monitors and is then running on one.
        ///
        /// Otherwise the window is placed at the top left corner of the virtual screen.
        /// </summary>
        /// <param name="configuration"></param>
        public static void EnsureValidWindowPosition(WindowConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // Left and Top are compared with the virtual screen's left, top, right and bottom
            // edges. Only an out-of-range origin triggers a reset, and Width and
            // Height are left unchanged.
            if (configuration.Left < SystemParameters.VirtualScreenLeft ||
                configuration.Left > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth ||
                configuration.Top < SystemParameters.VirtualScreenTop ||
                configuration.Top > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
            {
                // The window is moved to the virtual screen origin, which can be negative when a
                // monitor lies left of or above the primary one.
                configuration.Left = SystemParameters.VirtualScreenLeft;
                configuration.Top = SystemParameters.VirtualScreenTop;
            }
        }
    }
}
