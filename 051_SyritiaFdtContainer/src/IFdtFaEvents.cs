namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Process image events raised by a DTM; the two finished events close out requests that were
    /// started earlier through IFdtFaProcessImageControl.
    /// </summary>
    public interface IFdtFaEvents
    {
        /// <summary>
        /// <para>Fired by the DTM to notify the configuration tool about a SetProcessImageParameter, which was started prevoiusly. </para>
        /// <para>ABORTED, a pending operation was cancelled by the operator </para>
        /// <para>ERROR, an error occurs, which cannot transferred in a return code </para>
        /// <para>SUCCESS, the operations was successful executed</para>
        /// </summary>
        event SetProcessImageOperationFinishedDelegate OnSetProcessImageOperationFinishedEvent;

        /// <summary>
        /// <para>Fired by the DTM to notify the configuration tool about a GetProcessImageParameter, which was already started. </para>
        /// <para>ABORTED, a pending operation was cancelled by the operator </para>
        /// <para>ERROR, an error occurs, which cannot transferred in a return code </para>
        /// <para>SUCCESS, the operations was successful executed</para>
        /// </summary>
        event GetProcessImageOperationFinishedDelegate OnGetProcessImageOperationFinishedEvent;

        /// <summary>
        /// Notify the configuration tool about changes in the contents of the process image parameter of a DTM
        /// </summary>
        event ProcessImageChangedDelegate OnProcessImageChangedEvent;
    }
}
