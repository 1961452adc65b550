/*
 * Static calls to register and unregister channels; both return at once without using their
 * arguments or touching any state.
 */
namespace System.Runtime.Remoting.Channels
{
    using System;

    internal sealed class ChannelServices
    {
        internal static void RegisterChannel(IChannel channel, Boolean ensureSecurity)
        {
        } //RegisterChannel

        internal static void UnregisterChannel(IChannel channel)
        {
        } //UnregisterChannel
    } // class ChannelServices
} // namespace System.Runtime.Remoting.Channels
