namespace Syritia.UIFramework
{
    using System;
    using Syritia.Components;

    /// <summary>
    /// Thrown when no jump resolver reaches a destination.
    /// </summary>
    [Serializable]
    public class SyritiaJumpTargetNotFoundException : SyritiaException
    {
        public SyritiaJumpTargetNotFoundException(string message)
            : base(message)
        {
        }

        public SyritiaJumpTargetNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
