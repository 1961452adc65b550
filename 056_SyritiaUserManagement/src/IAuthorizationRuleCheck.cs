namespace Syritia.UserManagement {

    /// <summary>
    /// Represents a component specific check, whether the current user has the needed permission/right etc. in
    /// some application specific context (represented by <paramref name="context"/>, all other properties may
    /// be important in that check, too).
    /// The provider uses the information provided by the implementors of this interface to determine the 
    /// volatility rights.
    /// </summary>
    public interface IAuthorizationRuleCheck {

        /// <summary>
        /// Indicates whether the component specific check is valid for the life time of the user (<see cref="ResultVolatility.Auth"/>),
        /// a specific context (<see cref="ResultVolatility.ContextData"/>), just one operation (<see cref="ResultVolatility.Stable"/>) 
        /// or not volatile (<see cref="ResultVolatility.Static"/>)
        /// </summary>
        ResultVolatility Volatility { get; }

        /// <summary>
        /// Performs specific checks if a certain accessRight is granted for the activities performed in a certain context.
        /// The accessRight is parsed from the right expression and corresponds to a selector in the right provider,
        /// which is not known at compile time of the provider. Commonly, this is something like
        /// "Option/enabled" or "DataObject/read/TCP/BASE/myBase/data", for instance.
        /// The context is used to distinguish between different IAuthorizationRuleCheck implementors, and
        /// is assigned by the component that wants to perform its own additional checks, like read and write
        /// access to data objects, for instance.
        /// </summary>
        /// <param name="accessRight">the access right, for whom the validity must currently be checked</param>
        /// <param name="context">used to distinguish between different IAuthorizationRuleCheck implementors</param>
        /// <returns>current validity of the access right</returns>
        bool HasRight(string accessRight, object context);
    }
}
