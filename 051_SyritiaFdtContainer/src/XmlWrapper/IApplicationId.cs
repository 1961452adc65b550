namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Identification of a file(s) an application uses to visualize the channel.
    /// <example>
    /// <![CDATA[
    /// for instance: 
    /// <ApplicationId>DTM-UI</ApplicationId> - indicates the custom guidance of the channel.
    /// <ApplicationId>PC-Diagnostics</ApplicationId> - indicates the diagnostic of the channel.
    /// <ApplicationId>PC-Online</ApplicationId> - indicates the channel to be showed as online component.
    /// <ApplicationId>PC-Offline</ApplicationId> - indicates the channel to be showed as offline component.
    /// ]]></example>
    /// FDT 1.2 - ResourceData / <see href="http://documentation.jig-fdt.com/1.4/FdtChannelType_ResourceType.htm">Online Documentation</see>
    /// </summary>
    /// <resource>Container specific resource</resource>
    public interface IApplicationId: IAbstractBaseElement
    {
        /// <summary>
        /// Gets or sets the Application identifier. Valid values are located in <see cref="ApplicationID"/>
        /// </summary>
        /// <resource>Container specific resource</resource>
        ApplicationID ApplicationIdValue { get; set; }
    }
}
