namespace Syritia.Fdt.Container
{
    /// <summary>
    /// State of a data set
    /// </summary>
    public enum DataSetState
    {
        /// <summary>
        /// @ is needed because default is a C# keyword; the member name is default and its value is
        /// 0.
        /// </summary>
        @default,
        validModified,
        invalidModified,
        allDataLoaded
    }
}
