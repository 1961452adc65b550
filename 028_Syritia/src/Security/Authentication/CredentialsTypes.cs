using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Security.Authentication
{
    /// <summary>
    /// Hidden from IntelliSense; values are numbered explicitly so stored or transmitted numbers
    /// stay stable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum CredentialsTypes
    {
        None = 0,
        NameAndPassword = 1,
        Certificate = 2,

        /// <summary>
        /// Credentials of some kind, not known which.
        /// </summary>
        Unknown = 4,

        /// <summary>
        /// An identity proven by the peer.
        /// </summary>
        Identity = 8,
    }
}
