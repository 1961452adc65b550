namespace Syritia.Internal.Fdt.Container
{
    using Syritia.Fdt.Container;

    /// <summary>
    /// Result of a check whether an operation can be executed, with its reason
    /// </summary>
    internal struct CanOperationReturnStruct
    {
        /// <summary>
        /// Pairs the yes or no answer with its reason so a refusal can be reported to the caller.
        /// </summary>
        public bool ReturnValue;
        public string Reason;

        public CanOperationReturnStruct(bool returnValue, string reason)
        {
            this.ReturnValue = returnValue;
            this.Reason = reason;
        }
    }
}
