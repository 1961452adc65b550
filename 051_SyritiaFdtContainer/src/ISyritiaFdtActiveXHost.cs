namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Host of a DTM ActiveX control
    /// </summary>
    public interface ISyritiaFdtActiveXHost
    {
        /// <summary>
        /// Typed as object, so callers must cast to the concrete control type.
        /// </summary>
        object ActiveXControl { get; }
    }
}
