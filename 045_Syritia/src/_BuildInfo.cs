/// <summary>
/// Represents meta build data.
/// </summary>
/// <remarks>
/// This class is internal, as it's generated into each project and
/// so the identifier must be unique in an assembly to not clash with types from references.
/// </remarks>
internal static class _BuildInfo
{
    #region Constants

    /// <summary>
    /// The label of the build
    /// </summary>
    internal const string BuildLabel = "AF_V2.5.10286_Build270";

    /// <summary>
    /// The number of the build
    /// </summary>
    internal const int BuildNumber = 270;

    /// <summary>
    /// The prefix (e.g. "Milestone_")
    /// </summary>
    internal const string BuildPrefix = "";

    /// <summary>
    /// The string representing the build number (e.g. "#123-Test")
    /// </summary>
    internal const string BuildString = "270";

    /// <summary>
    /// The time of the build in UTC
    /// </summary>
    internal const string BuildTime = "2022-09-09 20:19:56Z";

    /// <summary>
    /// The complete build version, including sub version via prefix
    /// </summary>
    internal const string BuildVersion = "V2.5.10286_Build0270";

    /// <summary>
    /// The company
    /// </summary>
    internal const string Company = "LANDALIA Roboter GmbH";

    /// <summary>
    /// The copyright
    /// </summary>
    internal const string Copyright = "Copyright (c)  2006 - 2018";

    /// <summary>
    /// Indicates an official build
    /// </summary>
    internal const bool IsOfficialBuild = false;

    /// <summary>
    /// The product name
    /// </summary>
    internal const string ProductName = "AF";

    /// <summary>
    /// The product version
    /// </summary>
    internal const string ProductVersion = "2.5.10286";

    #endregion
}
