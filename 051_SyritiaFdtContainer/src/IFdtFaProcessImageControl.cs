using Syritia.Fdt.Container.XmlWrapper.FdtFa;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Starts and cancels process image parameter transfers. Get and cancel finish asynchronously
    /// through the IFdtFaEvents events, so a true return only means the request was accepted.
    /// </summary>
    public interface IFdtFaProcessImageControl
    {
        /// <summary>
        /// <para>This function is called as a starting point of process image parameter transfer from the configuration tool to a DTM. This is a general
        ///    start of the process image transfer, if used via interface IFdtFa. If the configuration of values does not need a confirmation by means
        ///    of the box <see cref="IDtmProxy"/>, the operation returns immediate. If the values are only accepted after this confirmation, the
        ///        operation remains active until the operator confirms the config set by an event. </para>
        /// <para>TRUE operation successful, the message box <see cref="Syritia.Fdt.Container.MessageBox"/> may be closed. </para>
        /// <para>FALSE operation fails - operator has chosen 'Cancel' in message box <see cref="Syritia.Fdt.Container.MessageBox"/>. </para>
        /// <para> For more details see: <see href="http://documentation.jig-fdt.com/1.4/FdtFa_IFdtFaProcessImageControl_SetFdtFaProcessImageParameterRequest.htm">Online Documentation</see></para>
        /// </summary>
        /// <param name="dtmProxy"></param>
        /// <param name="processImage"></param>
        /// <returns></returns>
        bool SetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy, IFdtFaProcessImage processImage);

        /// <summary>
        /// <para>This function starts the transfer of the process image parameter to the container. The sender of this request is the configuration
        ///     tool, but it could be also used by another component. This component instance have to provide an interface for the notification of
        ///     the result. </para>
        /// <para>TRUE operation still active. The client has to wait for the event <see cref="IFdtFaEvents.OnGetProcessImageOperationFinishedEvent"/>. </para>
        /// <para>FALSE operation could not be initialized. </para>
        /// <para> For more details see: <see href="http://documentation.jig-fdt.com/1.4/FdtFa_IFdtFaProcessImageControl_GetFdtFaProcessImageParameterRequest.htm">Online Documentation</see> </para>
        ///</summary>
        ///<param name="dtmProxy"></param>
        ///<returns></returns>
        bool GetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy);

        /// <summary>
        /// <para>This function can be used to cancel a request previously made. If the result is TRUE, the event OnFailSafeOperationFinishd delivers
        ///    the message FdtFaMessage.ABORTED. </para>
        /// <para>TRUE operation command is successful sent, the client has to wait for the event OnGetFdtFaProcessImageOperationFinished() with the
        ///     message FdtFaMessage.ABORTED. </para>
        /// <para>FALSE A pending Get- or Set-Operation could not be cancelled. </para>
        /// <para> For more details see: <see href="http://documentation.jig-fdt.com/1.4/FdtFa_IFdtFaProcessImageControl_FdtFaProcessImageCancelRequest.htm">Online Documentation</see> </para>
        ///</summary>
        ///<param name="dtmProxy"></param>
        ///<returns></returns>
        bool FdtFaProcessImageCancelRequest(IDtmProxy dtmProxy);
    }
}
