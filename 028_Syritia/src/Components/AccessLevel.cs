namespace Syritia.Components
{
    /// <summary>
    /// The level of access that <see cref="IAuthorizationService.GetMinimumLevelForRight"/> reports for a right.
    /// </summary>
    public enum AccessLevel
    {
    }
}
