using System;


namespace Syritia.Internal.Components
{
    /// <summary>
    /// A Path info is a path informaion
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("[Userdefined={IsUserdefined}]: {Path}")]
    internal class PathInfo
    {
        #region Properties

        /// <summary>
        /// Path identifier
        /// </summary>
        public string Identifier
        {
            get;
            private set;
        }

        /// <summary>
        /// The path which includes the aliases (e.g. %CommonApplicationData%\Syritia)
        /// </summary>
        public string AliasPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets whether the Path is userdefined.
        /// </summary>
        public bool IsUserdefined
        {
            get
            {
                // Compared ignoring case; a user value that differs only in case from the original
                // still counts as not user defined.
                return !string.Equals(Path, OriginalPath, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// The value from configuration before user overrides; null for paths added only by the
        /// user.
        /// </summary>
        public string OriginalPath
        {
            get;
            set;
        }

        /// <summary>
        /// The path with all aliases replaced (e.g. C:\Documents and Settings\All Users\Application Data\Syritia)
        /// </summary>
        public string Path
        {
            get;
            set;
        }

        #endregion // Properties

        #region Constructors

        public PathInfo(string identifier)
        {
            Identifier = identifier;
        }

        #endregion // Constructors
    }
}
