/*
 * Declares an identity that exposes only a name, read through one getter.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Authentication
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IIdentity
    {
        string Name { get; }
    }
}
