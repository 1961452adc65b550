using System;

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
  }
}
