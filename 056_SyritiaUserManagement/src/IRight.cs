namespace Syritia.UserManagement {
    /// <summary>
    /// Implementations name a right and hold the expression deciding its validity per context.
    /// </summary>
    public interface IRight {
        /// <summary>
        /// The right's name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Expression to state if a right is valid for a certain context
        /// </summary>
        string Expression { get; set; }
    }
}
