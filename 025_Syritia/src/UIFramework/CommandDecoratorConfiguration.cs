using Syritia.Components;

using System.Xml.Serialization;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class that defines ISyritiaCommandDecorator's for command. Decorations mutliple to a chain, 
    /// if a command was specified multiple times.
    /// </summary>
    [XmlRoot("CommandDecorator")]
    public class CommandDecoratorConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields

        private string commandSystemName;
        private string commandComponentName;
        private string decoratorSystemName;
        private string decoratorComponentName;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Ctor
        /// </summary>
        public CommandDecoratorConfiguration()
        {
        }

        #endregion Constructors


        #region Properties

        /// <summary>
        /// The system name of the command.
        /// </summary>
        [XmlAttribute()]
        public string CommandSystemName
        {
            // Together with CommandComponentName, this forms the "SystemName,ComponentName" key
            // used to find the decorated command. A value of the form "*@Suffix" targets every
            // command whose name ends in that suffix.
            get { return commandSystemName; }
            set { commandSystemName = value; }
        }

        /// <summary>
        /// The component name of the command.
        /// </summary>
        [XmlAttribute()]
        public string CommandComponentName
        {
            get { return commandComponentName; }
            set { commandComponentName = value; }
        }

        /// <summary>
        /// The system name of the ISyritiaCommandDecorator.
        /// </summary>
        [XmlAttribute()]
        public string DecoratorSystemName
        {
            // Looked up among the commands that DecoratorComponentName exposes as
            // ISyritiaCommandDecorator. If it is not found there, decoration throws
            // GeneralSyritiaException.
            get { return decoratorSystemName; }
            set { decoratorSystemName = value; }
        }

        /// <summary>
        /// The component name of the ISyritiaCommandDecorator.
        /// </summary>
        [XmlAttribute()]
        public string DecoratorComponentName
        {
            get { return decoratorComponentName; }
            set { decoratorComponentName = value; }
        }

        #endregion Properties
    }
}
