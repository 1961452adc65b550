/*
 * Receives logged messages one at a time and can be closed.
 */
namespace Syritia.Internal.ObjectStore.Common.Logging
{
  using System.Security;
  
  public interface IMessageListener
  {
    void Close();

    void WriteMessage(Message msg);
  }
}
