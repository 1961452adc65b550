namespace Syritia.UIFramework
{
    using System;
    using Syritia.Components;

    /// <summary>
    /// Thrown when a command is not installed, or not for the window context it was asked for.
    /// </summary>
    [Serializable]
    public sealed class SyritiaCommandNotInstalledException : SyritiaException
    {
        public SyritiaCommandNotInstalledException(string message)
            : base(message)
        {
        }

        public SyritiaCommandNotInstalledException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
