namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using System.Resources;
    using System.Windows.Forms;
    using System;
    using System.Xml;
    using Trace = Syritia.Fdt.Container.TraceWrapper;
    using System.Text;
    using System.Globalization;

    /// <summary>
    /// FDT Xml element that describes information about the current user.
    /// </summary>
    [Serializable()]
    public class FdtUserInformation : AbstractBaseElement, IFdtUserInformation
    {

        #region Fields

        /// <summary>
        /// The user level.
        /// </summary>
        private UserLevel userLevel;

        /// <summary>
        /// The user name.
        /// </summary>
        private string userName;

        /// <summary>
        /// The name of the currently loaded project.
        /// </summary>
        private string projectName;

        /// <summary>
        /// The time that the user logged on to the system.
        /// </summary>
        private string logOnTime;

        /// <summary>
        /// The host or address where the user is logged on from.
        /// </summary>
        private string logOnLocation;

        /// <summary>
        /// A description of the monitoring information. 
        /// </summary>
        private string sessionDescription;

        /// <summary>
        /// Is this user a system administrator.
        /// </summary>
        private bool administrator;

        /// <summary>
        /// Is this reserved for device manufacturer.
        /// </summary>
        private bool oemService;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets the user level.
        /// </summary>
        /// <value>The user level.</value>
        public UserLevel UserLevel
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UserLevel.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.userLevel;
            }
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.UserName.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.userName;
            }
        }

        /// <summary>
        /// Gets the name of the project.
        /// </summary>
        /// <value>The name of the project.</value>
        public string ProjectName
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ProjectName.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.projectName;
            }
        }

        /// <summary>
        /// Gets the log on time.
        /// </summary>
        /// <value>The log on time.</value>
        public string LogOnTime
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.LogOnTime.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.logOnTime;
            }
        }

        /// <summary>
        /// Gets the log on location.
        /// </summary>
        /// <value>The log on location.</value>
        public string LogOnLocation
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.LogOnLocation.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.logOnLocation;
            }
        }

        /// <summary>
        /// Gets the session description.
        /// </summary>
        /// <value>The session description.</value>
        public string SessionDescription
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SessionDescription.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.sessionDescription;
            }
        }

        /// <summary>
        /// Gets a value indicating whether user is an administrator.
        /// </summary>
        /// <value><c>true</c> if this user is system administrator; otherwise, <c>false</c>.</value>
        public bool Administrator
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Administrator.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.administrator;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is OEMS service.
        /// </summary>
        /// <value><c>true</c> if this instance is OEM's service; otherwise, <c>false</c>.</value>
        public bool OemService
        {
            get
            {
                Trace.WriteMessageToLogDebug(traceSource, resourceManager, "Property.OemService.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.oemService;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FdtUserInformation"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="userName">The name of the user logged onto the machine.</param>
        /// <param name="userLevel">The UserLevel of the user.</param>
        /// <param name="projectName">The name of the project.</param>
        /// <param name="sessionDescription">The session description</param>
        /// <param name="administrator">Boolean value indicating whether user is an administrator.</param>
        /// <param name="oemService">Boolean value indicating whether this device is in OEM service mode.</param>
        public FdtUserInformation(ResourceManager resourceManager, string nodeId, string userName, UserLevel userLevel, string projectName, string sessionDescription, bool administrator, bool oemService) : base(resourceManager, nodeId)
        {
            // An empty user name is treated the same as null and rejected.
            if (userName == null || userName.Length < 1)
            {
                Trace.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.UserName", System.Diagnostics.TraceEventType.Critical);
                throw new ArgumentNullException("userName");
            }

            this.userName = userName;

            // An empty project name is rejected like null, since both are written out as required
            // attributes.
            if (projectName == null || projectName.Length < 1)
            {
                Trace.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ProjectName", System.Diagnostics.TraceEventType.Critical);
                throw new ArgumentNullException("projectName");
            }

            this.projectName = projectName;
            this.userLevel = userLevel;
            this.administrator = administrator;
            this.oemService = oemService;

            // The "s" pattern with invariant info gives a sortable, culture-free stamp, for
            // example 2024-03-05T14:07:09, with no time zone offset.
            logOnTime = DateTime.Now.ToString("s", DateTimeFormatInfo.InvariantInfo);

            // The location is always the local machine name, whatever the caller supplies.
            logOnLocation = SystemInformation.ComputerName;
            // Unlike the user and project names, the session description is not checked and may be
            // null.
            this.sessionDescription = sessionDescription;
        }

        /// <summary>Initializes a new instance of the <see cref="FdtUserInformation"/> class.</summary>
        /// <param name="fdtUserInformation">The FDT user information.</param>
        public FdtUserInformation(FdtUserInformation fdtUserInformation) : base(fdtUserInformation)
        {
            // Enum and bool fields are value types and are assigned directly; only the strings go
            // through GetClonedString.
            this.userLevel = fdtUserInformation.UserLevel;
            this.userName = GetClonedString(fdtUserInformation.UserName);
            this.projectName = GetClonedString(fdtUserInformation.ProjectName);
            this.logOnTime = GetClonedString(fdtUserInformation.LogOnTime);
            this.logOnLocation = GetClonedString(fdtUserInformation.LogOnLocation);
            this.sessionDescription = GetClonedString(fdtUserInformation.SessionDescription);
            this.administrator = fdtUserInformation.Administrator;
            this.oemService = fdtUserInformation.OemService;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns the instance of this class as Xml string.
        /// </summary>
        /// <returns>The instance of this class as Xml string.</returns>
        public string ReturnInstanceAsXml()
        {
            StringBuilder documentStringBuilder = new StringBuilder();

            // These are the schema references handed to StartXmlDocument for the document header.
            string[] schema = { "x-schema:FDTUserInformationSchema.xml", "x-schema:FDTDataTypesSchema.xml;fdt" };
            XmlTextWriter xmlTextWriter = XmlSupport.StartXmlDocument(documentStringBuilder, schema, false, resourceManager);

            if (xmlTextWriter == null)
            {
                throw new ArgumentNullException("XmlTextWriter");
            }

            string userLevelValue = this.userLevel.ToString();

            // An enum member whose name ends in "_EnumMember" is written with only the text before
            // the first underscore, so for example Operator_EnumMember becomes Operator.
            if (userLevelValue.Contains("_EnumMember"))
            {
                userLevelValue = userLevelValue.Split(('_'))[0];
            }

            xmlTextWriter.WriteStartElement("FDTUserInformation");
            xmlTextWriter.WriteAttributeString("projectName", this.projectName);
            xmlTextWriter.WriteAttributeString("userName", this.userName);
            xmlTextWriter.WriteAttributeString("userLevel", userLevelValue);
            xmlTextWriter.WriteAttributeString("loginTime", this.logOnTime);
            xmlTextWriter.WriteAttributeString("loginLocation", this.logOnLocation);
            xmlTextWriter.WriteAttributeString("sessionDescription", this.sessionDescription);
            // The flags are written as 0 or 1, not as True or False.
            xmlTextWriter.WriteAttributeString("administrator", Convert.ToInt32(this.administrator).ToString());
            xmlTextWriter.WriteAttributeString("oemService", Convert.ToInt32(this.oemService).ToString());
            xmlTextWriter.WriteEndElement();

            XmlSupport.EndXmlDocument(documentStringBuilder, xmlTextWriter, this.resourceManager);
            // The writer works over a UTF-16 string builder, so the utf-16 encoding declaration is
            // removed from the XML header text.
            documentStringBuilder = documentStringBuilder.Replace(@" encoding=""utf-16""", "");

            // The builder is never null at this point; only the length test can trip here.
            if (documentStringBuilder == null || documentStringBuilder.Length < 1)
            {
                Trace.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DocumentStringBuilder", System.Diagnostics.TraceEventType.Critical);
                throw new ArgumentNullException("documentStringBuilder");
            }

            return documentStringBuilder.ToString();
        }

        /// <summary>
        /// Not supported; always throws a <see cref="NotSupportedException"/>.
        /// </summary>
        /// <param name="xmlTextWriter">The _xml text writer.</param>
        [Obsolete]
        public override void AddInstanceAsXmlTo(XmlTextWriter xmlTextWriter)
        {
            // This class can only produce output through ReturnInstanceAsXml, which builds a whole
            // document rather than writing into an existing writer.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a new object being a deep copy of this instance.
        /// </summary>
        /// <returns>New deep _copy of this instance.</returns>
        public override object Clone()
        {
            return new FdtUserInformation(this);
        }

        #endregion Public Methods


        /// <summary>
        /// Not supported: like AddInstanceAsXmlTo, the user information is only given as a whole
        /// document by ReturnInstanceAsXml.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            throw new NotSupportedException();
        }
    }
}
