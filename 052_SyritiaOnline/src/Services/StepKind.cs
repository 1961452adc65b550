namespace Syritia.Online.Services
{
    /// <summary>
    /// Passed to IDebugService2.Step.
    /// </summary>
    public enum StepKind
    {
        /// <summary>
        /// Step over
        /// </summary>
        StepOver = 0x0,

        /// <summary>
        /// Step into
        /// </summary>
        StepInto = 0x1,

        /// <summary>
        /// Step out
        /// </summary>
        StepOut = 0x2,
    }
}
