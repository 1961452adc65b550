namespace Syritia.Components
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The folders of the program by identifier, from the environment, the program's and the user's configuration.
    /// </summary>
    public interface ISyritiaApplicationPathService
    {
        /// <summary>Raised when a path changed.</summary>
        event EventHandler<PathChangedEventArgs> PathChanged;

        /// <summary>Gets all paths.</summary>
        IEnumerable<IPathData> GetAllPaths();

        /// <summary>Gets a path; throws when there is none of that identifier.</summary>
        string GetPath(string pathIdentifier);

        /// <summary>Gets a path, or the default value when there is none of that identifier.</summary>
        string GetPath(string pathIdentifier, string defaultValue);

        /// <summary>Tells whether there is a path of that identifier.</summary>
        bool ContainsPath(string pathIdentifier);

        /// <summary>Sets a path for the user.</summary>
        void SetPath(string pathIdentifier, string value);

        /// <summary>Sets a path back to its configured value.</summary>
        void ResetPath(string pathIdentifier);
    }

    /// <summary>
    /// A path of the <see cref="ISyritiaApplicationPathService"/>.
    /// </summary>
    public interface IPathData
    {
        /// <summary>Gets the path as configured, with its aliases.</summary>
        string AliasPath { get; }

        /// <summary>Gets the resolved path.</summary>
        string FullPath { get; }

        /// <summary>Gets the identifier.</summary>
        string Identifier { get; }
    }

    /// <summary>
    /// Tells which path changed, from what to what.
    /// </summary>
    public class PathChangedEventArgs : EventArgs
    {
        /// <summary>Gets or sets the identifier of the path.</summary>
        public string Identifier { get; set; }

        /// <summary>Gets or sets the new value; null when the path was removed.</summary>
        public string NewValue { get; set; }

        /// <summary>Gets or sets the old value; null when the path is new.</summary>
        public string OldValue { get; set; }
    }
}
