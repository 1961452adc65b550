namespace Syritia.Application
{
    /// <summary>
    /// A version of the .NET Framework 4.x, by the lowest "Release" value that its setup writes to the
    /// registry (HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full).
    /// </summary>
    public enum DotNetVersion
    {
        DotNet45 = 378389,
        DotNet451 = 378675,
        DotNet452 = 379893,
        DotNet46 = 393295,
        DotNet461 = 394254,
        DotNet462 = 394802,
        DotNet47 = 460798,
        DotNet471 = 461308,
        DotNet472 = 461808,
        DotNet48 = 528040
    }
}
