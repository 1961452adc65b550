/*
 * Lists the kinds of session credentials; a password is the only kind besides None.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Session
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SecuritySessionCredentialsType
    {
        None = 0,
        Password = 1,
    }
}
