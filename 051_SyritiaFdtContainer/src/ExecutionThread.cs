namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Thread on which a DTM call is executed
    /// </summary>
    public enum ExecutionThread
    {
        /// <summary>
        /// CreateAndDisposeThread is 0 and the default.
        /// </summary>
        CreateAndDisposeThread,
        GeneralExecutionThread
    }
}
