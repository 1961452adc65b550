namespace Syritia.Internal.UIFramework
{
    /// <summary>
    /// represents a class which provides information to create the control shown at the bottom right dock position.
    /// </summary>
    public interface IToolboxProvider2
	{
        /// <summary>
        /// requested by the framework. return a usercontrol. be sure to return
        /// only the usercontrol, not the surrounding panel
        /// </summary>
        object ToolboxControl { get; } 
	}
}
