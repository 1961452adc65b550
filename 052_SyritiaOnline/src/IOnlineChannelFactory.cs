/*
 * Creates an online channel for a given endpoint, so each implementation decides what kind of
 * channel it returns.
 */
namespace Syritia.Online
{
  public interface IOnlineChannelFactory
  {
    IOnlineChannel CreateChannel(IOnlineEndpoint endpoint);
  }
}
