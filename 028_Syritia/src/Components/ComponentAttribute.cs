namespace Syritia.Components
{
    using System;

    /// <summary>
    /// Identifies a class as an Syritia component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ComponentAttribute : Attribute
    {
    }
}
