namespace Syritia.Components
{
    /// <summary>
    /// The severity of a message written to a message log.
    /// </summary>
    public enum MessageSeverity
    {
        /// <summary>A message without severity.</summary>
        None = 0,

        /// <summary>A fatal error.</summary>
        Fatal,

        /// <summary>A fatal error.</summary>
        FatalError,

        /// <summary>A critical error.</summary>
        Critical,

        /// <summary>An error.</summary>
        Error,

        /// <summary>An internal error of the program.</summary>
        InternalError,

        /// <summary>A file of unknown format.</summary>
        UnknownFileError,

        /// <summary>A failed assertion.</summary>
        Assertion,

        /// <summary>A warning of high importance.</summary>
        HighWarning,

        /// <summary>A warning.</summary>
        Warning,

        /// <summary>A warning of the first level.</summary>
        Warning1,

        /// <summary>A warning of the second level.</summary>
        Warning2,

        /// <summary>A notification.</summary>
        Notification,

        /// <summary>An information.</summary>
        Info,

        /// <summary>An information.</summary>
        Information,

        /// <summary>A success message.</summary>
        Success,

        /// <summary>A debug message.</summary>
        Debug,
    }
}
