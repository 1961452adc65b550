using System;
using System.Security;

namespace Syritia.Online
{
  public interface IOnlineChannel : IServiceProvider
  {
    bool IsConnected
    {
      get;
    }

    /// <summary>
    /// Standard async pair: EndConnect takes the IAsyncResult returned by BeginConnect.
    /// </summary>
    IAsyncResult BeginConnect(AsyncCallback callback, object state);
    void EndConnect(IAsyncResult asyncResult);

    void Disconnect();

    /// <summary>
    /// True when the connection asks for a sign-in (Prologue) before services can be used.
    /// </summary>
    bool IsPrologueNecessary
    {
      get;
    }

    /// <summary>
    /// Signs in; on success password2 holds the device's own password for the security service,
    /// otherwise wrongPasswordDelay gives the seconds to wait before the next try.
    /// </summary>
    bool Prologue(string user, SecureString password, out SecureString password2, out int wrongPasswordDelay);
  }
}
